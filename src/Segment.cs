/*
 * Serializable record of one segment: its x and y position, its direction and a double-precision
 * distance.
 */
using UnityEngine;

[System.Serializable]
public class Segment
{
    public float xPos;
    public float yPos;
    public float direction;
	public double distance;
}
