/*
 * Runs one avatar's combat on each client. The owning client reads fire input, rate-limits it and
 * sends Shoot or ShootLarge RPCs, so every client spawns its own local bullet. Hits are judged
 * only on the owner, which lowers health in AvatarSetup and broadcasts the new value through Oof.
 * When a health slider is set, each owner frame copies AvatarSetup's HP into the slider and text,
 * and at zero or below it marks the avatar dead once and calls stopmove. A separate countdown
 * started by TimeMebihct shows the time left on runicTimer and blinks the text when it runs out.
 */
using Photon.Pun;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AvatarCom : MonoBehaviour
{
	PhotonView PV;

	AvatarSetup avatarsetup;

	public Transform bulletorg;

	GameObject prefab; GameObject prefab1;
	public float bulletspeed;
	public float attackspeed;


	public Text HPB;
	public Slider healthbar;

	public double currentHealth;

	public bool ded;

	/// <summary>
	/// Next Time.time at which a shot is allowed; both fire inputs share it.
	/// </summary>
	float attackrate = 1f;

	public TextMesh runicTimer;

	int timertostop = 6;

	public bool timing;

	float timerend = 10.0f;

	// Start is called before the first frame update
	void Start()
	{
		PV = GetComponent<PhotonView>();
		avatarsetup = GetComponent<AvatarSetup>();
		prefab = Resources.Load("17mm") as GameObject;
		prefab1 = Resources.Load("42mm") as GameObject;
		currentHealth = avatarsetup.getHealth();
		ded = false;

	}

	// Update is called once per frame
	void Update()
	{
		if (!PV.IsMine)
		{
			return;
		}
		if (!ded && Input.GetKey(KeyCode.Space) && Time.time >= attackrate)
		{
			// With attackspeed 2, a shot at time 10 blocks the next one until 10.5. The cooldown
			// is set even when the role is not 2 and nothing is sent.
			attackrate = Time.time + 1 / attackspeed;
			if (Playerinfo.PI.role == 2)
				PV.RPC("Shoot", RpcTarget.All);
		}
		if (!ded && Input.GetMouseButton(0) && Time.time >= attackrate)
		{
			attackrate = Time.time + 1 / attackspeed;
			if (Playerinfo.PI.role == 3)
				PV.RPC("ShootLarge", RpcTarget.All);
			else
				PV.RPC("Shoot", RpcTarget.All);
		}

		if (Input.GetKey(KeyCode.V))
		{
			avatarsetup.setHealth(avatarsetup.getHealth() - 10);
		}


		if (healthbar != null)
		{
			currentHealth = avatarsetup.HP;
			healthbar.maxValue = avatarsetup.maxHP;
			healthbar.value = (int)currentHealth;

			HPB.text = currentHealth.ToString("F0");

			if (currentHealth <= 0 && !ded)
			{
				currentHealth = 0;
				ded = true;
				avatarsetup.stopmove();
			}


		}

		if (timing)
		{
			// Seconds left; at 4.3 the text becomes a newline followed by 0:4.30.
			float t = timerend - Time.time;
			if(t <= 0)
			{
				timing = false;
				t = 0f;
				runicTimer.text = "\n \n \n" + t;
				// The formatting below still runs after this, so the final text reads 0:0.00.
				StartCoroutine("Blinkdeath");
			}
			string min = ((int)t / 60).ToString();
			string sec = (t % 60).ToString("f2");

			string timertext = "\\n" + min + ":" + sec;
			timertext = timertext.Replace("\\n", "\n");
			runicTimer.text = timertext;
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("bullets"))
		{
			float vel = other.attachedRigidbody.velocity.magnitude;
			// Only the owner applies damage, so each hit is counted once; bullets moving slower
			// than 5 units per second are ignored.
			if (vel >= 5 && PV.IsMine)
			{
				Debug.Log("oooooof");
				avatarsetup.setHealth(avatarsetup.getHealth() - 10);
				// Sends the absolute health rather than the damage, so every copy ends on the same
				// value, for example 200 going to 190.
				PV.RPC("Oof", RpcTarget.All, avatarsetup.getHealth());
			}
		}
	}
	public void TimeMebihct()
	{
		timerend = Time.time + 5;
		timing = true;
		Debug.Log("timeing");
	}
	/// <summary>
	/// Alternates the text's alpha every half second for three seconds and ends hidden.
	/// </summary>
	System.Collections.IEnumerator Blinkdeath()
	{
		runicTimer.color = new Color(255, 255, 255, 0);
		yield return new WaitForSeconds(0.5f);
		runicTimer.color = new Color(255, 255, 255, 1);
		yield return new WaitForSeconds(0.5f);
		runicTimer.color = new Color(255, 255, 255, 0);
		yield return new WaitForSeconds(0.5f);
		runicTimer.color = new Color(255, 255, 255, 1);
		yield return new WaitForSeconds(0.5f);
		runicTimer.color = new Color(255, 255, 255, 0);
		yield return new WaitForSeconds(0.5f);
		runicTimer.color = new Color(255, 255, 255, 1);
		yield return new WaitForSeconds(0.5f);
		runicTimer.color = new Color(255, 255, 255, 0);
		StopCoroutine("Blinkdeath");
	}

	[PunRPC]
	void Shoot()
	{
		if (!ded)
		{

			GameObject bulletclone = Instantiate(prefab);
			// Spawns one unit ahead of bulletorg's facing and 0.35 higher. Every client runs this,
			// so each bullet is a local copy removed after 3 seconds.
			bulletclone.transform.position = this.transform.position + (bulletorg.TransformDirection(Vector3.forward) + new Vector3(0, 0.35f,0));
			Rigidbody rbbullet = bulletclone.GetComponent<Rigidbody>();
			rbbullet.velocity = bulletorg.TransformDirection(Vector3.forward) * bulletspeed;
			Destroy(bulletclone, 3f);
		}
	}
	[PunRPC]
	void ShootLarge()
	{
		if (!ded)
		{

			GameObject bulletclone = Instantiate(prefab1);
			bulletclone.transform.position = this.transform.position + bulletorg.TransformDirection(Vector3.forward);
			Rigidbody rbbullet = bulletclone.GetComponent<Rigidbody>();
			rbbullet.velocity = bulletorg.TransformDirection(Vector3.forward) * bulletspeed;
			Destroy(bulletclone, 2f);
		}
	}
	[PunRPC]
	void Oof(double newHealth)
	{
		Debug.Log("YEET");
		avatarsetup.setHealth(newHealth);

	}
}
