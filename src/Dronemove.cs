using Photon.Pun;
using UnityEngine;

public class Dronemove : MonoBehaviour
{
	PhotonView PV;

	Rigidbody rb;

	float wantedY;
	float currentY;
	float Yvelo;

	public int fly = 100;

	public int flyspeed = 60;

	float rotateBy = 2.5f;
	// Start is called before the first frame update
	void Start()
	{
		PV = GetComponent<PhotonView>();
		rb = GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		if (!PV.IsMine)
		{
			return;
		}
		if (Input.GetKey(KeyCode.I))
		{
			rb.AddForce(Vector3.up * fly);
		}
		else if (Input.GetKey(KeyCode.K))
		{
			rb.AddForce(Vector3.up * -50);
		}

		if (Input.GetAxis("Vertical") != 0)
		{
			rb.AddForce(transform.forward * Input.GetAxis("Vertical") * flyspeed);
		}
		if (Input.GetAxis("Horizontal") != 0)
		{
			rb.AddForce(transform.right * Input.GetAxis("Horizontal") * flyspeed);
		}
		Rotation();
		rb.rotation = Quaternion.Euler(0, currentY, 0);
	}

	void Rotation()
	{
		if (Input.GetKey(KeyCode.J))
		{
			wantedY -= rotateBy;
		}
		if (Input.GetKey(KeyCode.L))
		{
			wantedY += rotateBy;
		}
		// Each physics step adds 2.5 degrees, so holding L for 50 steps asks for 125 degrees.
		// SmoothDamp then eases currentY toward that target over about 0.25 seconds.
		currentY = Mathf.SmoothDamp(currentY, wantedY, ref Yvelo, 0.25f);
	}
}
