/*
 * Chooses which fielders chase a hit ball and drives them through running, catching and throwing.
 * startFielding compares each fielder's running time with the ball's bounce points and times from
 * FieldBall, sorts fielders by reach time into activeFielders, and starts the three fastest
 * running. It also picks the commentary and passes the earliest reach time back to the ball. The
 * catch, throw, pause and resume calls then act on activeFielders or activeFielderId.
 * updateFielderPositions maps the chosen field setting from minimap to ground coordinates and
 * names the fielders, so iniitiateFielderManager must run before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FielderManager : MonoBehaviour
{
    
    public List<GameObject> totalFielders;
    public int totalAnimations;
    /// <summary>
    /// Together with totalAnimations this gives load progress: currentAnimationIndex over
    /// totalAnimations climbs to 1 just before isLoadingDone is set.
    /// </summary>
    public int currentAnimationIndex;
    public bool isLoadingDone;
    private FieldSettings _fieldSettings;

    /// <summary>
    /// Position in fielderReachTimes of the smallest reach time; playThrowAnimation and
    /// getActiveFielder index totalFielders with it.
    /// </summary>
    private int activeFielderId;
    public List<float> fielderReachTimes;
    /// <summary>
    /// After startFielding, holds indices into totalFielders ordered by ascending reach time.
    /// </summary>
    public List<int> activeFielders;
    public float fielderVelocity = 1f;
    public Vector2 ballEndPoint = Vector2.zero;

    private void Awake()
    {
        fielderReachTimes = new List<float>();
        for (int i = 0; i < totalFielders.Count; i++)
        {
            // These ids are provisional; updateFielderPositions overwrites them with team player
            // indices.
            totalFielders[i].GetComponent<FielderActions>().fielderId = i;
        }
    }
    public void startFielding()
    {

        // The speed is 4 in multiplayer or when the user bats, and 3 only outside multiplayer when
        // the user is not batting.
        if (GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER)
        {
            if (GameManager.getInstance().isUserBatting)
            {
                fielderVelocity = 4.0f;
            }
            else
            {
                fielderVelocity = 3.0f;
            }
        }
        else
        {
            fielderVelocity = 4;

        }
        

        fielderReachTimes.Clear();

        List<int> _targetIds = new List<int>();
        activeFielders.Clear();

        List<Vector3> ballPoints = GameManager.getInstance()._cricketBall.GetComponent<FieldBall>().bouncingPoints;
        List<float> bounceTimes = GameManager.getInstance()._cricketBall.GetComponent<FieldBall>().bouncingTimes;
        // For each fielder, the bounce points are walked in order and the first one whose ball
        // time he can beat is taken. The reach time recorded is the ball's time there, not his
        // running time. Example: 8 units away at speed 4 with a point at 2.5 s gives 2.0 ≤ 2.5, so
        // the reach time is 2.5. bouncingTimes needs at least as many entries as bouncingPoints.
        for (int i = 0; i < totalFielders.Count; i++)
        {
            int currentBallPoint = 0;
            bool hasFoundTarget = false;
            foreach (Vector3 position in ballPoints)
            {
                float distance = Vector2.Distance(totalFielders[i].transform.localPosition, new Vector2(position.x,position.z));

                float timeToReach = distance / fielderVelocity;

                if (timeToReach <= bounceTimes[currentBallPoint])
                {
                    fielderReachTimes.Add(bounceTimes[currentBallPoint]);
                    hasFoundTarget = true;
                    _targetIds.Add(currentBallPoint);
                    break;
                }
                currentBallPoint++;
            }
            // If no point can be beaten, the fielder heads for the last point and his own running
            // time is used; with no ball points at all he gets no entry.
            if (!hasFoundTarget)
            {
                if (currentBallPoint > 0)
                {
                    float dist = Vector2.Distance(totalFielders[i].transform.position, new Vector2(ballPoints[currentBallPoint - 1].x, ballPoints[currentBallPoint - 1].z));
                    float timeToReach = dist / fielderVelocity;
                    fielderReachTimes.Add(timeToReach);
                    _targetIds.Add(currentBallPoint - 1);
                }
            }
        }
        float earliest = float.MaxValue;
        int currentIndex = 0;
        // The strict less-than keeps the first of equal times. With no entries, earliest stays
        // float.MaxValue.
        foreach (float val in fielderReachTimes)
        {
            if (val < earliest)
            {
                earliest = val;
                activeFielderId = currentIndex;
            }
            currentIndex++;
        }
        
        int fielderCount = fielderReachTimes.Count;
        float[] sortedReachTimes = fielderReachTimes.ToArray();
        
        // activeFielders starts as 0 to count-1 and is then reordered together with the times.
        for(int i = 0; i < fielderCount; i++)
        {
            activeFielders.Add(i);
        }
        //sorting Fielders to reach the ball to the fielder reaching in min time
        for (int pass = 0; pass < fielderCount; pass++)
        {
            for (int i = 0; i < fielderCount - 1; i++)
            {
                // This is a bubble sort that swaps reach time, target id and fielder index
                // together, so the three stay aligned; the strict comparison keeps ties in their
                // original order. Example: times [3.0, 1.5, 2.0] give activeFielders [1, 2, 0].
                if (sortedReachTimes[i + 1] < sortedReachTimes[i])
                {
                    float temp = sortedReachTimes[i + 1];
                    sortedReachTimes[i + 1] = sortedReachTimes[i];
                    sortedReachTimes[i] = temp;

                    int idTemp = _targetIds[i + 1];
                    _targetIds[i + 1] = _targetIds[i];
                    _targetIds[i] = idTemp;

                    idTemp = activeFielders[i + 1];
                    activeFielders[i + 1] = activeFielders[i];
                    activeFielders[i] = idTemp;
                }
            }
        }

        FieldBall cricketBall = GameManager.getInstance()._cricketBall.GetComponent<FieldBall>();

        // Only the first three in sorted order are sent running; once any target exists, at least
        // three entries are needed.
        for (int i = 0; i < 3; i++)
        {
            if (_targetIds.Count > 0)
            {
                if(i == 0)
                {
                    cricketBall.ballThrowIndex = _targetIds[i];
                    // Catch commentary plays when the earliest reach time is no later than the
                    // first point's time. Boundary commentary plays when the ball reaches the
                    // boundary before any fielder, timed from ballPath at boundaryPointIndex or 0
                    // when that index is out of range. Field commentary plays otherwise.
                    if (bounceTimes[0] >= earliest)
                    {
                        GameManager.getInstance()._commentary.playCatchCommentary();
                    }
                    else if (GameManager.getInstance()._cricketBall.GetComponent<FieldBall>().boundaryReachTime < earliest)
                    {
                        float _timing = 0.0f;
                        if (cricketBall.ballPath.Count > cricketBall.boundaryPointIndex)
                        {
                            _timing = cricketBall.ballPath[cricketBall.boundaryPointIndex].time;
                        }
                        GameManager.getInstance()._commentary.playCommentary(cricketBall.boundaryRuns, _timing);
                    }
                    else
                    {
                        GameManager.getInstance()._commentary.playFieldCommentary();
                    }
                    
                }
                if(i == 0)
                {
                    // The lead fielder's target becomes ballEndPoint, with the ball's z stored as
                    // y.
                    Vector3 endPos = ballPoints[_targetIds[i]];
                    totalFielders[activeFielders[i]].GetComponent<FielderActions>().startRunning(endPos, fielderVelocity, sortedReachTimes[i]);

                    ballEndPoint.x = endPos.x;
                    ballEndPoint.y = endPos.z;
                }
                else
                {
                    // The extra 0.1 s slows the other two slightly, so they arrive just after
                    // their own reach times.
                    totalFielders[activeFielders[i]].GetComponent<FielderActions>().startRunning(ballPoints[_targetIds[i]], fielderVelocity, sortedReachTimes[i]+0.1f);
                }
                
            }
            else if (i == 0)
            {
                // With no targets the commentary plays once, and ballPath is indexed with the
                // bounds check used above.
                GameManager.getInstance()._commentary.playCommentary(cricketBall.boundaryRuns, cricketBall.ballPath.Count > cricketBall.boundaryPointIndex ? cricketBall.ballPath[cricketBall.boundaryPointIndex].time : 0.0f);
            }
        }
        
        // earliest is float.MaxValue here when no fielder produced an entry.
        GameManager.getInstance()._cricketBall.GetComponent<FieldBall>().setFieldingTimet(earliest);
    }
    public void playCatchAnimation()
    {
        // The first fielder in sorted order catches; the rest are disabled, which stops their
        // movement because position updates run only while enabled.
        totalFielders[activeFielders[0]].GetComponent<FielderActions>().playCatchAnimation();
        for (int i = 1; i < activeFielders.Count; i++)
        {
            totalFielders[activeFielders[i]].GetComponent<FielderActions>().enabled = false;
        }
    }
    public void resetFielderManager()
    {
        foreach (GameObject _fielder in totalFielders)
        {
            _fielder.GetComponent<FielderActions>().resetFielder();
        }
    }

    public void playThrowAnimation()
    {
        // The thrower comes from activeFielderId. Every listed fielder is then disabled, the
        // thrower included, whose throw keeps playing through its own Animator.
        totalFielders[activeFielderId].GetComponent<FielderActions>().playThrowAnimation();
        for (int i = 0; i < activeFielders.Count; i++)
        {
            totalFielders[activeFielders[i]].GetComponent<FielderActions>().enabled = false;
        }
    }
    public FielderActions getActiveFielder()
    {
        return totalFielders[activeFielderId].GetComponent<FielderActions>();
    }
    public void updateFielderPositions()
    {
        // Columns 2 to 10 of the chosen setting fill totalFielders 0 to 8, so at least nine
        // fielders and a _fieldSettings set by iniitiateFielderManager are needed.
        int currentFieldSettings = _fieldSettings.currentFieldSetting;
        for (int i = 2; i < 11; i++)
        {
            Vector2 _fielderPos = _fieldSettings.fielderPositions[currentFieldSettings,i];
            

            float newMinX = -GameManager.getInstance().boundarySize.x;
            float newMaxX = GameManager.getInstance().boundarySize.x;
            float oldMinX = 0f;
            float oldMaxX = _fieldSettings.miniGroundSize.x;
            // Linear remap from 0..miniGroundSize to -boundarySize..boundarySize. Example: with
            // miniGroundSize.x 200 and boundarySize.x 50, x = 150 becomes 150/200*100 - 50 = 25.
            _fielderPos.x = (_fielderPos.x - oldMinX) / (oldMaxX - oldMinX) * (newMaxX - newMinX) + newMinX;

            float newMinY = -GameManager.getInstance().boundarySize.y;
            float newMaxY = GameManager.getInstance().boundarySize.y;
            float oldMinY = 0f;
            float oldMaxY = _fieldSettings.miniGroundSize.y;
            _fielderPos.y= (_fielderPos.y - oldMinY) / (oldMaxY - oldMinY) * (newMaxY - newMinY) + newMinY;
            // Zero times two minus y just negates y, so upward on the minimap becomes downward on
            // the ground.
            _fielderPos.y = Vector2.zero.y*2-  _fielderPos.y;
            totalFielders[i - 2].transform.position = _fielderPos;
            // The point is also stored as the reset point, so resetFielder returns the fielder
            // here.
            totalFielders[i - 2].GetComponent<FielderActions>().setFielderPosition(_fielderPos);
        }
        int fieldingTeamPlayerRemainingIndex = 0;
        // Player indices 0 to 10, skipping the bowler and the keeper, are given to fielders in
        // order, and names come from the team that is not batting.
        for (int i = 0; i < 11 && fieldingTeamPlayerRemainingIndex < totalFielders.Count; i++)
        {
            if (GameManager.getInstance().bowler.currentBowlerId != i && GameManager.getInstance()._keeper.wicketKeeperId != i)
            {
                totalFielders[fieldingTeamPlayerRemainingIndex].GetComponent<FielderActions>().fielderId = i;
                if (GameManager.getInstance().isUserBatting)
                {
                    totalFielders[fieldingTeamPlayerRemainingIndex].GetComponent<FielderActions>().fielderName.text = GameManager.getInstance().aiTeamPlayersData[i].playerName;
                }
                else
                {
                    totalFielders[fieldingTeamPlayerRemainingIndex].GetComponent<FielderActions>().fielderName.text = GameManager.getInstance().userTeamPlayersData[i].playerName;
                }

                fieldingTeamPlayerRemainingIndex++;
            }

        }
    }

    public void iniitiateFielderManager()
    {
        activeFielders = new List<int>();
        _fieldSettings = GameManager.getInstance().GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>();
    }

    public void pauseFielders()
    {
        // Only fielders listed by the last startFielding are paused or resumed; the others are
        // left as they are.
        for (int i = 0; i < activeFielders.Count; i++)
        {
            totalFielders[activeFielders[i]].GetComponent<FielderActions>().pauseFielder();
        }
    }
    public void resumeFielders()
    {
        for (int i = 0; i < activeFielders.Count; i++)
        {
            totalFielders[activeFielders[i]].GetComponent<FielderActions>().resumeFielder();
        }
    }
    public void changeFieldersJersey()
    {
        isLoadingDone = false;
        // Counts the frames in fielder 0's three groups; the loops below call changeColor only on
        // fielder 0's children.
        totalAnimations = totalFielders[0].transform.GetChild(0).childCount + totalFielders[0].transform.GetChild(1).childCount+ totalFielders[0].transform.GetChild(2).childCount;
        currentAnimationIndex = 0;
        StartCoroutine(changeFrameColors());
    }

    IEnumerator changeFrameColors()
    {
        TournamentManager.TournamentTeamIds teamId;

        // The colors of the fielding side are used: the opponent when the user bats, otherwise the
        // user's team.
        if (GameManager.getInstance().isUserBatting)
        {
            teamId = GameManager.getInstance().opponentTeamId;
        }
        else
        {
            teamId = GameManager.getInstance().userTeamId;
        }

        for (int _i = 0; _i < totalFielders[0].transform.GetChild(0).childCount; _i++)
        {
            totalFielders[0].transform.GetChild(0).GetChild(_i).GetComponent<TextureColorManager>().changeColor(totalFielders[0].transform.GetChild(0).GetChild(_i).gameObject.name, CricketTeamInfo.getTeamInfo(teamId).HueValue, CricketTeamInfo.getTeamInfo(teamId).stripeValue);
            currentAnimationIndex++;
            // Yielding after each frame spreads the recoloring over one frame per child.
            yield return null;
        }

        for (int _i = 0; _i < totalFielders[0].transform.GetChild(1).childCount; _i++)
        {
            totalFielders[0].transform.GetChild(1).GetChild(_i).GetComponent<TextureColorManager>().changeColor(totalFielders[0].transform.GetChild(1).GetChild(_i).gameObject.name, CricketTeamInfo.getTeamInfo(teamId).HueValue, CricketTeamInfo.getTeamInfo(teamId).stripeValue);
            currentAnimationIndex++;
            yield return null;
        }

        for (int _i = 0; _i < totalFielders[0].transform.GetChild(2).childCount; _i++)
        {
            totalFielders[0].transform.GetChild(2).GetChild(_i).GetComponent<TextureColorManager>().changeColor(totalFielders[0].transform.GetChild(2).GetChild(_i).gameObject.name, CricketTeamInfo.getTeamInfo(teamId).HueValue, CricketTeamInfo.getTeamInfo(teamId).stripeValue);
            currentAnimationIndex++;
            yield return null;
        }
        // Set only after all three groups are done.
        isLoadingDone = true;

        yield return null;
    }
}
