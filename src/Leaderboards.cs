/*
 * Builds leaderboard rows from Google Play Games scores. It clears the container, adds one striped
 * row per score with its rank and value, then asynchronously looks up player names and writes each
 * into the row at the same index. Each row prefab uses child 0 for rank, child 1 for name, child 2
 * for score and child 3 for an avatar image. A coroutine waits on avatar textures, and a static
 * helper reports scores.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class LeaderBoards : MonoBehaviour {
    public Transform leaderBoardContainer;
    public GameObject leadeBoardRow;
    public Texture2D testingTexture;
    public Sprite leaderBoardRow_1;
    public Sprite leaderBoardRow_2;
    void Start() {

    }

    public void updateLeaderboardUI(string leaderBoardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan) {
        // Removes rows from the end because DestroyImmediate shrinks childCount at once. This way
        // new rows start at index 0, which the name lookup by index relies on.
        for (int i = leaderBoardContainer.childCount - 1; i >= 0; i--) {
            DestroyImmediate(leaderBoardContainer.GetChild(i).gameObject);
        }

        List<string> userIds = new List<string>();
        List<IUserProfile> userProfiles = new List<IUserProfile>();

        GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(
            leaderBoardId,
            start,
            rowCount,
            collection,
            timeSpan,
            data => {
                for (int i = 0; i < data.Scores.Length; i++) {
                    GameObject go = Instantiate(leadeBoardRow, leaderBoardContainer);
                    // Even rows get the first sprite and odd rows the second, which stripes the
                    // list.
                    if (i % 2 == 0) {
                        go.GetComponent<Image>().sprite = leaderBoardRow_1;
                    }
                    else {
                        go.GetComponent<Image>().sprite = leaderBoardRow_2;
                    }

                    go.transform.GetChild(0).GetComponent<Text>().text = "" + data.Scores[i].rank;
                    go.transform.GetChild(2).GetComponent<Text>().text = "" + data.Scores[i].value;
                    // IDs are added in row order, so userIds[i] belongs to container child i.
                    userIds.Add(data.Scores[i].userID);
                }


                Social.LoadUsers(userIds.ToArray(), (users) => {
                    for (int i = 0; i < userIds.Count; i++) {
                        foreach (IUserProfile profile in users) {
                            // Every returned profile is checked against each ID. A row whose user
                            // is not in the result keeps the prefab's name text.
                            if (profile.id == userIds[i]) {

                                leaderBoardContainer.GetChild(i).GetChild(1).GetComponent<Text>().text = profile.userName;

                                userProfiles.Add(profile);
                            }
                        }
                    }
                });
            });


    }

    IEnumerator loadProfilePics(List<IUserProfile> profiles) {
        for (int i = 0; i < profiles.Count; i++) {
            // The wait for entry i ends only when the predicate finds no profile with a null
            // image, and the predicate is rechecked each frame.
            yield return new WaitUntil(() => {
                int notLoadedCount = 0;
                for (int j = 0; j < profiles.Count; j++) {
                    if (profiles[j].image == null) {
                        notLoadedCount++;
                    }
                }

                leaderBoardContainer.GetChild(i).GetChild(3).GetComponent<Image>().sprite = Sprite.Create(profiles[i].image, new Rect(0, 0, profiles[i].image.width, profiles[i].image.height), new Vector2(0.5f, 0.5f));
                return notLoadedCount == 0;
            });
        }
    }

    public static void submitLeaderBoardScore(string leaderBoardId, int score) {
        // The success flag is ignored, so a failed report goes unnoticed.
        Social.ReportScore(score, leaderBoardId, (success) => {

        });
    }

}
