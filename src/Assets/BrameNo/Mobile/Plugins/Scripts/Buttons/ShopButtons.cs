/*
 * Turns a press on a shop button into an in-app purchase flow for the product chosen on this
 * component. A press logs an analytics hit and then shows a yes/no dialog whose title and message
 * are picked by matching the product's enum name. A yes leads to OnDialogYes, which starts the
 * store purchase with OnPurchaseCompleted as its callback. A reported success hands the product to
 * ShopController.ConsumeProduct. Each step reads the product field, and for unlockLevel also
 * ShopController's level index, at the moment it runs.
 */
using UnityEngine;

public class ShopButtons : MonoBehaviour
{
    /// <summary>
    /// Set per button instance; decides the analytics labels, the dialog text, the purchase kind
    /// and the store id looked up in PluginsConfiguration.shopProductsAndroid.
    /// </summary>
    public PluginsConfiguration.ShopItems product;

    /// <summary>
    /// Acts only when pressed is true, so a release call does nothing and one tap opens one dialog.
    /// </summary>
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            // The unlock-level event carries a one-based level number: with levelToUnlock 2 the
            // label ends in -unlock-level-3-buy.
            if (product == PluginsConfiguration.ShopItems.unlockLevel)
            {
                GoogleAnalytics.Client.SendEventHit("Buttons", "game-" + GameManager.instance.GetRideAsName() + "-" +
                    GameManager.instance.selectedMode.ToString() + "-unlock-level-" + 
                    ( ShopController.instance.levelToUnlock + 1)+ "-buy");
            }
            else if (product == PluginsConfiguration.ShopItems.removeAds )
            {
                // The extra remove-ads event is sent only while the pause panel is active, which
                // marks purchases started from the pause menu; the screen hit below is sent in
                // either case.
                if (GUIController.instance.panelPause.activeSelf)
                {
                    GoogleAnalytics.Client.SendEventHit("Buttons", "game-" + GameManager.instance.GetRideAsName() + "-" +
                    GameManager.instance.selectedMode.ToString() + "-level-" + (GameManager.instance.currentLevel + 1) + "-pause-removeads");
                }
                
                GoogleAnalytics.Client.SendScreenHit("game-" + GameManager.instance.GetRideAsName()  + "-inapp-"+product);
            }
            else
            {
                GoogleAnalytics.Client.SendScreenHit("game-" + GameManager.instance.GetRideAsName() + "-inapp-"+product);
            }

            // The text is chosen by substring match on the enum name, and a product that matches
            // nothing gets empty strings.
            string title = GetTittleForProduct();
            string message = GetMessageForProduct();

            // Button labels are set on the shared DialogManager before the dialog is shown.
            DialogManager.Instance.SetLabel("Yes, Sure!", "No, Thanks!", "CLOSE");
            // Only a true result goes on to the purchase. Both outcomes are logged with the same
            // level or product label as the press event, and the level is read again when the
            // answer arrives.
            DialogManager.Instance.ShowSelectDialog(title, message, (result) =>
            {
                if (result)
                {
                    if (product == PluginsConfiguration.ShopItems.unlockLevel)
                    {
                        GoogleAnalytics.Client.SendEventHit("Buttons", "game-" + GameManager.instance.GetRideAsName() + "-" +
                    GameManager.instance.selectedMode.ToString() + "-unlock-level-" +
                    (ShopController.instance.levelToUnlock + 1) + "-buy-yes");
                    }
                    else
                    {
                        GoogleAnalytics.Client.SendEventHit("Buttons", "game-" + GameManager.instance.GetRideAsName() + "-" +
                    "-inapp-" + product + "-buy-yes");
                    }
                    
                    OnDialogYes();
                    
                }
                else
                {
                    if (product == PluginsConfiguration.ShopItems.unlockLevel)
                    {
                        GoogleAnalytics.Client.SendEventHit("Buttons", "game-" + GameManager.instance.GetRideAsName() + "-" +
                        GameManager.instance.selectedMode.ToString() + "-unlock-level-" +
                        ( ShopController.instance.levelToUnlock + 1) + "-buy-no");
                    }
                    else
                    {
                        GoogleAnalytics.Client.SendEventHit("Buttons", "game-" + GameManager.instance.GetRideAsName() +
                       "-inapp-" + product + "-buy-no");
                    }
                }
            });
        }
    }

    /// <summary>
    /// Callback handed to the store purchase; a false result logs nothing and grants nothing.
    /// </summary>
    void OnPurchaseCompleted(bool succeded)
    {   
        if (succeded)
        {
            if (product == PluginsConfiguration.ShopItems.unlockLevel)
            {
                GoogleAnalytics.Client.SendEventHit("Buttons", "game-" + GameManager.instance.GetRideAsName() + "-" +
                    GameManager.instance.selectedMode.ToString() + "-unlock-level-" +
                    (ShopController.instance.levelToUnlock + 1) + "-buy-success");
            }
            else
            {
                GoogleAnalytics.Client.SendEventHit("Buttons", "game-" + GameManager.instance.GetRideAsName() +
                    "-inapp-" + product + "-buy-success");
            }

            // Granting the product is left to ShopController, and it happens only after success is
            // reported.
            ShopController.instance.ConsumeProduct(product);
        }
    }

    void OnDialogYes()
    {
        // unlockLevel is the only product bought through the consumable purchase, and every other
        // product uses the non-consumable one; both take the id mapped in shopProductsAndroid.
        if (product == PluginsConfiguration.ShopItems.unlockLevel)
        {
            IAP.purchaseConsumableProduct(PluginsConfiguration.shopProductsAndroid[product], OnPurchaseCompleted);
        }
        else
        {
            IAP.purchaseNonconsumableProduct(PluginsConfiguration.shopProductsAndroid[product], OnPurchaseCompleted); 
        }

    }

    /// <summary>
    /// The checks run in order and the first fragment found wins, so a name holding two fragments
    /// gets the earlier title.
    /// </summary>
    string GetTittleForProduct()
    {
        if (product.ToString().Contains("modeBaby"))
            return "Would you like to unlock Mode Baby?";

        if (product.ToString().Contains("modeFun"))
            return "Would you like to unlock Mode Fun?";

        if (product.ToString().Contains("modeKids"))
            return "Would you like to unlock Mode Kids?";

        if (product.ToString().Contains("unlockLevel"))
            return "Would you like to unlock Unlock level?";

        if (product.ToString().Contains("removeAds"))
            return "Would you like to Remove Ads?";

        if (product.ToString().Contains("protection"))
            return "Would you like to Unlock Protection?";

        if (product.ToString().Contains("modeAll"))
            return "Would you like to unlock Mode All?";

        return string.Empty;
    }

    string GetMessageForProduct()
    {
        if (product.ToString().Contains("modeBaby"))
            return "The perfect package for you toddler. Lots of revives, no time limit, No Ads!";

        if (product.ToString().Contains("modeFun"))
            return "In Fun mode you get more time, Free crash protections and NO ADS for FREE";

        if (product.ToString().Contains("modeKids")) 
            return "Kids mode will let your kids play with lots more time, some revives and No Ads!";

        if (product.ToString().Contains("unlockLevel"))
            return "Unlock level allows you to open any level you choose to easily!";

        if (product.ToString().Contains("removeAds"))
            return "Remove the ads from the game and help support our game company by doing this";

        if (product.ToString().Contains("protection"))
            return "protection";

        // Unlike the checks above, modeAll needs the exact enum name, not just a fragment of it.
        if (product.ToString() == "modeAll")
            return "Best Value Package-Unlocks ALL game modes,Levels, unlimited revives and NO ADS.";
        

        return string.Empty;
    }

}
