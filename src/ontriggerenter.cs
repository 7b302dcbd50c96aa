/*
 * On the master client only, logs when a collider whose GameObject has a PhotonView enters this
 * trigger.
 */
using UnityEngine;
using Photon.Pun;

public class ontriggerenter : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (!PhotonNetwork.IsMasterClient)
            return;
        PhotonView PV = other.GetComponent<PhotonView>();
        if (PV != null) 
            Debug.Log("Yeet");
    }
}
