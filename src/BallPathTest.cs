/*
 * Holds a time and a 2D position as public inspector-editable data, with no behaviour.
 */
using UnityEngine;

public class BallPathTest : MonoBehaviour {

    public float currentTime;
    public Vector2 position;
}
