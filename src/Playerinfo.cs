/*
 * Keeps a single Playerinfo across scene loads, destroying later duplicates, and loads the saved
 * MyChar role on Start.
 */
using UnityEngine;

public class Playerinfo : MonoBehaviour
{
	public static Playerinfo PI;

	public int role;
	public GameObject[] allroles;

	private void Awake()
	{
		if (PI == null)
		{
			PI = this;
		}
		else
		{
			if (PI != this)
			{
				Destroy(gameObject);
			}
		}
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		role = PlayerPrefs.GetInt("MyChar");
	}
}
