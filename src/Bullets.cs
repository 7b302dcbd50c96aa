/*
 * Fires bullets locally from keyboard input, without networking. Space shoots the prefab loaded
 * from "17mm" and F the one loaded from "42mm", both from one unit ahead of bulletsource along its
 * forward direction.
 */
using Photon.Pun;
using UnityEngine;
public class Bullets : MonoBehaviour {

	GameObject prefab; GameObject prefab1;
	public float bulletspeed;
	public float attackspeed;

	public Camera bulletsource;

	float attackrate = 0.1f;
	// Start is called before the first frame update
	void Start()
	{
		prefab = Resources.Load("17mm") as GameObject;
		prefab1 = Resources.Load("42mm") as GameObject;
	}

	// Update is called once per frame
	void Update()
	{

		// Both keys share attackrate. With attackspeed 4, shots of either kind come at most every
		// 0.25 seconds, and pressing both keys in one frame fires only the Space shot.
		if (Input.GetKey(KeyCode.Space) && Time.time >= attackrate)
		{
			attackrate = Time.time + 1 / attackspeed;
			Shoot();
		}
		if (Input.GetKey("f") && Time.time >= attackrate)
		{
			attackrate = Time.time + 1 / attackspeed;
			ShootLarge();
		}
	}

	void Shoot()
	{
		GameObject bulletclone = Instantiate(prefab);
		bulletclone.transform.position = this.transform.position + bulletsource.transform.forward;
		Rigidbody rbbullet = bulletclone.GetComponent<Rigidbody>();
		rbbullet.velocity = bulletsource.transform.forward * bulletspeed;
		Destroy(bulletclone, 3f);
	}
	void ShootLarge()
	{
		GameObject bulletclone = Instantiate(prefab1);
		bulletclone.transform.position = this.transform.position + bulletsource.transform.forward;
		Rigidbody rbbullet = bulletclone.GetComponent<Rigidbody>();
		rbbullet.velocity = bulletsource.transform.forward * bulletspeed;
		// Large shots last 4 seconds, against 3 for small ones.
		Destroy(bulletclone, 4f);
	}

}
