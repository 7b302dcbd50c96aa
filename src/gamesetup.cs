/*
 * Holds the scene's spawn points and team counter through the static GS. It creates this client's
 * PhotonPlayer on start and returns to the menu scene after disconnecting.
 */
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class gamesetup : MonoBehaviour
{
    public static gamesetup GS;

    public int teamnum = 1;

    public Transform[] SPP;
    public Transform[] otherSPP;
    public Transform[] rails;
    void OnEnable()
    {
        if (GS == null)
        {
            GS = this;
        }
    }
    void Start()
    {
        PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PhotonPlayer"), transform.position, Quaternion.identity);
    }
    public void DC()
    {
        StartCoroutine(DisconnectLoad());
    }
    IEnumerator DisconnectLoad()
    {
        PhotonNetwork.Disconnect();
        // Waits one frame at a time until the disconnect completes before loading the menu.
        while (PhotonNetwork.IsConnected)
        {
            yield return null;
        }
        SceneManager.LoadScene(MultiplayerSettings.multiplayerSetting.menuScene);
    }

    public void UTeam()
    {
        // Alternates between 1 and 2; any other value becomes 1.
        if(teamnum == 1)
        {
            teamnum = 2;
        }else teamnum = 1;
    }
}
