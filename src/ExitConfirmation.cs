/*
 * Shows and hides an exit prompt. In multiplayer, the prompt closes itself after five seconds.
 * Choosing Yes quits from the main menu; anywhere else it leaves the current match and returns to
 * the home menu. Choosing No hides the prompt, and during a game it brings back the pause menu.
 */
using UnityEngine;


public class ExitConfirmation : MonoBehaviour {
    float updateTime;


    void Update() {
        // The prompt counts as No once more than five seconds of frame time have built up. onNo
        // disables this component, so this fires only once per showing.
        if (updateTime > 5f) {
            onNo();
        }
        updateTime += Time.deltaTime;
    }
    public void showExitConfirmation() {
        // Reset before toggling, so each showing gets the full five seconds.
        updateTime = 0f;
        gameObject.SetActive(!gameObject.activeInHierarchy);
        if (GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER) {
            // The timer runs only while the prompt is visible in multiplayer. Other modes leave
            // Update off, so there is no timeout.
            this.enabled = gameObject.activeInHierarchy;

        }
        else {
            this.enabled = false;
        }
    }

    public void onYes() {
        this.gameObject.SetActive(false);

        if (GameManager.getInstance().GetComponent<UIController>().currentMenuState == UIController.MenuStates.MENU_STATE_MAINMENU) {
            GameManager.getInstance().GetComponent<UIController>().onGameMinimized();
            Application.Quit();
        }
        else {
            // The match is saved in every mode except net practice and multiplayer.
            if (GameManager.getInstance().getGameMode() != GameManager.GameModes.NET_PRACTICE && GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER) {
                GameManager.getInstance()._rmsManager.saveCurrentMatchRms();
            }

            if (GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER) {
                GameManager.getInstance()._mpManager.quitMultiplayer();

            }
            GameManager.getInstance().exitFromIngame();
            GameManager.getInstance().GetComponent<UIController>().showHomeMenu();

            // The integer Range excludes the upper bound and yields 0–99, so values below 75 give
            // a 75% chance of an interstitial.
            if (UnityEngine.Random.Range(0, 100) < 75) {
                GameManager.getInstance().GetComponent<AdmobIntegration>().showIntersitialOnly();
            }

        }
    }

    public void onNo() {
        this.enabled = false;

        if (GameManager.getInstance().GetComponent<UIController>().currentMenuState == UIController.MenuStates.MENU_STATE_INGAME) {
            this.gameObject.SetActive(false);
            GameManager.getInstance().GetComponent<UIController>().showIngamePauseMenu();
        }
        else {
            this.gameObject.SetActive(false);
        }
    }
}
