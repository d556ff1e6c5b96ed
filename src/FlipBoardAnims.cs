/*
 * Exposes onAnimationCompleted with an empty body, so calling it does nothing.
 */
using UnityEngine;

public class FlipBoardAnims : MonoBehaviour {

    
    public void onAnimationCompleted()
    {
    }
}
