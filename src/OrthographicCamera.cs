/*
 * Rescales the orthographic size at Awake so the horizontal view width set up for screenResolution
 * stays the same at the actual screen's aspect.
 */
using UnityEngine;

public class OrthographicCamera : MonoBehaviour 
{
	public Vector2 screenResolution;

	void Awake () 
	{
		Camera camera = this.GetComponent<Camera>();
		float OriginalCameraSize = camera.orthographicSize;
		float ScreenRatio = screenResolution.y / screenResolution.x;
		float newScreenRatio =(float)Screen.height / Screen.width;
		camera.orthographicSize = OriginalCameraSize / ScreenRatio * newScreenRatio;
	}
	// Use this for initialization
	void Start () {
	
	}
}
