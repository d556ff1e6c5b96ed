/*
 * An add-on overlay that is available only while GameManager flags a free hit. Showing and hiding
 * toggle its own object, and getIsActive reports activeInHierarchy so a pause can later restore
 * it.
 */
using UnityEngine;

public class FreeHitAddon : MonoBehaviour , AddOnItem {


	void Start () {
	
	}

	void Update () {
	}

    public bool checkAvailability()
    {
        Debug.Log("checkAvailability  " + GameManager.getInstance().isFreeHit);
        return GameManager.getInstance().isFreeHit;
    }

    public void showAddonItem()
    {      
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
