/*
 * Stores only the side a panel animates from; Scene.Label treats any object with this component as
 * a panel.
 */
using UnityEngine;

public class PanelAnimation : MonoBehaviour
{
	public enum AnimationDirections
	{
		right, left, top, down
	}

	public AnimationDirections animationDirection;
}
