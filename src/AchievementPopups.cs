/*
 * Shows a timed achievement popup, short with a title or medium with a title and description, and
 * pauses the game while it is visible. Either show method hides the banner ad, resets the timer,
 * swaps the new popup in for any still showing and enables the component. Update then closes the
 * popup and unpauses the game after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementPopups : MonoBehaviour {
    
    public GameObject shortPopupObj;
    public Text shortPopupLabel;

    public GameObject mediumPopupObj;
    public Text mediumPopupLabel;
    public Text mediumPopupDesc;

    float updateTime = 0.0f;

    GameObject currentPopUp;

    /// <summary>
    /// Keeps Update idle until a popup is shown.
    /// </summary>
    void Awake(){
        this.enabled = false;
    }

    void Update(){
        // Closes only after more than 2 seconds of Time.deltaTime have built up since the last
        // show call.
        if(updateTime > 2.0f){
            currentPopUp.SetActive(false);
            this.gameObject.SetActive(false);
            this.enabled = false;

            GameManager.getInstance().pauseGameManager(false);
        }
        updateTime += Time.deltaTime;
    }

    public void showShortPopup(string text){
        GameManager.getInstance().hideBannerAd();

        Debug.Log("popup => " + text);

        updateTime = 0.0f;

        // A popup still on screen gives way to this one.
        if (currentPopUp != null) currentPopUp.SetActive(false);
        this.gameObject.SetActive(true);
        shortPopupObj.SetActive(true);
        shortPopupLabel.text = string.Empty + text;
        currentPopUp = shortPopupObj;

        this.enabled = true;

        GameManager.getInstance().pauseGameManager(true);
    }

    public void showMediumPopup(string text, string desc){
        GameManager.getInstance().hideBannerAd();

        updateTime = 0.0f;

        if (currentPopUp != null) currentPopUp.SetActive(false);
        this.gameObject.SetActive(true);
        mediumPopupObj.SetActive(true);
        mediumPopupLabel.text = string.Empty + text;
        mediumPopupDesc.text = string.Empty + desc;
        currentPopUp = mediumPopupObj;

        this.enabled = true;

        GameManager.getInstance().pauseGameManager(true);
    }
}
