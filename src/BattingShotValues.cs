/*
 * Unity component that holds only one public perfectShotPos vector.
 */
using UnityEngine;

public class BattingShotValues : MonoBehaviour {

	public Vector2 perfectShotPos;
}
