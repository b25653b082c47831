using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an online round: the lobby's FindMatch joins a room with one opponent and starts the round;
/// it ends when the round time is up or the opponent's ship crashes, and the scores decide.
/// </summary>
public class MultiplayerBase : MonoBehaviour
{
    public static MultiplayerBase instance;

    public static bool GamePlaying;

    public Coroutine currentCoroutine;

    public float roundTime = 60f;

    void Awake()
    {
        instance = this;
    }

    public void FindMatch()
    {
        currentCoroutine = StartCoroutine(Match());
    }

    IEnumerator Match()
    {
        PhotonNetwork.ConnectUsingSettings("1.0");
        while (!PhotonNetwork.connected)
        {
            yield return null;
        }

        PhotonNetwork.JoinRandomRoom();
        while (PhotonNetwork.room == null || PhotonNetwork.otherPlayers.Length == 0)
        {
            yield return null;
        }

        // The result reads both players' "Dead" property, so it is set before the round starts.
        ExitGames.Client.Photon.Hashtable myCustomProp = new ExitGames.Client.Photon.Hashtable();
        myCustomProp.Add("Dead", "false");
        PhotonNetwork.player.SetCustomProperties(myCustomProp, null, false);
        PhotonNetwork.player.SetScore(0);

        GamePlaying = true;
        GameManager.instance.MultiplayerStart();

        yield return new WaitForSeconds(roundTime);

        // Nobody crashed: the scores decide.
        if (GamePlaying)
        {
            EndRound();
        }
    }

    void Update()
    {
        if (GamePlaying && PhotonNetwork.otherPlayers.Length > 0 && (string)PhotonNetwork.otherPlayers[0].CustomProperties["Dead"] == "true")
        {
            EndRound();
        }
    }

    void EndRound()
    {
        GamePlaying = false;
        ShipController.instance.onGameOver();
    }

    public void GoingHome()
    {
        StopAllCoroutines();
        GamePlaying = false;

        if (PhotonNetwork.room != null)
        {
            PhotonNetwork.LeaveRoom();
        }
    }
}
