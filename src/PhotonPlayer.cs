/*
 * Gives each network player a team and then spawns its avatar. The owner asks the master client
 * for a team. The master assigns the current gamesetup.teamnum, flips it for the next player, and
 * sends the result to the other clients with a buffered RPC. Once a team is known and no avatar
 * exists, the owner network-instantiates PlayerAvatar at the first rail for role 0, or otherwise
 * at a random spawn point chosen by team.
 */
using Photon.Pun;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;

public class PhotonPlayer : MonoBehaviour
{

    public PhotonView PV;

    public GameObject myAvatar;

    public int myTeam;
    // Start is called before the first frame update
    void Start()
    {
        PV = GetComponent<PhotonView>();
        
        if (PV.IsMine)
        {
            PV.RPC("RPC_Team", RpcTarget.MasterClient);
        }
    }

    // Update is called once per frame
    void Update()
    {
		// Copies this client does not own never create an avatar, so this check repeats every
		// frame without effect on them.
		if (myAvatar == null && myTeam != 0)
		{
			if (myTeam == 1)
			{
				// Range with ints excludes the upper bound, so with three spawn points the pick is
				// 0, 1 or 2.
				int spawnPicker = UnityEngine.Random.Range(0, gamesetup.GS.SPP.Length);
                if (PV.IsMine)
                {
                    if (Playerinfo.PI.role == 0)
                    {
						myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.rails[0].position, gamesetup.GS.rails[0].rotation);

					}
                    else
                    {
                        myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.SPP[spawnPicker].position, gamesetup.GS.SPP[spawnPicker].rotation);
                    }
                }
			}
			else
			{
				int spawnPicker = UnityEngine.Random.Range(0, gamesetup.GS.otherSPP.Length);
                if (PV.IsMine)
                {
					if (Playerinfo.PI.role == 0)
					{
						myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.rails[0].position, gamesetup.GS.rails[0].rotation);

					}
					else
					{
						myAvatar = PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PlayerAvatar"), gamesetup.GS.otherSPP[spawnPicker].position, gamesetup.GS.otherSPP[spawnPicker].rotation);
					}
                }
			}
		}
	}

    [PunRPC]
    void RPC_Team()
    {
        myTeam = gamesetup.GS.teamnum;
        gamesetup.GS.UTeam();
        // The master's own copy already holds the team, and buffering lets later joiners learn it.
        PV.RPC("RPC_Sendteam", RpcTarget.OthersBuffered, myTeam);
    }
    [PunRPC]
    void RPC_Sendteam(int steam)
    {
        myTeam = steam;
    }
}
