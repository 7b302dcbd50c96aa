/*
 * Drives the owner's camera from accumulated mouse input. It either follows the target at an
 * offset or, with icon set, looks straight down from height 12. youdedson freezes the follow view
 * for five seconds, then restores 200 HP on AvatarSetup and clears AvatarCom's dead flag on the
 * same object.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class camerafollow : MonoBehaviour
{
    PhotonView PV;

    public Transform target;
    public Vector3 offset;
    float yaw = 0.0f;
    float pitch = 0.0f;
    public bool icon = false;
    bool ded = false;
	public float smoothsp = 0.8f;

	public float speedH = 2.0f;
	public float speedv = 2.0f;
    void Start()
    {
        PV = GetComponent<PhotonView>();
    }
    /// <summary>
    /// Runs in LateUpdate so that it sees the target's position after this frame's movement.
    /// </summary>
    private void LateUpdate()
    {
        if (!PV.IsMine)
        {
            return;
        }
		// Mouse motion keeps accumulating even while the avatar is dead or the overhead view is
		// active.
		yaw += speedH * Input.GetAxis("Mouse X");
		pitch -= speedv * Input.GetAxis("Mouse Y");
		if (icon)
        {

			transform.position =  new Vector3( target.position.x, 12, target.position.z);
			transform.eulerAngles = new Vector3(90, 0, 0);

		}
		else
        {
            if (!ded)
            {
		        transform.position  = target.position;
		        transform.position  += offset;
                transform.eulerAngles = new Vector3(pitch, yaw, 0.0f);

            }
        }
    }
    public void youdedson()
    {
        ded = true;
        StartCoroutine(DeathTimer());
    }
    IEnumerator DeathTimer()
    {
        yield return new WaitForSeconds(5);
        ded = false;
        GetComponent<AvatarSetup>().HP = 200;
        GetComponent<AvatarCom>().ded = false;
    }
    
}
