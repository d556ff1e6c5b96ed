/*
 * Follows a target with an orthographic camera. startCamera snaps to the ball, enables the
 * component and picks a zoom from the batsman's velocity, and LateUpdate then eases position and
 * size toward their goals each frame. resetCameraPosition restores the size and position captured
 * in Awake and disables the component; a missing target also disables it.
 */
using UnityEngine;

public class CamaraMovement : MonoBehaviour {

	public float followVelocity  = 5;
	public float cameraMinSize = 2.5f;
	public float cameraMaxSize = 5f;
	public float zoomSmooth = 10f;


	public Transform target;
	public Vector2 distanceOffset;

	private Vector2 idleDistanceOffset;
	private Vector3 idleCameraPosition;

	private float resetSize;
	private float cameraSize;

	private Camera gameCamera;
	// Use this for initialization

	void Awake()
	{
		resetSize = (GetComponent<Camera>().orthographicSize);
		idleDistanceOffset = distanceOffset;
		idleCameraPosition = transform.position;
		gameCamera = GetComponent<Camera>();

	}



	void Start () 
	{
		GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;;
	}
	
	void Update1 () {
	}


	void LateUpdate () 
	{
		if(target == null)
		{
			this.enabled = false;
			return;
		}
		Vector3 cameraPos = transform.position;
		// Each frame closes a fraction followVelocity × deltaTime of the remaining gap, e.g. 5 ×
		// 0.02 = 10%.
		cameraPos.x = Mathf.Lerp(transform.position.x, target.position.x+distanceOffset.x, followVelocity*Time.deltaTime);
		cameraPos.y = Mathf.Lerp(transform.position.y, target.position.y+distanceOffset.y, followVelocity*Time.deltaTime);
		transform.position = cameraPos;
		gameCamera.orthographicSize = Mathf.Lerp(gameCamera.orthographicSize,cameraSize, zoomSmooth * Time.deltaTime);
	}

	public void resetCameraPosition()
	{
		gameCamera.orthographicSize = resetSize;
		transform.position = idleCameraPosition;
		this.enabled  = false;
	}

	public void startCamera()
	{
		
		Vector3 pos = GameManager.getInstance()._cricketBall.transform.position;
		transform.position = new Vector3(pos.x, pos.y, idleCameraPosition.z);
		this.enabled  = true;
		float zoomMinRange = 0;
		float zoomMaxRange = 30;
		// Maps velocity 0–30 linearly onto cameraMinSize–cameraMaxSize, so 15 gives 3.75 with the
		// defaults; the result is not clamped.
		cameraSize = (GameManager.getInstance().batsman._controls.velocity- zoomMinRange) / (zoomMaxRange - zoomMinRange) * (cameraMaxSize - cameraMinSize) + cameraMinSize;

	}
}
