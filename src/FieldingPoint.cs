/*
 * Holds one fielder's interception data: distance, time, id and positions; ToString prints
 * distance and time.
 */
using UnityEngine;

public class FieldingPoint : MonoBehaviour {

    public float distance;
    public float time;
    public int fielderId;
    public Vector2 intersectionPoint;
    public Vector3 fielderPOsition;
    public string ToString()
    {
        return "distance = " + distance + " time = " + time;

    }
}
