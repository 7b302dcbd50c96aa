using UnityEngine;

public class MultiplayerSettings : MonoBehaviour
{
	public static MultiplayerSettings multiplayerSetting;

	public bool delayStart;
    public int maxPlayers;

    public int menuScene;
    public int multiScene;

	private void Awake()
	{
		if (MultiplayerSettings.multiplayerSetting == null)
		{
			MultiplayerSettings.multiplayerSetting = this;
		}
		else
		{
			if (MultiplayerSettings.multiplayerSetting != this)
			{
				Object.Destroy(base.gameObject);
			}
		}
		Object.DontDestroyOnLoad(base.gameObject);
	}
}
