using UnityEngine;

public class Timer : MonoBehaviour
{
	[HideInInspector]
	public float guiTime;

	// The stars, 1-3: within the level's target time, within half as much again, or slower.
	public int score
	{
		get
		{
			float target = SingletonBehaviour<GameManager>.instance.targetTimes[SingletonBehaviour<GameManager>.instance.currentLevel];
			return guiTime <= target ? 3 : guiTime <= target * 1.5f ? 2 : 1;
		}
	}

	void Awake()
	{
		SingletonBehaviour<GUIController>.instance.timer = this;
	}

	void Update()
	{
		if (SingletonBehaviour<GameManager>.instance.inGame && !SingletonBehaviour<GameManager>.instance.gameEnded)
		{
			guiTime += Time.deltaTime;
		}
	}
}
