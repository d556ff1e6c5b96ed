using UnityEngine;

/// <summary>
/// Toggles child animation objects. Index 0 is idle, and exactly one animation is active after
/// either method.
/// </summary>
public class Umpire : MonoBehaviour
{

    public GameObject[] umpireAnimations; // 0 : Idle


    public void playUmpireAnimation(int animationId)
    {

        Debug.Log("umpire animationId = " + animationId);

        // Hides every clip, idle included, before showing the requested one. Passing 0 re-shows
        // idle.
        foreach (var animation in umpireAnimations)
        {
            animation.SetActive(false);
        }
        umpireAnimations[animationId].SetActive(true);
    }

    public void resetUmpire()
    {
        // disable each animation first

        foreach (var animation in umpireAnimations)
        {
            animation.SetActive(false);
        }

        umpireAnimations[0].SetActive(true);
    }
}
