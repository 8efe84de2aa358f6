/*
 * Linearly rescales x between ranges: Map(5, 0, 10, 0, 100) returns 50.
 */
using UnityEngine;

public class UtilityMethods : MonoBehaviour
{
	public static float Map(float x, float in_min, float in_max, float out_min, float out_max)
	{
		return (x - in_min) * (out_max - out_min) / (in_max - in_min) + out_min;
	}
}
