/*
 * Serializable record pairing two location names with their distance.
 */
using System;

[Serializable]
public class DistanceInfo
{
    public string Begin;

	public string End;

    public float Distance;
}
