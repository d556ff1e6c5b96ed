/*
 * Wraps the Facebook Unity SDK. It initialises on Awake, shows the login button only while logged
 * out, and after login asks for the user's first name, storing the name and id in static fields
 * that other classes such as CricketTeamInfo read. A static helper fetches an opponent's first
 * name into GameManager. Game time is paused while the SDK hides the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine.UI;







public class FBHandler : MonoBehaviour
{

    public GameObject loginBtn;

    public static string userName;
    public static string userId;

    // Awake function from Unity's MonoBehavior
    void Awake()
    {
        // setInit runs when initialisation finishes, so the login state is read only after the SDK
        // is ready.
        FB.Init(setInit, onHideUnity);
    }

    void setInit()
    {
        if (FB.IsLoggedIn)
        {

            updateUserLogin(true);
        }
        else
        {

            updateUserLogin(false);
        }

    }

    /// <summary>
    /// timeScale 0 stops time-scaled updates and animations, and 1 restores normal speed.
    /// </summary>
    private void onHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
            // start the game back up - we're getting focus again
        }
    }

    public void fbLogin()
    {
        var permissions = new List<string>() { "public_profile" };

        FB.LogInWithReadPermissions(permissions, authenticationCallBack);

    }




    void authenticationCallBack(IResult result)
    {
        if (result.Error != null)
            Debug.Log("error :: " + result.Error);
        else
        {

            if (FB.IsLoggedIn)
                Debug.Log("Logged In");
            else
                Debug.Log("Not Logged In");

            updateUserLogin(FB.IsLoggedIn);


        }
    }

    void updateUserLogin(bool isloggedIn)
    {
        // The button is hidden while logged in and shown otherwise; the profile requests are made
        // only on login.
        loginBtn.SetActive(!isloggedIn);
        if (isloggedIn)
        {
            FB.API("/me?fields=first_name", HttpMethod.GET, handleUserName);
            FB.API("/me?picture?type=square&height=256&width=256&redirect=false", HttpMethod.GET, handleProfilePic);
        }
    }

    void handleUserName(IResult result)
    {
        if (result.Error == null)
        {

            // Concatenating with "" turns the dictionary value into a string; if the request
            // fails, both statics keep their previous values.
            userName = "" + result.ResultDictionary["first_name"];
            userId = result.ResultDictionary["id"].ToString();
            Debug.Log(" from name = " + result.RawResult);

        }
        else
        {

        }


    }


    public static void loadFbUserName(string fbId)
    {

        // Static and independent of any FBHandler instance; the result arrives later, so
        // opponentSocialName changes only once the callback runs.
        FB.API("/" + fbId + "?fields=first_name", HttpMethod.GET, handleOpponentName);
    }

    static void handleOpponentName(IResult result)
    {
        if (result.Error == null)
        {
            GameManager.getInstance().opponentSocialName = "" + result.ResultDictionary["first_name"];
        }
    }

    void handleProfilePic(IResult result)
    {
        Debug.Log("result" + result.RawResult);

    }

    IEnumerator loadProfilePic(string profileId, Image image)
    {

        string link = "https://graph.facebook.com/v2.1/" + profileId + "/picture?width=256&height=256&redirect=true";
        WWW pic = new WWW(link);

        yield return pic;

        if (pic.error == null)
        {

            // A zero Vector2 pivot places the sprite's pivot at its bottom-left corner.
            image.sprite = Sprite.Create(pic.texture, new Rect(0, 0, pic.texture.width, pic.texture.height), new Vector2());
        }
    }

    public static bool isLoggedIn()
    {
        if (FB.IsLoggedIn == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }





}
