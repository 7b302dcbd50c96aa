/*
 * Moves a ground avatar with rigidbody forces on the owning client and handles a timed death pose.
 * Movement is relative to the AvatarSetup camera. When youdeadson(true) is called, input stops,
 * the body is tilted, and a five-second coroutine later clears the dead flag.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class Playermovement : MonoBehaviour
{
    PhotonView PV;

	CharacterController CC;
	Rigidbody RB;

	AvatarSetup AS;

	public float movespeed;
	public float rotatespeed;

	public Transform deadlookat;

	bool ded;
	bool reviving;
	// Start is called before the first frame update
	void Start()
	{
		PV = GetComponent<PhotonView>();
		CC = GetComponent<CharacterController>();
		AS = GetComponent<AvatarSetup>();
		RB = GetComponent<Rigidbody>();

		if(PV.IsMine && Playerinfo.PI.role == 0)
		{
			Debug.Log("Yo this dude doesn't need gravity");
			RB.useGravity = false;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (PV.IsMine)
		{
			move();
		}
	}

	void move()
	{
		if (!ded)
		{
			if (Input.GetKey(KeyCode.W))
			{
				// Force is scaled by frame time so that it stays steady across frame rates.
				RB.AddForce(AS.cam.transform.forward * movespeed * Time.deltaTime);
			}
			if (Input.GetKey(KeyCode.A))
			{
				RB.AddForce(-AS.cam.transform.right * movespeed * Time.deltaTime);
			}
			if (Input.GetKey(KeyCode.S))
			{
				RB.AddForce(-AS.cam.transform.forward * movespeed * Time.deltaTime);
			}
			if (Input.GetKey(KeyCode.D))
			{
				RB.AddForce(AS.cam.transform.right * movespeed * Time.deltaTime);
			}
			// With no key held, velocity drops to 70% each frame, for example from 10 to 4.9 in
			// two frames.
			if (!Input.anyKey)
			{
				RB.velocity *= 0.7f;
			}
		}
		else
		{
			transform.rotation = Quaternion.Euler(30, transform.eulerAngles.y, 0);
			// reviving keeps only one death timer running per death.
			if (!reviving)
			{
				reviving = true;
				StartCoroutine(DeathTimer());
			}
		}
	}
	void rotate()
	{
	}
	public void youdeadson(bool isdead)
	{
		ded = isdead;
	}
	public IEnumerator DeathTimer()
	{
		Debug.Log("You're dead, just give it a moment");
		yield return new WaitForSeconds(5);
		ded = false;
		reviving = false;
		Debug.Log(ded);
	}
}
