/*
 * Contract for scoreboard pop-ups: availability check, show, hide, active query.
 */
using UnityEngine;

public interface AddOnItem 
{
    bool checkAvailability();
    void showAddonItem();
    void hideAddonItem();
    bool getIsActive();
}
