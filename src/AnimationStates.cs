/*
 * Passes moments in the game's animations on to the GameManager singleton. Releasing the ball
 * throws it and, when the AI bats outside multiplayer, makes the AI choose its shot. A finished
 * batsman animation, once a shot can be hit, starts the batsman running and moves play into the
 * field view. Other methods start a fielder's throw or show the toss result.
 */
using UnityEngine;

public class AnimationStates : MonoBehaviour {

	public void onWicketAnimationCompleted(){
	}

	/// <summary>
	/// The ball is thrown before the AI picks its shot.
	/// </summary>
	public void releaseBallFromHand(){
		GameManager.getInstance()._cricketBall.throwBall();
		if(!GameManager.getInstance().isUserBatting && GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER) {
			GameManager.getInstance().batsman._controls.decideAiBattingShot();
		}
	}

	public void onBatsmanAnimationCompleted(){
		// Net practice stops here, so it gets no running and no field view.
		if(GameManager.getInstance().getGameMode() == GameManager.GameModes.NET_PRACTICE)return;
		if(!GameManager.getInstance().isUserBatting && GameManager.getInstance().batsman._controls.canBatsmanHitShot) { // Fixes the batsman getting Stuck in fieldview
			GameManager.getInstance().GetComponent<UIController>().batsmanRunningObj.GetComponent<BatsmanRunning>().startAiRunning();
		} else if(GameManager.getInstance().isUserBatting && GameManager.getInstance().batsman._controls.canBatsmanHitShot) {
			GameManager.getInstance()._pitchRunning.showBatsmanRunning(true);
		}
		
		// When no shot can be hit, nothing below changes and the controls stay as they are.
		if(GameManager.getInstance().batsman._controls.canBatsmanHitShot){
			GameManager.getInstance().batsman._controls.showBattingControls(false);
			GameManager.getInstance()._scoreBar.gameObject.SetActive(false);
			GameManager.getInstance()._cameraController.startCamera();
			GameManager.getInstance().GetComponent<UIController>().switchToFieldView();

			GameManager.getInstance().GetComponent<UIController>().showFieldSettings(false);
			GameManager.getInstance().GetComponent<UIController>().enableBowlingControls(false);

			GameManager.getInstance().batsman.switchToFieldView();
		}
		
	}

	public void onFilederThrowBall(){
		GameManager.getInstance()._cricketBall.GetComponent<FielderThrow>().throwBall();
	}

	public void onFielderCatch(){
	}

	public void onTossShown(){
		// Looks the toss panel up by its child name under the canvas, so renaming that object
		// breaks the lookup.
		GameManager.getInstance().GetComponent<UIController>().canvasObj.Find("toss_selection_obj").gameObject.GetComponent<TossSelection>().showTossResult();
	}
}
