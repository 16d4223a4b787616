/// <summary>
/// Names the tags and the obstacle layer number that the scene and game code share.
/// </summary>
public static class TagManager
{
	public const int obstacleLayer = 8;
	public const string parkingArea = "ParkingArea";
	public const string checkpoint = "Checkpoint";
}
