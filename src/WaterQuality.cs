/*
 * Serializable quality levels whose explicit values rank Low below Medium below High.
 */
using System;

[Serializable]
public enum WaterQuality
{
	High = 2,
	Medium = 1,
	Low = 0
}
