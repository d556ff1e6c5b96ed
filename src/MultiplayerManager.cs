/*
 * Connects two players through Google Play Games real-time multiplayer and passes string messages
 * between them and MultiplayerController. makeAMultiplayerMatch starts a quick match.
 * OnRoomConnected then records the participants and this player's id, decides which side acts as
 * server and tells the UI's controller. After that, messages are ASCII-encoded for sending and
 * decoded on receipt. initializeMultiplayerManager must run first, because the receive and
 * disconnect callbacks use the controller it caches.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Text;

public class MultiplayerManager : MonoBehaviour, RealTimeMultiplayerListener
{



    public bool isActingAsServer = false;//boolean value set when the player is server

    private MultiplayerController _mpController; //creating multiplayerController type object


    private List<Participant> participants;//getting participants list

    private string selfId;//getting self participant Id

    // Use this for initialization
    void Start()
    {

    }

    public void initializeMultiplayerManager()
    {
        _mpController = this.GetComponent<MultiplayerController>();
    }


    public void makeAMultiplayerMatch()//to create/invite Opponent
    {

        // A quick game with exactly one opponent (minimum and maximum both 1) and variant 0; this
        // object receives the room callbacks.
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 1, 0, this);//for creating 1v1 game

    }

    public void OnRoomConnected(bool success)//getting Callback when room connected and checking it is server
    {

        setDebugMessage("OnRoomConnected " + success);
        if (success)
        {
            participants = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();

            selfId = PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;

            // The first entry in the connected participants list becomes the server, and every
            // other peer acts as client.
            if (participants[0].ParticipantId == selfId)//if it is server
            {
                isActingAsServer = true;
            }
            else//if its client
            {
                isActingAsServer = false;
            }


            GameManager.getInstance().GetComponent<UIController>()._multiplayerController.onOpponentConnected();
        }


    }

    public void OnLeftRoom()
    {
        setDebugMessage("OnLeftRoom");
    }

    public void OnPeersConnected(string[] peers)
    {
        setDebugMessage("OnPeersConnected = " + peers.Length);
    }

    public void OnParticipantLeft(Participant participant)
    {
        setDebugMessage("OnParticipantLeft");
    }

    public void OnPeersDisconnected(string[] peers)
    {
        setDebugMessage("OnPeersDisconnected");

        _mpController.opponentDisconnected();
    }



    public void OnRoomSetupProgress(float percent)
    {
        setDebugMessage("OnRoomSetupProgress " + percent);
    }



    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)//when data is received this function is called.
    {
        // ASCII decoding maps any byte above 127 to '?', the same as the ASCII encoding used when
        // sending.
        string messageString = System.Text.Encoding.ASCII.GetString(data);

        _mpController.onMultiplayerDataRecieved(messageString);


    }


    public void sendMultiplayerData(string message)//to send message
    {
        // Outside MULTIPLAYER mode, sends are dropped silently; inside it, participants must
        // already have been set by a successful OnRoomConnected.
        if (GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER)
            return;

        byte[] data = System.Text.Encoding.ASCII.GetBytes(message);

        foreach (Participant participant in participants)
        {
            if (participant.ParticipantId != selfId)
            {

                // Passing false sends the message unreliably, so it can be lost or arrive out of
                // order; the sender itself is skipped.
                PlayGamesPlatform.Instance.RealTime.SendMessage(false, participant.ParticipantId, data);
            }
        }
    }

    public void setDebugMessage(string msg)
    {
        GameManager.getInstance().GetComponent<UIController>().gameInfo.text = msg;
    }


    public void quitMultiplayer()
    {
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
    }

}
