/*
 * Places a pointer to show batting timing: timing/maxTiming scales to ±maxPosition, so 0.5 of 1
 * with maxPosition 100 gives 50, and 2 gives 200, clamped to 100.
 */
using UnityEngine;

public class BatsmanTiming : MonoBehaviour {
	public float maxPosition;
	public RectTransform pointerObj;

	public void setTiming(float timing, float maxTiming){
		float tPos = timing / maxTiming * maxPosition;
		tPos = Mathf.Clamp (tPos, -maxPosition, maxPosition);
		Vector2 pointerPos = pointerObj.anchoredPosition;
		pointerPos.x = tPos;
		pointerObj.anchoredPosition = pointerPos;
	}

	public void resetBatsmanTiming(){
		Vector2 pointerPos = pointerObj.anchoredPosition;
		pointerPos.x = 0;
		pointerObj.anchoredPosition = pointerPos;
	}
}
