/*
 * Builds an avatar's role-specific model and stats and holds its health. On creation the owner
 * broadcasts its role with a buffered RPC, so every current and later client runs RPC_AddChar and
 * sets up the same model, movement script and HP. Other clients remove the camera, audio listener
 * and health UI from copies they do not own. stopmove halts movement through the movement scripts
 * and starts the camera's death timer.
 */
using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;

public class AvatarSetup : MonoBehaviour
{
	PhotonView PV;

	public GameObject mychar;

	public int Charval;
	public double HP;
	public int maxHP;
	public int AD;
	public Camera cam;
	public AudioListener AL;

	Playermovement MS;
	betterrailscript MS2;
	Dronemove MS3;

	camerafollow CS;

	public Text tex;
	public Slider heal;

	public Rigidbody rb;



	// Awake is called when the avatar is created, before its buffered RPCs run
	void Awake()
	{
		PV = GetComponent<PhotonView>();
		MS = GetComponent<Playermovement>();

		MS2 = GetComponent<betterrailscript>();
		MS3 = GetComponent<Dronemove>();
		CS = GetComponent<camerafollow>();
		rb = GetComponent<Rigidbody>();
		HP = 100;
		maxHP = 100;

		if (PV.IsMine)
		{
			// Buffered so that clients joining later still replay the role setup.
			PV.RPC("RPC_AddChar", RpcTarget.AllBuffered, Playerinfo.PI.role);
		}
		else
		{
			Destroy(cam);
			Destroy(AL);
			Debug.Log("Camera and AL destory");
			Destroy(tex);
			Destroy(heal);

		}
	}
	public double getHealth()
	{
		return HP;
	}
	public void setHealth(double health)
	{
		HP = health;
	}
	public void stopmove()
	{
		MS.youdeadson(true);
		MS2.enabled = false;
		MS3.enabled = false;
		CS.youdedson();
	}
	[PunRPC]
	void RPC_AddChar(int whichr)
	{
		// Out-of-range roles are dropped, which leaves the defaults of 100 HP and no model.
		if (whichr < 0 || whichr >= Playerinfo.PI.allroles.Length)
		{
			Debug.LogWarning("RPC_AddChar received an unknown role: " + whichr);
			return;
		}

		Charval = whichr;

		if (whichr == 0)
		{
			Debug.Log("Rpc_addchar function calls for me to spawn at the rail you tard");
			// Role 0 spawns at the first rail without a parent and switches from free movement to
			// the rail script.
			mychar = Instantiate(Playerinfo.PI.allroles[whichr], gamesetup.GS.rails[0].position, gamesetup.GS.rails[0].rotation);
			MS.enabled = false;
            MS2.enabled = true;
			rb.useGravity = false;
			HP = 600;
			maxHP = 600;
		}
		else if (whichr == 2)
		{
			Debug.Log("It's a drone niba");
			mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position, transform.rotation, transform);
			MS.enabled = false;
			CS.enabled = false;
			rb.useGravity = false;

			MS3.enabled = true;
			rb.drag = 2;
			// Only yaw may turn, so the drone stays level.
			rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		}
		else if (whichr == 3)
		{
			Debug.Log("Hero boi");
			mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position, transform.rotation, transform);
			HP = 300;
			maxHP = 300;

		}
		else
		{
			mychar = Instantiate(Playerinfo.PI.allroles[whichr], transform.position, Quaternion.LookRotation(new Vector3(0, 0, 0)), transform);
			HP = 200;
			maxHP = 200;
		}
	}
}
