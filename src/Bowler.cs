/*
 * Drives the on-screen bowler through a set of Animator objects, of which only one is shown at a
 * time. bowlerSelected reads the chosen player's bowling type and hand from the fielding side's
 * data and picks the animator index. It then puts the bowler over the wicket through the bowling
 * controls and calls resetBowler. startBowling and resetBowler toggle the "anim_id" parameter on
 * that animator, and playLbw swaps it for a separate LBW animator. updateJersey recolours every
 * animator in a coroutine, one per frame, and sets isLoadingDone at the end. Every per-delivery
 * method indexes _bowlingAnimations with currentBowlingAnimation, so that field must hold an index
 * the array has.
 */
using System.Collections;
using UnityEngine;

public class Bowler : MonoBehaviour
{
    public Animator[] _bowlingAnimations;
    public Animator _lbwAnimation;
    /// <summary>
    /// Set only by bowlerSelected: 0 for spin, 1 for fast and medium, 2 for off spin. The array
    /// therefore needs at least three animators.
    /// </summary>
    public int currentBowlingAnimation;

    public float bowlerSkill = 30f;

    public int currentBowlerId;
    public BowlerType currentBowlerType;

    /// <summary>
    /// Cleared by updateJersey and set again only when the recolouring coroutine has finished, so
    /// callers can poll it as a loading flag.
    /// </summary>
    public bool isLoadingDone;

    public enum BowlerType
    {
        BOWLER_SPIN,
        BOWLER_FAST,
        BOWLER_MEDIUM,
        BOWLER_OFF_SPIN
    }
    public bool isRightHandBowler;
    public bool isOverTheWicket;

    /// <summary>
    /// totalAnimations is the animator count plus one for the LBW animator. currentAnimationIndex
    /// climbs towards it as the coroutine works, which gives a progress value.
    /// </summary>
    public int totalAnimations;
    public int currentAnimationIndex;
    // Use this for initialization
    void Start()
    {
    }

    public void startBowling()
    {
        // Setting "anim_id" to 1 plays the delivery, and resetBowler sets it back to 0 for the
        // next ball.
        _bowlingAnimations[currentBowlingAnimation].SetInteger("anim_id", 1);
    }

    public void playLbw()
    {
        // Hides the delivery animator and shows the separate LBW one; resetBowler reverses both
        // steps.
        _bowlingAnimations[currentBowlingAnimation].gameObject.SetActive(false);
        _lbwAnimation.gameObject.SetActive(true);
    }

    public void resetBowler()
    {
        _bowlingAnimations[currentBowlingAnimation].SetInteger("anim_id", 0);
        _bowlingAnimations[currentBowlingAnimation].enabled = true;
        _bowlingAnimations[currentBowlingAnimation].gameObject.SetActive(true);

        // Left-handers are drawn as a mirror image through a negative x scale. Mathf.Abs makes
        // repeated calls give the same result: x = -2 becomes 2 for a right-hander and stays -2
        // for a left-hander.
        Vector2 tempScale = _bowlingAnimations[currentBowlingAnimation].transform.localScale;
        if (isRightHandBowler)
        {
            tempScale.x = Mathf.Abs(tempScale.x);
        }
        else
        {
            tempScale.x = Mathf.Abs(tempScale.x) * -1;
        }
        _bowlingAnimations[currentBowlingAnimation].transform.localScale = tempScale;

        _lbwAnimation.gameObject.SetActive(false);
    }

    public void bowlerSelected(int bowlerId)
    {
        Debug.Log("bowlerId = " + bowlerId + " previous = " + currentBowlerId);
        // Defaults to right-handed here; the player's bowlingHand overwrites it below.
        isRightHandBowler = true;
        // Hides every animator first so that only the one chosen below ends up active.
        for (int i = 0; i < _bowlingAnimations.Length; i++)
        {
            _bowlingAnimations[i].gameObject.SetActive(false);
        }
        currentBowlerId = bowlerId;
        // The fielders are named again, leaving out the new bowler.
        GameManager.getInstance()._fielderManager.updateFielderPositions();

        System.Collections.Generic.List<GameManager.TeamPlayersData> tempPlayerData;
        // Picks the fielding side's player list. In multiplayer this is always the AI list;
        // otherwise it is the AI list when the user bats and the user's list when the user bowls.
        if (GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER)
        {
            tempPlayerData = GameManager.getInstance().aiTeamPlayersData;
        }
        else if (GameManager.getInstance().isUserBatting)
        {
            tempPlayerData = GameManager.getInstance().aiTeamPlayersData;
        }
        else
        {
            tempPlayerData = GameManager.getInstance().userTeamPlayersData;
        }

        // Maps the type code to a bowler type and an animator. "F" gives fast on animator 1; "FM",
        // "MF", "M" and "MED" give medium on animator 1; "OB" and "O" give off spin on animator 2.
        // Any other code falls to spin on animator 0.
        if (tempPlayerData[currentBowlerId].bowlingType == "F")
        {
            currentBowlerType = BowlerType.BOWLER_FAST;
            currentBowlingAnimation = 1;
        }
        else if (tempPlayerData[currentBowlerId].bowlingType == "FM" ||
            tempPlayerData[currentBowlerId].bowlingType == "MF" ||
            tempPlayerData[currentBowlerId].bowlingType == "M" ||
            tempPlayerData[currentBowlerId].bowlingType == "MED")
        {
            currentBowlerType = BowlerType.BOWLER_MEDIUM;
            currentBowlingAnimation = 1;
        }
        else if (tempPlayerData[currentBowlerId].bowlingType == "OB" ||
            tempPlayerData[currentBowlerId].bowlingType == "O")
        {
            currentBowlerType = BowlerType.BOWLER_OFF_SPIN;
            currentBowlingAnimation = 2;
        }
        else
        {
            currentBowlerType = BowlerType.BOWLER_SPIN;
            currentBowlingAnimation = 0;
        }
        // Any hand other than 'R' counts as left-handed.
        if (tempPlayerData[currentBowlerId].bowlingHand == 'R')
        {
            isRightHandBowler = true;
        }
        else
        {
            isRightHandBowler = false;
        }

        _bowlingAnimations[currentBowlingAnimation].gameObject.SetActive(true);
        // onOverTheWicket calls back into setOverTheWicket(true), so bowler and non-striker are
        // placed for the new hand before resetBowler sets the mirroring.
        GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().onOverTheWicket();
        isOverTheWicket = true;

        resetBowler();
    }

    public void setSelectedBowler(int bowlerId)
    {
        // Applies the choice locally first, then sends "bowler-info id:bowlerId" so the opponent
        // can call bowlerSelected with the same id.
        bowlerSelected(bowlerId);

        string messageString = MultiplayerController.MessageIds.MULTIPLAYER_BOWLER_INFO + ":" + bowlerId;
        GameManager.getInstance()._mpManager.sendMultiplayerData(messageString);
    }

    public void setOverTheWicket(bool overTheWicket)
    {
        isOverTheWicket = overTheWicket;
        // Fixed x positions for each side and hand. Over the wicket, a right-hander goes to -1 and
        // the non-striker to 1 with a flipped scale; a left-hander goes to 1 and the non-striker
        // to -1. Around the wicket the bowler stands at ±0.5 and the non-striker on the opposite
        // side, unflipped.
        Vector2 bowlerPosition = transform.position;
        Vector2 nonstrikerPosition = GameManager.getInstance().batsman.non_striker.transform.localPosition;
        Vector2 nonstrikerScale = GameManager.getInstance().batsman.non_striker.transform.localScale;
        if (isOverTheWicket)
        {
            if (isRightHandBowler)
            {
                bowlerPosition.x = -1f;
                nonstrikerPosition.x = 1f;
                nonstrikerScale.x = -1;
            }
            else
            {
                bowlerPosition.x = 1f;
                nonstrikerPosition.x = -1f;
                nonstrikerScale.x = 1;
            }
        }
        else
        {
            if (isRightHandBowler)
            {
                bowlerPosition.x = 0.5f;
                nonstrikerPosition.x = -1f;
                nonstrikerScale.x = 1;
            }
            else
            {
                bowlerPosition.x = -0.5f;
                nonstrikerPosition.x = 1f;
                nonstrikerScale.x = 1;
            }
        }
        transform.position = bowlerPosition;
        GameManager.getInstance().batsman.non_striker.transform.localPosition = nonstrikerPosition;
        GameManager.getInstance().batsman.non_striker.transform.localScale = nonstrikerScale;
    }

    public void setBowlerAnimation()
    {
        _bowlingAnimations[currentBowlingAnimation].gameObject.SetActive(true);
    }

    public void pauseBowler()
    {
        // Disabling the Animator component freezes the delivery on its current frame; resumeBowler
        // enables it again.
        _bowlingAnimations[currentBowlingAnimation].enabled = false;
    }

    public void resumeBowler()
    {
        _bowlingAnimations[currentBowlingAnimation].enabled = true;
    }

    /// <summary>
    /// Enables every animator, not only the current one, so any index chosen later animates.
    /// </summary>
    public void initializeBowler()
    {
        for (int i = 0; i < _bowlingAnimations.Length; i++)
        {
            _bowlingAnimations[i].enabled = true;
        }
    }

    /// <summary>
    /// Recolours each animator in the fielding side's colours, which are the opponent's when the
    /// user bats and the user's own otherwise. Each animator is hidden, recoloured and then yielded
    /// on, so the work is spread over one frame per animator. currentAnimationIndex runs 1..n here
    /// and reaches n+1, which equals totalAnimations, after the LBW animator.
    /// </summary>
    IEnumerator changeFrameColors()
    {
        float startTime = Time.realtimeSinceStartup;
        TournamentManager.TournamentTeamIds teamId;
        if (GameManager.getInstance().isUserBatting)
        {
            teamId = GameManager.getInstance().opponentTeamId;
        }
        else
        {
            teamId = GameManager.getInstance().userTeamId;
        }
        for (int i = 0; i < _bowlingAnimations.Length; i++)
        {
            currentAnimationIndex = i + 1;
            _bowlingAnimations[i].gameObject.SetActive(false);
            _bowlingAnimations[i].GetComponent<TextureColorManager>().changeColor(_bowlingAnimations[i].gameObject.name,
                                                                                CricketTeamInfo.getTeamInfo(teamId).HueValue,
                                                                                CricketTeamInfo.getTeamInfo(teamId).stripeValue);
            yield return null;
        }
        _lbwAnimation.GetComponent<TextureColorManager>().changeColor(_lbwAnimation.gameObject.name,
                                                                                CricketTeamInfo.getTeamInfo(teamId).HueValue,
                                                                                CricketTeamInfo.getTeamInfo(teamId).stripeValue);
        currentAnimationIndex++;
        yield return null;

        isLoadingDone = true;
        // Logs the real time the recolouring took across all those frames.
        Debug.Log("bowler load time = " + (Time.realtimeSinceStartup - startTime));
        yield return null;
    }

    public void updateJersey()
    {
        isLoadingDone = false;
        totalAnimations = _bowlingAnimations.Length + 1;
        currentAnimationIndex = 0;
        StartCoroutine(changeFrameColors());
    }
}
