using Photon.Pun;
using UnityEngine;
public class betterrailscript : MonoBehaviour {

	PhotonView PV;

	public float targetPercentage;
	public float percentage;
	public float speed; // Controls the speed of movement along the path.
	public float smoothSpeed = 1f; // Controls the speed of smoothing.

	void Start()
	{
		PV = GetComponent<PhotonView>();
	}

	/// <summary>
	/// percentage closes smoothSpeed * deltaTime of the gap each frame. At 1 and 60 fps that is
	/// about 1.7% of the remaining distance.
	/// </summary>
	private void Update()
	{
		if (!PV.IsMine)
		{
			return;
		}
		// speed is a fraction of the path per second, so 0.1 crosses it in 10 s. Holding D and A
		// together cancels out.
		if (Input.GetKey(KeyCode.D))
		{
			// Move forward based on speed and delta time.
			targetPercentage += speed * Time.deltaTime;
		}

		if (Input.GetKey(KeyCode.A))
		{
			// Move backward based on speed and delta time.
			targetPercentage -= speed * Time.deltaTime;
		}

		// Smoothly interpolate the object's percentage along the path.
		percentage = Mathf.Lerp(percentage, targetPercentage, smoothSpeed * Time.deltaTime);
		
		// Ensure that the object doesn't go beyond the path boundaries.
		targetPercentage = Mathf.Clamp01(targetPercentage);
		percentage = Mathf.Clamp01(percentage);

		// Move the object along the specified path.
		iTween.PutOnPath(gameObject, iTweenPath.GetPath("s"), percentage);
	}
}
