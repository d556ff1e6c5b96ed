/*
 * Handles the opponent-left notice buttons. Both first destroy this notice under the multiplayer
 * 2D canvas and quit the current multiplayer session. They then either start a new matchmaking
 * search or return to the home menu.
 */
using UnityEngine;

public class MultiplayerOpponentLeft : MonoBehaviour {



	public void onNewMatch()
	{


		ObjectCreator.findAndDestroyObj(this.gameObject,GameManager.getInstance().GetComponent<MultiplayerController>().canvas_2d.transform );

		GameManager.getInstance()._mpManager.quitMultiplayer();


		GameManager.getInstance()._mpManager.makeAMultiplayerMatch();


	}

	public void onMainMenu()
	{

		ObjectCreator.findAndDestroyObj(this.gameObject,GameManager.getInstance().GetComponent<MultiplayerController>().canvas_2d.transform );

		GameManager.getInstance()._mpManager.quitMultiplayer();


		GameManager.getInstance().gameObject.GetComponent<UIController>().showHomeMenu();

	}




}
