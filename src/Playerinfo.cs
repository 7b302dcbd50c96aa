using UnityEngine;

public class Playerinfo : MonoBehaviour
{
	public static Playerinfo PI;

	public int role;
	public GameObject[] allroles;

	private void Awake()
	{
		if (Playerinfo.PI == null)
		{
			Playerinfo.PI = this;
		}
		else
		{
			if (Playerinfo.PI != this)
			{
				Object.Destroy(base.gameObject);
			}
		}
		Object.DontDestroyOnLoad(base.gameObject);
	}

	void Start()
	{
		role = PlayerPrefs.GetInt("MyChar");
	}
}
