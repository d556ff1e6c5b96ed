/*
 * Shows the end-of-over summary: team names, score and overs for the current innings, the over's
 * ball-by-ball results, and a replay of each delivery path the cricket ball recorded.
 * showEndOfTheOver fills the labels, loads the paths into LineRenderer children of _ballPaths and
 * enables the component, after which Update grows every line one point per updateOffset seconds.
 * onTapToContinue, called from outside or on its own in multiplayer once all lines are drawn,
 * restores the players, clears the lines and the ball's stored paths, and either resets the game
 * manager or opens bowler selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndOfTheOver : MonoBehaviour
{
    public Text scoreLabel;
    public Text overLabel;
    public Text ballByBallStatusLabel;
    public Transform ballsStatusContainer;
    public Text needToWinLabelLabel;

    /// <summary>
    /// Seconds since the last point step; reset whenever a step runs.
    /// </summary>
    float updateTime = 0.0f;

    public float updateOffset = 0.5f;
    /// <summary>
    /// Next point to draw for each path, indexed like ballPaths.
    /// </summary>
    public int[] pathIndex;
    /// <summary>
    /// The same list object the cricket ball fills, so clearing it there also empties it here.
    /// </summary>
    List<List<Vector3>> ballPaths;

    public Image userFlag;

    public Sprite ballIcon_normal;
    public Sprite ballIcon_out;

    public Text vsLabel;
    public Transform _ballPaths;

    private void Update()
    {
        // A step runs once updateTime passes updateOffset, so with 0.5 a 40-point path needs a
        // little over 20 seconds to finish.
        if (updateTime > updateOffset)
        {
            drawBallPath();
            updateTime = 0.0f;
        }

        updateTime += Time.deltaTime;
    }

    public void showOverData()
    {
        // Stops the line animation and shows an interstitial ad in 40 of 100 draws.
        enabled = false;
        if (Random.Range(0, 100) < 40)
        {
            GameManager.getInstance().showInterstitialAd();
        }
    }

    /// <summary>
    /// Each call extends every unfinished path by one point: the line is cut to pathIndex + 1
    /// points and the newest point set, so lines loaded in full by makeBallsPath regrow from their
    /// first point. When no path grows, multiplayer continues on its own and other modes keep
    /// waiting.
    /// </summary>
    public void drawBallPath()
    {
        bool enableAgain = false;
        for (int i = 0; i < ballPaths.Count; i++)
        {
            if (pathIndex[i] < ballPaths[i].Count)
            {

                _ballPaths.GetChild(i).GetComponent<LineRenderer>().positionCount = pathIndex[i] + 1;
                _ballPaths.GetChild(i).GetComponent<LineRenderer>().SetPosition(pathIndex[i], ballPaths[i][pathIndex[i]]);
                pathIndex[i]++;
                enableAgain = true;
            }
        }

        if(enableAgain == false)
        {
            if(GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER)
            {
                onTapToContinue();
            }
        }
    }

    public void showEndOfTheOver()
    {
        // The score bar stays hidden during the summary; onTapToContinue shows it again only when
        // the user is batting.
        GameManager.getInstance()._scoreBar.gameObject.SetActive(false);
        string userTeamName = string.Empty;
        string opponentTeamName = string.Empty;

        // The first name is the user's team when isUserBatting, otherwise the opponent's, and the
        // score line uses that first name.
        if (GameManager.getInstance().isUserBatting)
        {
            userTeamName = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;
            opponentTeamName = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
        }
        else
        {
            userTeamName = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;
            opponentTeamName = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;
        }

        vsLabel.text = userTeamName + "   vs   " + opponentTeamName;

        GameManager.TeamStatus _status = GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex];
        scoreLabel.text = ( userTeamName + "   " + _status.runsScored + "/" + _status.wicketsFallen);
        // ballsPlayed is split into overs and balls; e.g. 14 shows 2.2 Overs.
        overLabel.text = (_status.ballsPlayed / 6 + "." + _status.ballsPlayed % 6 + " Overs");
        List<int> ballStatus = GameManager.getInstance().getBallByBallStatus();

        // More than six entries are shown as one text line; six or fewer fill one icon child each.
        if (ballStatus.Count > 6)
        {
            string overText = "This Over : ";
            foreach (var item in ballStatus)
            {
                // Status codes: -1 wicket, -2 wide, -10 or below a no-ball with runs encoded as
                // -(runs+10), e.g. -12 shows "2Nb".
                if (item == -1)
                {
                    overText += "wk ";
                }else if(item == - 2)
                {
                    overText += "wd ";
                }else if(item <= -10)
                {
                    overText += (Mathf.Abs((item + 10))) + "Nb ";
                }
                else
                {
                    overText += (item) + " ";
                }
            }

            ballByBallStatusLabel.text = overText;
            ballByBallStatusLabel.gameObject.SetActive(true);
            ballsStatusContainer.gameObject.SetActive(false);
        }
        else
        {
            for (int i = 0; i < ballStatus.Count; i++)
            {
                string ballCountName = string.Empty + ballStatus[i];
                // Each icon first gets the normal sprite and a visible label; a wicket then swaps
                // in the out sprite and hides the label, a wide shows wd, and other codes show
                // their number.
                ballsStatusContainer.GetChild(i).GetComponent<Image>().sprite = ballIcon_normal;
                ballsStatusContainer.GetChild(i).GetChild(0).gameObject.SetActive(true);
                if (ballStatus[i] == -1)
                {
                    ballCountName = "wk";
                    ballsStatusContainer.GetChild(i).GetComponent<Image>().sprite = ballIcon_out;
                    ballsStatusContainer.GetChild(i).GetChild(0).gameObject.SetActive(false);
                }else if(ballStatus[i] == -2)
                {
                    ballCountName = "wd";
                }
                
                ballsStatusContainer.GetChild(i).GetChild(0).GetComponent<Text>().text = string.Empty + ballCountName;

                ballByBallStatusLabel.gameObject.SetActive(false);
                ballsStatusContainer.gameObject.SetActive(true);
            }
        }

        // Paths load after the labels, and updateTime restarts so the first point step waits a
        // full updateOffset.
        makeBallsPath();

        updateTime = 0.0f;
        gameObject.SetActive(true);
        enabled = true;
    }

    public void onTapToContinue()
    {
        // Brings back the players and the non-striker for the next over.
        enabled = false;
        GameManager.getInstance().batsman.gameObject.SetActive(true);
        GameManager.getInstance().bowler.gameObject.SetActive(true);
        GameManager.getInstance()._keeper.gameObject.SetActive(true);

        GameManager.getInstance().batsman.non_striker.gameObject.SetActive(true);

        // With the user batting the game manager is reset here; otherwise bowler selection opens
        // next.
        if (GameManager.getInstance().isUserBatting)
        {
            GameManager.getInstance().pitchPointer.gameObject.SetActive(true);
            GameManager.getInstance()._scoreBar.gameObject.SetActive(true);
            gameObject.SetActive(false);
            GameManager.getInstance().resetGameManager();
            GameManager.getInstance().resetBallByBallStatus();
        }else
        {
            gameObject.SetActive(false);
            GameManager.getInstance().resetBallByBallStatus();
            GameManager.getInstance().GetComponent<UIController>().showBowlerSelection();
        }

        // Empties every line, including spares cloned for longer overs, so the children hold no
        // points afterward.
        for (int i = 0; i < _ballPaths.childCount; i++)
        {
            _ballPaths.GetChild(i).GetComponent<LineRenderer>().positionCount = 0;
        }

        // Clears the cricket ball's path lists, which also empties ballPaths here.
        GameManager.getInstance()._cricketBall.onOverCompleted();
        
        // Random.Range(0,10) < 4 gives a 40% chance of an ad, skipped in multiplayer.
        if(Random.Range(0,10) < 4 && GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER)
        {
            GameManager.getInstance().showInterstitialAd();
        }
    }

    /// <summary>
    /// Needs at least one LineRenderer child under _ballPaths to act as the clone template.
    /// </summary>
    private void makeBallsPath()
    {
        ballPaths = GameManager.getInstance()._cricketBall.getBallsPaths();

        int totalBalls = ballPaths.Count;

        int availablePaths = _ballPaths.childCount;
        Debug.Log("totalBalls = " + totalBalls + " availablePaths = " + availablePaths);

        // Hides the batsman, bowler and timing display; onTapToContinue shows the players again.
        GameManager.getInstance().batsman.gameObject.SetActive(false);
        GameManager.getInstance().bowler.gameObject.SetActive(false);
        GameManager.getInstance().GetComponent<UIController>().batsmanTimingObj.SetActive(false);

        // Extra children are cloned when the over had more deliveries than there are lines;
        // children past the ball count keep their current points.
        if (totalBalls > availablePaths)
        {
            for (int i = availablePaths; i < totalBalls; i++)
            {
                Instantiate(_ballPaths.GetChild(0).gameObject, _ballPaths);
            }
        }

        int ballIndex = 0;
        foreach (Transform child in _ballPaths)
        {
            if (ballIndex < totalBalls)
            {
                LineRenderer linerenderer = child.GetComponent<LineRenderer>();
                linerenderer.positionCount = ballPaths[ballIndex].Count;
                linerenderer.SetPositions(ballPaths[ballIndex].ToArray());
                ballIndex++;
            }
        }

        // Every path restarts at point zero, so drawBallPath regrows them all from the start.
        pathIndex = new int[ballPaths.Count];
        for (int i = 0; i < pathIndex.Length; i++)
        {
            pathIndex[i] = 0;
        }
    }
}
