/*
 * Passes the challenge prompt's answer to MultiplayerController.onAcceptMultiplayerChallenge: true
 * when accepted, false when rejected.
 */
using UnityEngine;

public class MultiplayerChallenge : MonoBehaviour {


	#region ButtonFunctions

	public  void onAcceptChallenge()
	{


		GameManager.getInstance().gameObject.GetComponent<MultiplayerController>().onAcceptMultiplayerChallenge(true);


	}

	public  void onRejectChallenge()
	{

		GameManager.getInstance().gameObject.GetComponent<MultiplayerController>().onAcceptMultiplayerChallenge(false);

	}

	#endregion


}
