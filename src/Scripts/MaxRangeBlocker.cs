/*
 * Only stores a map centre offset and a range, 1000 by default.
 */
using UnityEngine;

public class MaxRangeBlocker : MonoBehaviour
{
	public Vector3 mapCenterOffset;
	public float maxRange = 1000;
}
