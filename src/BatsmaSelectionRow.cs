/*
 * Drives the look of one selectable row. While its Button is interactable, setClicked and
 * setUncliked swap in the selected or normal sprite. They change the row's own Image or, when
 * childSelectionElabled is set, its first child's.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatsmaSelectionRow : MonoBehaviour {

    public Text name, skill, hand;
    public Sprite selectedSprite, normalSprite, disabledSprite;

    [SerializeField]
    private bool childSelectionElabled = false;

    public void setClicked(){
        if(GetComponent<Button>().interactable){
            if(childSelectionElabled){
                transform.GetChild(0).GetComponent<Image>().sprite = selectedSprite;    
            } else {
                GetComponent<Image>().sprite = selectedSprite;
            }
        }
    }

    public void setUncliked(){
        if(GetComponent<Button>().interactable){
            if(childSelectionElabled){
                transform.GetChild(0).GetComponent<Image>().sprite = normalSprite;    
            } else {
                GetComponent<Image>().sprite = normalSprite;
            }
        }
    }

    /// <summary>
    /// Marks the row as taken and locks it, so later setClicked and setUncliked calls leave it
    /// unchanged. In child mode the child keeps the selected sprite and the row fades to 35% alpha;
    /// otherwise the row shows the disabled sprite.
    /// </summary>
    public void selected(){
        if(childSelectionElabled){
            transform.GetChild(0).GetComponent<Image>().sprite = selectedSprite;
            Color rowColor = GetComponent<Image>().color;
            rowColor.a = 0.35F;
            transform.GetComponent<Image>().color = rowColor;
        } else {
            GetComponent<Image>().sprite = disabledSprite;
        }

        GetComponent<Button>().interactable = false;
    }

    public void setInteractable(bool isInteractable){
        GetComponent<Button>().interactable = isInteractable;
    }
}
