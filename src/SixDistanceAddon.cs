/*
 * Counts a six's distance up from zero in 2-metre steps once updateTime exceeds updateOffset,
 * capped at the ball's FieldBall.sixDistance. Its availability is GameManager's isSixBall flag.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class SixDistanceAddon : MonoBehaviour, AddOnItem
{

    public Text sixDistance;

    public float updateOffset;
    public float currentDistance;
    float updateTime;

	void Start ()
    {
      
    }
	
	void Update ()
    {

        if (updateTime > updateOffset)
        {
            // The step is per frame, not scaled by time, so a 30 m six reaches its value after 15
            // counted frames.
            currentDistance += 2.0f;
            if (currentDistance > GameManager.getInstance()._cricketBall.GetComponent<FieldBall>().sixDistance)
            {
                currentDistance = GameManager.getInstance()._cricketBall.GetComponent<FieldBall>().sixDistance;
            }
            sixDistance.text = Mathf.RoundToInt(currentDistance) + " M";
        }
        updateTime += Time.deltaTime;

    }

    public bool checkAvailability()
    {
        return GameManager.getInstance().isSixBall;
    }
    public void showAddonItem()
    {
        // Restarts the count at zero for each showing; updateTime is not reset here.
        currentDistance = 0.0f;
        this.gameObject.SetActive(true);
    }
    public void hideAddonItem()
    {
        this.gameObject.SetActive(false);
    }
    public bool getIsActive()
    {
        return this.gameObject.activeInHierarchy;
    }

  
}
