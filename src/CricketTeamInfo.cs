/*
 * Maps a tournament team id to a TeamInfos record holding a display name, a flag file key, a short
 * code, two integer colour values and a hex colour string. getTeamInfo first fills a fresh struct
 * with default values, then overwrites them in one switch case, and ids without a case return the
 * defaults unchanged. The two multiplayer cases read live state: the local player's name from
 * FBHandler and GameManager, and the opponent's social name from GameManager, which
 * FBHandler.handleOpponentName fills later and asynchronously. The opponent case can also send a
 * multiplayer request message as a side effect.
 */
using UnityEngine;

public class CricketTeamInfo
{

    /// <summary>
    /// Six public fields and no constructor, so a new TeamInfos starts with null strings and zero
    /// integers until getTeamInfo fills it.
    /// </summary>
    public struct TeamInfos
    {
        /// <summary>
        /// Integer colour value; in the table below it always lies between 1 and 359.
        /// </summary>
        public int HueValue;
        /// <summary>
        /// Second integer colour value, paired with HueValue; the table's values run from 5 to 359.
        /// </summary>
        public int stripeValue;
        /// <summary>
        /// For the multiplayer ids this comes from player data, not from the table.
        /// </summary>
        public string displayName;
        /// <summary>
        /// Lowercase key: for the fixed teams it is the display name with spaces removed ("New
        /// Zealand" gives "newzealand"), and the multiplayer cases use "you" and "opponent".
        /// </summary>
        public string flagFile;
        /// <summary>
        /// Not a fixed-length code: most entries are two or three upper-case letters, KXIP is the
        /// only four-letter one, "Omn" and "Sct" are mixed case, and the multiplayer cases use
        /// "You" and "Opponent".
        /// </summary>
        public string shortName;
        /// <summary>
        /// A '#' followed by six hex digits; several entries share a value, so it does not identify
        /// a team on its own.
        /// </summary>
        public string hexColorValue;
    }

    /// <summary>
    /// Builds a new TeamInfos on every call; nothing is cached between calls, so the multiplayer
    /// entries reflect whatever name state exists at the moment of the call.
    /// </summary>
    public static TeamInfos getTeamInfo(TournamentManager.TournamentTeamIds teamId)
    {

        // These defaults also supply the name, flag and code for MULTIPLAYER_OPPONENT. That case
        // sets its own flag, code and colours, and while the opponent id is still "opponent" it
        // names the side "Opponent".
        TeamInfos teamInfo = new TeamInfos();
        // All six fields are set here first so that each case only has to overwrite what it
        // changes; every case below in fact assigns all six.
        teamInfo.displayName = "India";
        teamInfo.flagFile = "india";
        teamInfo.HueValue = 208;
        teamInfo.shortName = "IND";
        teamInfo.stripeValue = 112;
        teamInfo.hexColorValue = "#04833E";

        // There is no default branch: any id not listed falls through with the values set above.
        switch (teamId)
        {
            // Name lookup order: the Facebook first name first, then the social name held by
            // GameManager, then the literal "You". A null (FBHandler.userName before a Facebook
            // login) or empty name moves on to the next source.
            case TournamentManager.TournamentTeamIds.MULTIPLAYER_YOU:

                teamInfo.displayName = FBHandler.userName;

                if (string.IsNullOrEmpty(teamInfo.displayName)) {
                    teamInfo.displayName = GameManager.getInstance().userSocialName;
                }
                // Worked example: with no Facebook login and userSocialName equal to "", the name
                // ends as "You"; a non-empty social name is kept as it is.
                if (teamInfo.displayName == string.Empty) {
                    teamInfo.displayName = "You";
                }

                // The flag key and short code are fixed words here and are not derived from the
                // player's name; hue 108 and stripe 202 appear in no other entry.
                teamInfo.flagFile = "you";
                teamInfo.shortName = "You";
                teamInfo.HueValue = 108;
                teamInfo.stripeValue = 202;
                teamInfo.hexColorValue = "#04833E";
                break;

            case TournamentManager.TournamentTeamIds.MULTIPLAYER_OPPONENT:
                // ToLower makes the check case-insensitive, so "Opponent" and "OPPONENT" both
                // match. Each call made in this state sends one more request, and
                // sendMultiplayerData drops it unless the game mode is MULTIPLAYER.
                if (GameManager.getInstance().opponentFbId.ToLower() == "opponent")
                {
                    // The request is the message id followed by ":0", which sendMultiplayerData
                    // sends to every participant other than this player.
                    string message = MultiplayerController.MessageIds.MULTPLAYER_USER_FACEBOOK_INFO_REQUEST + ":0";
                    GameManager.getInstance()._mpManager.sendMultiplayerData(message);
                    teamInfo.displayName = "Opponent";
                }
                else if(GameManager.getInstance().opponentFbId.ToLower() == string.Empty)
                {
                    teamInfo.displayName = "Opponent";
                }
                else
                {
                    // Any other id uses opponentSocialName as GameManager holds it now;
                    // FBHandler.handleOpponentName updates that value only when its request
                    // succeeds.
                    teamInfo.displayName = GameManager.getInstance().opponentSocialName;
                }
              
               
                teamInfo.flagFile = "opponent";
                teamInfo.shortName = "Opponent";
                // The opponent's hue 208 matches the default row, and its hex value matches
                // AUSTRALIA's.
                teamInfo.HueValue = 208;
                teamInfo.stripeValue = 102;
                teamInfo.hexColorValue = "#FEDE2B";
                break;
            // Shares hexColorValue #04833E with the default row and MULTIPLAYER_YOU, while its hue
            // and stripe values differ from both.
            case TournamentManager.TournamentTeamIds.AFGHANISTHAN:
                teamInfo.displayName = "Afghanisthan";
                teamInfo.flagFile = "afghanisthan";
                teamInfo.shortName = "AFG";
                teamInfo.HueValue = 12;
                teamInfo.stripeValue = 351;
                teamInfo.hexColorValue = "#04833E";
                break;
            case TournamentManager.TournamentTeamIds.AUSTRALIA:
                teamInfo.displayName = "Australia";
                teamInfo.flagFile = "australia";
                teamInfo.shortName = "AUS";
                teamInfo.HueValue = 50;
                teamInfo.stripeValue = 163;
                teamInfo.hexColorValue = "#FEDE2B";
                break;
            // The city teams' short codes are not taken from their display names, as RCB shows;
            // HueValue 1 is the lowest in the table.
            case TournamentManager.TournamentTeamIds.BANGALORE:
                teamInfo.displayName = "Bangalore";
                teamInfo.flagFile = "bangalore";
                teamInfo.HueValue = 1;
                teamInfo.shortName = "RCB";
                teamInfo.stripeValue = 228;
                teamInfo.hexColorValue = "#F14A44";
                break;
            // HueValue 143 also appears under IRELAND, and stripeValue 354 under KENYA, but no two
            // of these three entries share both values.
            case TournamentManager.TournamentTeamIds.BANGLADESH:
                teamInfo.displayName = "Bangladesh";
                teamInfo.flagFile = "bangladesh";
                teamInfo.HueValue = 143;
                teamInfo.shortName = "BAN";
                teamInfo.stripeValue = 354;
                teamInfo.hexColorValue = "#255C3D";
                break;
            case TournamentManager.TournamentTeamIds.CANADA:
                teamInfo.displayName = "Canada";
                teamInfo.flagFile = "canada";
                teamInfo.HueValue = 346;
                teamInfo.shortName = "CAN";
                teamInfo.stripeValue = 240;
                teamInfo.hexColorValue = "#8C0122";
                break;
            case TournamentManager.TournamentTeamIds.CHENNAI:
                teamInfo.displayName = "Chennai";
                teamInfo.flagFile = "chennai";
                teamInfo.HueValue = 55;
                teamInfo.shortName = "CSK";
                teamInfo.stripeValue = 242;
                teamInfo.hexColorValue = "#F2E24F";
                break;
            // stripeValue 359 is the highest stripe value in the table.
            case TournamentManager.TournamentTeamIds.DELHI:
                teamInfo.displayName = "Delhi";
                teamInfo.flagFile = "delhi";
                teamInfo.HueValue = 221;
                teamInfo.shortName = "DD";
                teamInfo.stripeValue = 359;
                teamInfo.hexColorValue = "#3359A1";
                break;
            case TournamentManager.TournamentTeamIds.ENGLAND:
                teamInfo.displayName = "England";
                teamInfo.flagFile = "england";
                teamInfo.HueValue = 225;
                teamInfo.shortName = "ENG";
                teamInfo.stripeValue = 357;
                teamInfo.hexColorValue = "#1A1E2A";
                break;
            case TournamentManager.TournamentTeamIds.GUJARATH:
                teamInfo.displayName = "Gujarath";
                teamInfo.flagFile = "gujarath";
                teamInfo.HueValue = 219;
                teamInfo.shortName = "GL";
                teamInfo.stripeValue = 13;
                teamInfo.hexColorValue = "#DF4E1F";
                break;
            case TournamentManager.TournamentTeamIds.HYDERABAD:
                teamInfo.displayName = "Hyderabad";
                teamInfo.flagFile = "hyderabad";
                teamInfo.HueValue = 21;
                teamInfo.shortName = "SRH";
                teamInfo.stripeValue = 252;
                teamInfo.hexColorValue = "#E48F59";
                break;
            // The explicit INDIA entry replaces the default colours, so INDIA and an unlisted id
            // share the name "India" and flag "india" but differ in HueValue (213 against 208),
            // stripeValue (5 against 112) and hexColorValue.
            case TournamentManager.TournamentTeamIds.INDIA:
                teamInfo.displayName = "India";
                teamInfo.flagFile = "india";
                teamInfo.HueValue = 213;
                teamInfo.shortName = "IND";
                teamInfo.stripeValue = 5;
                teamInfo.hexColorValue = "#1C3F67";
                break;
            case TournamentManager.TournamentTeamIds.IRELAND:
                teamInfo.displayName = "Ireland";
                teamInfo.flagFile = "ireland";
                teamInfo.HueValue = 143;
                teamInfo.shortName = "IRE";
                teamInfo.stripeValue = 254;
                teamInfo.hexColorValue = "#417658";
                break;
            case TournamentManager.TournamentTeamIds.KENYA:
                teamInfo.displayName = "Kenya";
                teamInfo.flagFile = "kenya";
                teamInfo.HueValue = 134;
                teamInfo.shortName = "KEN";
                teamInfo.stripeValue = 354;
                teamInfo.hexColorValue = "#196028";
                break;
            case TournamentManager.TournamentTeamIds.KOCHI:
                teamInfo.displayName = "Kochi";
                teamInfo.flagFile = "kochi";
                teamInfo.HueValue = 41;
                teamInfo.shortName = "KOC";
                teamInfo.stripeValue = 328;
                teamInfo.hexColorValue = "#EBA81B";
                break;
            // stripeValue 47 is shared with SOUTHAFRICA.
            case TournamentManager.TournamentTeamIds.KOLKATA:
                teamInfo.displayName = "Kolkata";
                teamInfo.flagFile = "kolkata";
                teamInfo.HueValue = 256;
                teamInfo.shortName = "KKR";
                teamInfo.stripeValue = 47;
                teamInfo.hexColorValue = "#322455";
                break;
            case TournamentManager.TournamentTeamIds.MUMBAI:
                teamInfo.displayName = "Mumbai";
                teamInfo.flagFile = "mumbai";
                teamInfo.HueValue = 224;
                teamInfo.shortName = "MI";
                teamInfo.stripeValue = 54;
                teamInfo.hexColorValue = "#2B4BB0";
                break;
            case TournamentManager.TournamentTeamIds.NETHERLANDS:
                teamInfo.displayName = "Netherlands";
                teamInfo.flagFile = "netherlands";
                teamInfo.HueValue = 13;
                teamInfo.shortName = "NET";
                teamInfo.stripeValue = 249;
                teamInfo.hexColorValue = "#E65D28";
                break;
            case TournamentManager.TournamentTeamIds.NEWZEALAND:
                teamInfo.displayName = "New Zealand";
                teamInfo.flagFile = "newzealand";
                teamInfo.HueValue = 264;
                teamInfo.shortName = "NZ";
                teamInfo.stripeValue = 196;
                teamInfo.hexColorValue = "#1B191E";
                break;
            case TournamentManager.TournamentTeamIds.PAKISTAN:
                teamInfo.displayName = "Pakistan";
                teamInfo.flagFile = "pakistan";
                teamInfo.HueValue = 168;
                teamInfo.shortName = "PAK";
                teamInfo.stripeValue = 82;
                teamInfo.hexColorValue = "#5DBCD2";
                break;
            // HueValue 330 is also used by UAE.
            case TournamentManager.TournamentTeamIds.PUNE:
                teamInfo.displayName = "Pune";
                teamInfo.flagFile = "pune";
                teamInfo.HueValue = 330;
                teamInfo.shortName = "PUN";
                teamInfo.stripeValue = 220;
                teamInfo.hexColorValue = "#EC1C92";
                break;
            // HueValue 359 is the highest hue in the table.
            case TournamentManager.TournamentTeamIds.PUNJAB:
                teamInfo.displayName = "Punjab";
                teamInfo.flagFile = "punjab";
                teamInfo.HueValue = 359;
                teamInfo.shortName = "KXIP";
                teamInfo.stripeValue = 212;
                teamInfo.hexColorValue = "#CE302F";
                break;
            case TournamentManager.TournamentTeamIds.RAJASTHAN:
                teamInfo.displayName = "Rajasthan";
                teamInfo.flagFile = "rajasthan";
                teamInfo.HueValue = 223;
                teamInfo.shortName = "RR";
                teamInfo.stripeValue = 34;
                teamInfo.hexColorValue = "#3759B3";
                break;
            case TournamentManager.TournamentTeamIds.SOUTHAFRICA:
                teamInfo.displayName = "South Africa";
                teamInfo.flagFile = "southafrica";
                teamInfo.HueValue = 150;
                teamInfo.shortName = "SA";
                teamInfo.stripeValue = 47;
                teamInfo.hexColorValue = "#01934A";
                break;
            case TournamentManager.TournamentTeamIds.SRILANKA:
                teamInfo.displayName = "Sri Lanka";
                teamInfo.flagFile = "srilanka";
                teamInfo.HueValue = 202;
                teamInfo.shortName = "SL";
                teamInfo.stripeValue = 50;
                teamInfo.hexColorValue = "#018DDC";
                break;
            case TournamentManager.TournamentTeamIds.UAE:
                teamInfo.displayName = "UAE";
                teamInfo.flagFile = "uae";
                teamInfo.HueValue = 330;
                teamInfo.shortName = "UAE";
                teamInfo.stripeValue = 230;
                teamInfo.hexColorValue = "#EEECED";
                break;
            case TournamentManager.TournamentTeamIds.WESTINDIES:
                teamInfo.displayName = "West Indies";
                teamInfo.flagFile = "westindies";
                teamInfo.HueValue = 342;
                teamInfo.shortName = "WI";
                teamInfo.stripeValue = 48;
                teamInfo.hexColorValue = "#65132A";
                break;
            // ZIMBABWE, HONGKONG, OMAN and SCOTLAND all use HueValue 3 and stripeValue 36; they
            // differ only in name, flag, short code and hex value.
            case TournamentManager.TournamentTeamIds.ZIMBABWE:
                teamInfo.displayName = "Zimbabwe";
                teamInfo.flagFile = "zimbabwe";
                teamInfo.HueValue = 3;
                teamInfo.stripeValue = 36;
                teamInfo.shortName = "ZIM";
                teamInfo.hexColorValue = "#C42F2B";
                break;

            // Has the same hexColorValue as OMAN, so these two entries match in every colour
            // field.
            case TournamentManager.TournamentTeamIds.HONGKONG:
                teamInfo.displayName = "HongKong";
                teamInfo.flagFile = "hongkong";
                teamInfo.HueValue = 3;
                teamInfo.stripeValue = 36;
                teamInfo.shortName = "HNG";
                teamInfo.hexColorValue = "#FFDC28";
                break;
            case TournamentManager.TournamentTeamIds.OMAN:
                teamInfo.displayName = "Oman";
                teamInfo.flagFile = "oman";
                teamInfo.HueValue = 3;
                teamInfo.stripeValue = 36;
                // This short code is mixed case, unlike most entries; SCOTLAND's "Sct" is the
                // same.
                teamInfo.shortName = "Omn";
                teamInfo.hexColorValue = "#FFDC28";
                break;
            case TournamentManager.TournamentTeamIds.SCOTLAND:
                teamInfo.displayName = "Scotland";
                teamInfo.flagFile = "scotland";
                teamInfo.HueValue = 3;
                teamInfo.stripeValue = 36;
                teamInfo.shortName = "Sct";
                teamInfo.hexColorValue = "#00C4F8";
                break;

        }
        // The struct is returned by value, so the caller's copy is independent of every other
        // call.
        return teamInfo;
    }




}
