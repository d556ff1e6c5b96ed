/*
 * Fills a match header with the two team names joined by "vs", each team's flag and colour swatch,
 * and a label for the current game mode. The data comes from GameManager's team ids and
 * CricketTeamInfo. Start does nothing, so updateInfo must be called explicitly.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamFlagsEntry : MonoBehaviour
{
    public Text vsLabel;

    public Image userTeamFlag;
    public Image opponentTeamFlag;
    public Image userTeamColor;
    public Image opponentTeamColor;
    public Text gameModeLabel;

    void Start()
    {
    }

    public void updateInfo()
    {
        CricketTeamInfo.TeamInfos userTeamInfo = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId);
        CricketTeamInfo.TeamInfos opponentTeamInfo = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId);

        vsLabel.text = userTeamInfo.displayName + "   vs   " + opponentTeamInfo.displayName;

        // Loads each flag image into its Image through UiImageLoader, passing 0 as the last
        // argument.
        UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, userTeamFlag, 0);
        UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, opponentTeamFlag, 0);

        Color color;
        // Parses HTML-style colour strings such as #FF0000; the same color variable is reused for
        // the opponent below.
        ColorUtility.TryParseHtmlString(userTeamInfo.hexColorValue, out color);
        userTeamColor.color = color;
        ColorUtility.TryParseHtmlString(opponentTeamInfo.hexColorValue, out color);
        opponentTeamColor.color = color;

        // Modes not listed leave the label's previous text. CHAMPIONS_LEAGUE_2017 and
        // TOURNAMENT_CHAMPIONS_CUP share one label, as do IPL_2017 and TOURNAMENT_IPL.
        switch (GameManager.getInstance().getGameMode())
        {
            case GameManager.GameModes.QUICK_PLAY:
                gameModeLabel.text = "Quick Play";
                break;
            case GameManager.GameModes.CHAMPIONS_LEAGUE_2017:
                gameModeLabel.text = "Champions Cup";
                break;
            case GameManager.GameModes.IPL_2017:
                gameModeLabel.text = "Premier League";
                break;
            case GameManager.GameModes.MULTIPLAYER:
                gameModeLabel.text = "One Vs One";
                break;
            case GameManager.GameModes.TOURNAMENT_ASIA_CUP:
                gameModeLabel.text = "Asian Cup";
                break;
            case GameManager.GameModes.TOURNAMENT_CHAMPIONS_CUP:
                gameModeLabel.text = "Champions Cup";
                break;
            case GameManager.GameModes.TOURNAMENT_IPL:
                gameModeLabel.text = "Premier League";
                break;
            case GameManager.GameModes.TOURNAMENT_T20:
                gameModeLabel.text = "20 - 20 World Cup";
                break;
            case GameManager.GameModes.TOURNAMENT_WORLD_CUP:
                gameModeLabel.text = "World Cup - one day";
                break;
        }
    }

    /// <summary>
    /// Converts the image colour to HSV through ColorHandler, overwrites H with flagHue, and writes
    /// the converted-back colour to the image.
    /// </summary>
    private void changeSpriteColor(Image image, int flagHue)
    {
        ColorHandler.HSVValues hsv = ColorHandler.RGBtoHSV(image.color);
        hsv.H = flagHue;
        image.color = ColorHandler.HSVtoRGB(hsv);
    }

}
