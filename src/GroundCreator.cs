/*
 * Builds the playing surface for the current game mode. Net practice gets a nets object and no
 * tiled field. Other modes show the bowling pitch and spread copies of one ground sprite over four
 * quadrants around the origin. The tiling runs as a coroutine that yields once per row, so
 * currentStep counts rows against totalSteps and isLoadingDone turns true only after the last row.
 */
using UnityEngine;
using System.Collections;

public class GroundCreator : MonoBehaviour {
	public Vector2 groundDimentions;
	public GameObject groundPath;
	public Vector2 groundSize;
	public int totalSteps;
	public int currentStep;
	public GameObject netsObjPref;
	public GameObject fieldviewParentPref;
	public GameObject bowlingPitch;

	public bool isLoadingDone;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Each quadrant starts half a tile from the origin and grows along its direction's signs. With
	/// a 2 by 1 tile and direction (1,-1), the first row sits at y -0.5 with tiles at x 1, 3, 5,
	/// and the next row at y -1.5.
	/// </summary>
	IEnumerator createGround(){

		isLoadingDone = false;
		totalSteps = (int)(groundDimentions.x * 4);
		currentStep = 0;
		groundSize = new Vector2(groundPath.GetComponent<SpriteRenderer>().bounds.size.x,groundPath.GetComponent<SpriteRenderer>().bounds.size.y);
		Vector2[] directions = new Vector2[]{new Vector2(1,1),new Vector2(1,-1),new Vector2(-1,-1),new Vector2(-1,1)};
		GameObject fieldViewParent = ObjectCreator.createGameObject (fieldviewParentPref,this.transform);

		for (int dir = 0; dir < 4; dir++) {
			Vector2 position = new Vector2 (groundSize.x * directions [dir].x / 2, groundSize.y * directions [dir].y /2);
			for (int i = 0; i < groundDimentions.x; i++) {
				for (int g = 0; g < groundDimentions.y; g++) {
					GameObject pathObj = Instantiate (groundPath,fieldViewParent.transform);
					pathObj.transform.position = position;
					position.x += groundSize.x * directions [dir].x;
					// Each copy is switched on by itself, so it shows even when cloned after the
					// template has been hidden.
					pathObj.SetActive (true);
				}
				// Returns x to the quadrant's first column so every row starts at the same edge.
				position.x = groundSize.x / 2 * directions [dir].x;
				position.y += groundSize.y * directions [dir].y;
				yield return null;
				currentStep++;
			}
		}

		groundPath.SetActive (false);
		isLoadingDone = true;
	}


	public void updateGround(){
		if (GameManager.getInstance ().getGameMode () == GameManager.GameModes.NET_PRACTICE) {
			GameObject netsObj = ObjectCreator.createGameObject (netsObjPref, this.transform);
			netsObj.SetActive (true);
			bowlingPitch.SetActive (false);
			Transform fieldViewParent = ObjectCreator.getExistingObj (fieldviewParentPref, this.transform);
			if (fieldViewParent != null)
				Object.DestroyObject (fieldViewParent.gameObject);
			isLoadingDone = true;
		} else {
			bowlingPitch.SetActive (true);
			Transform netsObj = ObjectCreator.getExistingObj (netsObjPref, this.transform);
			if (netsObj != null)
				Object.DestroyObject (netsObj.gameObject);
			StartCoroutine (createGround ());
		}


		// Hides the template in both branches. In the tiling branch this runs after the first row,
		// since StartCoroutine runs the coroutine up to its first yield right away.
		groundPath.SetActive (false);
	}
}
