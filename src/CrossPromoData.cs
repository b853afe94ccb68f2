/*
 * Holds one static flag, false until set, shared by all code for the life of the process.
 */
using UnityEngine;

public static class CrossPromoData
{
	public static bool isCrossShowed = false;
}
