/*
 * Keeps one settings object alive across scene loads and reachable through the static field;
 * gamesetup reads menuScene from it.
 */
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
		// The first instance is kept; later ones destroy their own GameObject.
		if (multiplayerSetting == null)
		{
			multiplayerSetting = this;
		}
		else
		{
			if (multiplayerSetting != this)
			{
				Destroy(gameObject);
			}
		}
		DontDestroyOnLoad(gameObject);
	}
}
