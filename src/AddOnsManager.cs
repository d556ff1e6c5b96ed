/*
 * Queues add-on overlays and shows them one at a time. checkForAddOns rebuilds the list from the
 * configured objects whose AddOnItem reports itself available, and selects the first one.
 * hideAddOn hides the selected item, then advances to the next one and shows it, returning false
 * once the list is used up. pauseAddOn and resumeAddOn share wasActiveOnPause, so resuming
 * re-shows the item only if it was active when paused.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddOnsManager : MonoBehaviour {

    public GameObject[] _addOnItems;
    /// <summary>
    /// Stays null until checkForAddOns finds at least one available item.
    /// </summary>
    private AddOnItem currentItem = null;

    private bool wasActiveOnPause = false;
    /// <summary>
    /// Keeps growing past Count on further hideAddOn calls, each of which then returns false.
    /// </summary>
    private int currentItemIndex = 0;
    
    private  List<AddOnItem> availableItemsList;



    void Start () {

        currentItemIndex = 0;
        availableItemsList = new List<AddOnItem>();
	}

    /// <summary>
    ///  return true if anything available ...
    /// </summary>
    public bool checkForAddOns()
    {
        if (availableItemsList == null)
        {
            availableItemsList = new List<AddOnItem>();
        }
        else
        {
            availableItemsList.Clear();
        }

        currentItem = null;

        foreach (GameObject item in _addOnItems)
        {
            // Each configured object is expected to carry a component implementing AddOnItem.
            AddOnItem addOnItem = item.GetComponent<AddOnItem>();

            if (addOnItem.checkAvailability())
            {
                availableItemsList.Add(addOnItem);
            }
        }

        if (availableItemsList.Count > 0)
        {
            currentItemIndex = 0;
            currentItem = availableItemsList[currentItemIndex];

            return true;
        }

        return false;
    }

    public void showAddon()
    {

        if(currentItem != null)
        {
            currentItem.showAddonItem();
        }
    }

    // it will return true || if next addon exists ..
    public bool hideAddOn()
    {
        if(currentItem != null)
        {
            currentItem.hideAddonItem();
        }

        // With three items the index goes 0, 1, 2, showing each in turn; the third call makes it 3
        // and returns false, leaving the last, now hidden, item as currentItem.
        currentItemIndex++;

        if (currentItemIndex < availableItemsList.Count)
        {
            currentItem = availableItemsList[currentItemIndex];
            showAddon();

            return true;
        }

        return false ;
    }

    public void pauseAddOn()
    {
        if(currentItem != null)
        {
            wasActiveOnPause = currentItem.getIsActive();
            currentItem.hideAddonItem();
        }
    }

    public void resumeAddOn()
    {
        if(currentItem != null && wasActiveOnPause)
        {
            currentItem.showAddonItem();
        }
    }

}
