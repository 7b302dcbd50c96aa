// The example host does Unity's part: it registers the scenes and prefabs with the values a scene would
// hold, loads the menu, then reads input lines from standard input, steps frames and prints the state.
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
	/// <summary>
	/// Four blank role models, registered as resources role0 to role3; Menu hands this array to
	/// Playerinfo.allroles.
	/// </summary>
	static GameObject[] roles;

	/// <summary>
	/// The first PhotonPlayer in the engine's object list supplies the avatar; with none, as in the
	/// menu, this is null.
	/// </summary>
	public static GameObject Avatar => Object.FindObjectOfType<PhotonPlayer>()?.myAvatar;

	public static void Main()
	{
		Start();
		// Runs until standard input ends; each line acts, steps frames, then prints one state
		// line.
		for (string line; (line = Console.ReadLine()) != null;)
		{
			Do(line);
			Console.WriteLine(State());
		}
	}

	public static void Start()
	{
		// Reset destroys every object and clears time, input, coroutines and PlayerPrefs, so Start
		// can begin afresh each time, as the tests rely on.
		Engine.Reset();
		// Blank models: the roles' art is missing.
		roles = Enumerable.Range(0, 4).Select(i => Resources.Add("role" + i, new GameObject("role" + i))).ToArray();
		// Menu reads roles, so the role models and prefabs are registered before Load(0) builds
		// scene 0.
		Prefabs();
		SceneManager.scenes[0] = Menu;
		SceneManager.scenes[1] = Arena;
		// Load builds the scene with its loading flag set, so the new components' Awake and
		// OnEnable run only once the whole scene exists.
		Engine.Load(0);
	}

	// Each line acts and steps one frame; "N KEY..." holds the keys for N frames.
	public static void Do(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "role":
				Object.FindObjectOfType<MenuController>()?.OnSelectRole(int.Parse(words[1]));
				break;
			case "play":
				SceneManager.LoadScene(MultiplayerSettings.multiplayerSetting.multiScene);
				break;
			case "hit":
				Hit(Avatar, float.Parse(words[1]));
				break;
			case "zone":
				// The avatar's collider is sent straight to the zone, since this engine computes
				// no trigger contacts.
				Object.FindObjectOfType<ontriggerenter>().gameObject.SendMessage("OnTriggerEnter", Avatar.GetComponent<Collider>());
				break;
			case "timer":
				Avatar.GetComponent<AvatarCom>().TimeMebihct();
				break;
			case "oof":
				Avatar.GetComponent<Healthbar>().Oof(int.Parse(words[1]));
				break;
			case "icon":
				var follow = Avatar.GetComponent<camerafollow>();
				follow.icon = !follow.icon;
				break;
			case "dc":
				gamesetup.GS.DC();
				break;
			default:
				// Any other first word is a frame count: "20 V" holds V for 20 frames, and "1"
				// just steps once; Hold steps its own frames, hence the return instead of the
				// frame below.
				Hold(int.Parse(words[0]), words.Skip(1));
				return;
		}
		Engine.Frame();
	}

	// A 17mm bullet at this speed enters the target's trigger.
	public static void Hit(GameObject target, float speed)
	{
		// Cloned from the 17mm prefab, so it carries the bullets tag and a Rigidbody whose
		// velocity the target can read.
		var bullet = Object.Instantiate((GameObject)Resources.Load("17mm"));
		bullet.GetComponent<Rigidbody>().velocity = Vector3.forward * speed;
		target.SendMessage("OnTriggerEnter", bullet.GetComponent<Collider>());
		// Destroyed at once without flying, so it never shows in the bullet count.
		Object.Destroy(bullet);
	}

	static void Hold(int frames, IEnumerable<string> keys)
	{
		foreach (var key in keys)
		{
			if (key.StartsWith("MouseX="))
			{
				// The prefix "MouseX=" is seven characters, so "MouseX=5" leaves 5, applied on
				// every held frame.
				Input.mouseX = float.Parse(key[7..]);
			}
			else if (key.StartsWith("MouseY="))
			{
				Input.mouseY = float.Parse(key[7..]);
			}
			else
			{
				Input.held.Add(key);
			}
		}
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
		}
		Input.held.Clear();
		Input.mouseX = Input.mouseY = 0;
	}

	public static string State()
	{
		var state = $"scene {Engine.scene} t {Time.time:F2} connected {PhotonNetwork.IsConnected}";
		// The avatar part appears only while a PhotonPlayer has an avatar, and the robot part only
		// where a controller exists.
		var player = Object.FindObjectOfType<PhotonPlayer>();
		var avatar = player?.myAvatar;
		if (avatar != null)
		{
			var setup = avatar.GetComponent<AvatarSetup>();
			var com = avatar.GetComponent<AvatarCom>();
			var bar = avatar.GetComponent<Healthbar>();
			state += $" | role {setup.Charval} team {player.myTeam} HP {setup.HP}/{setup.maxHP} dead {com.ded} pos {avatar.transform.position} vel {avatar.GetComponent<Rigidbody>().velocity} yaw {avatar.transform.eulerAngles.y:F1}"
				+ $" text {com.HPB.text} slider {com.healthbar.value}/{com.healthbar.maxValue} bar {bar.HPB.text} {bar.healthbar.value}/{bar.healthbar.maxValue} timer '{com.runicTimer.text.Trim()}'";
		}
		state += $" | bullets {GameObject.FindGameObjectsWithTag("bullets").Length}";
		var robot = Object.FindObjectOfType<controller>();
		if (robot != null)
		{
			var wheels = new[] { robot.FL_wheel, robot.FR_wheel, robot.RL_wheel, robot.RR_wheel }.Select(w => w.wheel.motorTorque);
			state += $" | wheels {string.Join(" ", wheels)} robot vel {robot.GetComponent<Rigidbody>().velocity} | gimbal {Object.FindObjectOfType<gimbal>().transform.eulerAngles}";
		}
		return state;
	}

	static void Menu()
	{
		// Runs on every load of scene 0, adding a fresh Playerinfo and settings object beside any
		// that survived the load.
		new GameObject("Playerinfo").AddComponent<Playerinfo>().allroles = roles;
		var settings = new GameObject("MultiplayerSettings").AddComponent<MultiplayerSettings>();
		settings.menuScene = 0;
		settings.multiScene = 1;
		new GameObject("MenuController").AddComponent<MenuController>();
	}

	static void Arena()
	{
		var setup = new GameObject("gamesetup").AddComponent<gamesetup>();
		// The tests expect team 1 avatars on SPP and team 2 on otherSPP.
		setup.SPP = new[] { Point(10, 0, 0), Point(10, 0, 10) };
		setup.otherSPP = new[] { Point(-10, 0, 0), Point(-10, 0, 10) };
		setup.rails = new[] { Point(0, 1, -20) };
		var path = new GameObject("path").AddComponent<iTweenPath>();
		path.pathName = "s";
		// Path "s" runs 20 along x, then 40 along z; PutOnPath gives each of the two segments an
		// equal share of percent regardless of length, so PutOnPath at 0.25 gives (10, 0, -20).
		path.nodes = new[] { new Vector3(0, 0, -20), new Vector3(20, 0, -20), new Vector3(20, 0, 20) };
		var robot = new GameObject("robot");
		var drive = robot.AddComponent<controller>();
		drive.maxMotorTorque = 50;
		drive.FL_wheel = Wheel(robot, 45);
		drive.FR_wheel = Wheel(robot, -45);
		drive.RL_wheel = Wheel(robot, -45);
		drive.RR_wheel = Wheel(robot, 45);
		var view = new GameObject("camera").AddComponent<Camera>();
		var mount = view.gameObject.AddComponent<gimbal>();
		mount.target = robot.transform;
		mount.offset = new Vector3(0, 2, -5);
		var roll = robot.AddComponent<moving>();
		roll.rb = robot.AddComponent<Rigidbody>();
		roll.muti = 500;
		roll.Camdirect = view;
		var gun = robot.AddComponent<Bullets>();
		gun.bulletspeed = 40;
		gun.attackspeed = 2;
		gun.bulletsource = view;
		new GameObject("zone").AddComponent<ontriggerenter>();
	}

	static Transform Point(float x, float y, float z)
	{
		var point = new GameObject("point").transform;
		point.position = new Vector3(x, y, z);
		return point;
	}

	static WheelInfo Wheel(GameObject robot, float steering) => new WheelInfo { wheel = robot.AddComponent<WheelCollider>(), steering = steering };

	/// <summary>
	/// Registers the prefabs looked up by name; the avatar prefab carries the parts of every role,
	/// with the rail and drone movers disabled.
	/// </summary>
	static void Prefabs()
	{
		var player = Resources.Add("PhotonPrefabs/PhotonPlayer", new GameObject("PhotonPlayer"));
		player.AddComponent<PhotonView>();
		player.AddComponent<PhotonPlayer>();
		var avatar = Resources.Add("PhotonPrefabs/PlayerAvatar", new GameObject("PlayerAvatar"));
		avatar.AddComponent<PhotonView>();
		avatar.AddComponent<Rigidbody>();
		avatar.AddComponent<Collider>();
		avatar.AddComponent<Playermovement>().movespeed = 5000;
		var setup = avatar.AddComponent<AvatarSetup>();
		setup.cam = avatar.AddComponent<Camera>();
		setup.AL = avatar.AddComponent<AudioListener>();
		var com = avatar.AddComponent<AvatarCom>();
		com.bulletorg = avatar.transform;
		com.bulletspeed = 30;
		com.attackspeed = 2;
		// AvatarSetup and AvatarCom share one Text and one Slider, while Healthbar gets its own
		// pair, so the two can show different values.
		com.HPB = setup.tex = avatar.AddComponent<Text>();
		com.healthbar = setup.heal = avatar.AddComponent<Slider>();
		com.runicTimer = avatar.AddComponent<TextMesh>();
		var bar = avatar.AddComponent<Healthbar>();
		bar.HPB = avatar.AddComponent<Text>();
		bar.healthbar = avatar.AddComponent<Slider>();
		var rail = avatar.AddComponent<betterrailscript>();
		rail.speed = 0.5f;
		rail.enabled = false;
		avatar.AddComponent<Dronemove>().enabled = false;
		avatar.AddComponent<camerafollow>().target = avatar.transform;
		foreach (var size in new[] { "17mm", "42mm" })
		{
			var bullet = Resources.Add(size, new GameObject(size));
			// Both calibres carry the bullets tag, by which State and the tests count live
			// bullets.
			bullet.tag = "bullets";
			bullet.AddComponent<Rigidbody>();
			bullet.AddComponent<Collider>();
		}
	}
}
