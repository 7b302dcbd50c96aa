/*
 * Drives the example host through the console commands a player would give and checks the
 * resulting state with xUnit. Every test begins with Game.Start, directly or through Spawn, which
 * clears the engine's objects, time, input and PlayerPrefs; Spawn then picks a role in the menu,
 * loads the arena and steps frames. Remote clones the avatar prefab with an unowned PhotonView to
 * check what only the owning client runs, and Log captures console output for results that are
 * only printed.
 */
using System.Text.RegularExpressions;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// One short test a job of ../shared/jobs.md, through the example's scenes, then the branches the jobs rest on.
// The engine is static, so the tests of this one class run one at a time.
public class JobTests
{
	static void Run(params string[] lines)
	{
		foreach (var line in lines)
		{
			Game.Do(line);
		}
	}

	/// <summary>
	/// After play, the further frames, three by default, let the arena's behaviours start before
	/// Avatar is read.
	/// </summary>
	static GameObject Spawn(int role, string frames = "3")
	{
		Game.Start();
		Run("role " + role, "play", frames);
		return Game.Avatar;
	}

	// Another player's avatar as this client gets it: created, then its buffered role RPC before any frame.
	static GameObject Remote(int role)
	{
		var prefab = (GameObject)Resources.Load("PhotonPrefabs/PlayerAvatar");
		// IsMine is cleared on the prefab before cloning so the copy's Awake, run inside
		// Instantiate, already sees a remote view; the next Game.Start builds new prefabs.
		prefab.GetComponent<PhotonView>().IsMine = false;
		var remote = Object.Instantiate(prefab);
		remote.GetComponent<PhotonView>().RPC("RPC_AddChar", RpcTarget.All, role);
		return remote;
	}

	static string Log(Action act)
	{
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		act();
		Console.SetOut(console);
		return log.ToString();
	}

	static GameObject[] InFlight() => GameObject.FindGameObjectsWithTag("bullets");

	[Fact]
	public void ChooseRole()
	{
		Game.Start();
		// Set after the menu has woken but before its first frame, so the Start run by Run("1")
		// reads 3.
		PlayerPrefs.SetInt("MyChar", 3);
		Run("1");
		Assert.Equal(3, Playerinfo.PI.role);
		Run("role 2");
		Assert.Equal(2, Playerinfo.PI.role);
		Assert.Equal(2, PlayerPrefs.GetInt("MyChar"));
	}

	[Fact]
	public void ChooseRoleWithoutPlayerinfo()
	{
		Game.Start();
		// With no Playerinfo, choosing role 2 is expected to save nothing, leaving MyChar at 0.
		Object.Destroy(Playerinfo.PI.gameObject);
		Run("role 2");
		Assert.Equal(0, PlayerPrefs.GetInt("MyChar"));
	}

	[Fact]
	public void KeepSettingsAcrossScenes()
	{
		Game.Start();
		var settings = MultiplayerSettings.multiplayerSetting;
		var info = Playerinfo.PI;
		Run("play");
		// Menu builds new copies on this second load; Single expects only the originals, kept from
		// the first menu, to remain.
		SceneManager.LoadScene(0);
		Run("1");
		Assert.Same(settings, Object.FindObjectsOfType<MultiplayerSettings>().Single());
		Assert.Same(info, Object.FindObjectsOfType<Playerinfo>().Single());
	}

	[Fact]
	public void JoinArena()
	{
		var avatar = Spawn(1);
		Assert.Contains(avatar.transform.position, gamesetup.GS.SPP.Select(p => p.position));
		Assert.Equal(200, avatar.GetComponent<AvatarSetup>().HP);
		Assert.Equal(1, Object.FindObjectOfType<PhotonPlayer>().myTeam);
		Run("20");
		Assert.Single(Object.FindObjectsOfType<AvatarSetup>());
	}

	[Fact]
	public void SecondPlayerAndRailRoleSpawns()
	{
		Spawn(1);
		var second = PhotonNetwork.Instantiate("PhotonPrefabs/PhotonPlayer", new Vector3(), Quaternion.identity).GetComponent<PhotonPlayer>();
		// One frame lets the second player's Start run; as the second player it is expected on
		// team 2 at an otherSPP point.
		Run("2");
		Assert.Equal(2, second.myTeam);
		Assert.Contains(second.myAvatar.transform.position, gamesetup.GS.otherSPP.Select(p => p.position));
		Assert.Equal(gamesetup.GS.rails[0].position, Spawn(0, "2").transform.position);
	}

	[Fact]
	public void SetUpAvatarByRole()
	{
		var rail = Spawn(0);
		// Roles as the tests expect them: 0 rides the rail with 600 HP, 2 flies as a drone without
		// gravity, and 3 has 300 HP and the role3 model.
		Assert.Equal(600, rail.GetComponent<AvatarSetup>().HP);
		Assert.False(rail.GetComponent<Playermovement>().enabled);
		Assert.True(rail.GetComponent<betterrailscript>().enabled);
		var drone = Spawn(2).GetComponent<Rigidbody>();
		Assert.False(drone.useGravity);
		Assert.Equal(2, drone.drag);
		Assert.Equal(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ, drone.constraints);
		Assert.False(drone.GetComponent<Playermovement>().enabled || drone.GetComponent<camerafollow>().enabled);
		Assert.True(drone.GetComponent<Dronemove>().enabled);
		var hero = Spawn(3).GetComponent<AvatarSetup>();
		Assert.Equal(300, hero.HP);
		Assert.Equal("role3(Clone)", hero.mychar.name);
	}

	[Fact]
	public void UnknownRoleChangesNothing()
	{
		var setup = Spawn(3).GetComponent<AvatarSetup>();
		// Role 4 lies outside the four registered models; the RPC is expected to log unknown role
		// and leave role and maximum HP as they were.
		Assert.Contains("unknown role", Log(() => setup.GetComponent<PhotonView>().RPC("RPC_AddChar", RpcTarget.All, 4)));
		Assert.Equal(3, setup.Charval);
		Assert.Equal(300, setup.maxHP);
	}

	[Fact]
	public void RemoteAvatarDropsCameraAndUi()
	{
		Game.Start();
		var setup = Remote(3).GetComponent<AvatarSetup>();
		Run("1");
		// The destroyed flag makes Unity-style == null true, so this checks that the remote
		// avatar's camera, listener and UI parts were destroyed.
		Assert.True(setup.cam == null && setup.AL == null && setup.tex == null && setup.heal == null);
		Assert.Equal(300, setup.HP);
	}

	[Fact]
	public void Shoot()
	{
		var avatar = Spawn(1);
		// Holding Mouse0 for 50 frames fires one 17mm bullet at bulletspeed 30 from Prefabs, along
		// the avatar's forward.
		Run("50 Mouse0");
		var bullet = InFlight().Single();
		Assert.Equal("17mm(Clone)", bullet.name);
		Assert.Equal(avatar.transform.forward * 30, bullet.GetComponent<Rigidbody>().velocity);
		Run("30 Mouse0");
		Assert.Equal(2, InFlight().Length);
		Run("120");
		Assert.Single(InFlight());
	}

	[Fact]
	public void HeroAndDroneShots()
	{
		Spawn(3);
		Run("50 Mouse0");
		Assert.Equal("42mm(Clone)", InFlight().Single().name);
		Run("100");
		Assert.Empty(InFlight());
		Spawn(2);
		// The arena's training gun also fires on Space, so it is disabled to count only the
		// drone's shot.
		Object.FindObjectOfType<Bullets>().enabled = false;
		Run("50 Space");
		Assert.Equal("17mm(Clone)", InFlight().Single().name);
	}

	[Fact]
	public void DeadAvatarDoesNotFire()
	{
		Spawn(1);
		// Holding V for 20 frames kills a 200 HP avatar, as DeathAndRespawn checks; the dead
		// avatar must then not fire.
		Run("20 V", "50 Mouse0");
		Assert.Empty(InFlight());
	}

	[Fact]
	public void TakeHits()
	{
		var setup = Spawn(1).GetComponent<AvatarSetup>();
		// The two hits together cost 10 HP, and one frame of V costs another 10.
		Run("hit 5", "hit 4.9");
		Assert.Equal(190, setup.HP);
		Run("1 V");
		Assert.Equal(180, setup.HP);
		// Only the owner's client takes the hit and sends the new HP.
		var remote = Remote(1);
		Run("1");
		Game.Hit(remote, 5);
		Assert.Equal(200, remote.GetComponent<AvatarSetup>().HP);
	}

	[Fact]
	public void DeathAndRespawn()
	{
		var avatar = Spawn(1);
		var com = avatar.GetComponent<AvatarCom>();
		var log = Log(() => Run("20 V", "1 MouseX=5"));
		Assert.True(com.ded);
		Assert.Equal("0", com.HPB.text);
		Assert.Equal(0, com.healthbar.value);
		Assert.Equal(200, com.healthbar.maxValue);
		Assert.Equal(new Vector3(30, 0, 0), avatar.transform.eulerAngles);
		log += Log(() => Run("260"));
		Assert.False(com.ded);
		Assert.Equal(200, avatar.GetComponent<AvatarSetup>().HP);
		Assert.Single(Regex.Matches(log, "You're dead"));
		Run("hit 5", "5 W");
		Assert.True(avatar.GetComponent<Rigidbody>().velocity.z > 0);
		Assert.Equal(190, avatar.GetComponent<AvatarSetup>().HP);
	}

	[Fact]
	public void RunicTimer()
	{
		var timer = Spawn(1).GetComponent<AvatarCom>().runicTimer;
		Run("timer");
		// The timer text starts with a newline; 251 frames later it reads zero and is hidden by
		// alpha 0, and 30 frames after that it shows again.
		Assert.Equal("\n0:4.98", timer.text);
		Run("251");
		Assert.Equal("\n0:0.00", timer.text);
		Assert.Equal(0, timer.color.a);
		Run("30");
		Assert.Equal(1, timer.color.a);
	}

	[Fact]
	public void Walk()
	{
		var body = Spawn(1).GetComponent<Rigidbody>();
		Run("10 W", "10 D");
		// Ten frames of W, then ten of D, build 20 on each axis; one idle frame leaves 14 of the
		// sideways speed.
		Assert.Equal(20, body.velocity.z, 3);
		Assert.Equal(20, body.velocity.x, 3);
		Run("1");
		Assert.Equal(14, body.velocity.x, 3);
		Assert.False(Spawn(0).GetComponent<Rigidbody>().useGravity);
	}

	[Fact]
	public void RideRail()
	{
		var avatar = Spawn(0);
		var rail = avatar.GetComponent<betterrailscript>();
		var remote = Remote(0).GetComponent<betterrailscript>();
		Run("50 D");
		// Holding D moves targetPercentage to 0.5 while percentage trails behind; on the first
		// path segment x is 40 times percentage, so 0.25 would give x 10.
		Assert.Equal(0.5f, rail.targetPercentage, 3);
		Assert.InRange(rail.percentage, 0.01f, 0.49f);
		Assert.Equal(40 * rail.percentage, avatar.transform.position.x, 3);
		Run("100 A");
		Assert.Equal(0, rail.targetPercentage);
		Assert.InRange(rail.percentage, 0, 0.49f);
		Assert.Equal(0, remote.percentage);
	}

	[Fact]
	public void FlyDrone()
	{
		var body = Spawn(2).GetComponent<Rigidbody>();
		var remote = Remote(2).GetComponent<Rigidbody>();
		Run("10 K");
		Assert.True(body.velocity.y < 0);
		Run("20 I");
		Assert.True(body.velocity.y > 0);
		Run("10 W", "10 L");
		Assert.True(body.velocity.z > 0);
		Assert.InRange(body.transform.eulerAngles.y, 1, 24);
		Assert.Equal(new Vector3(), remote.velocity);
	}

	[Fact]
	public void FollowCamera()
	{
		var avatar = Spawn(1);
		var remote = Remote(1);
		Run("5 MouseX=3 MouseY=1");
		Assert.Equal(new Vector3(-10, 30, 0), avatar.transform.eulerAngles);
		Assert.Equal(new Vector3(), remote.transform.eulerAngles);
		Run("icon");
		Assert.Equal(12, avatar.transform.position.y);
		Assert.Equal(new Vector3(90, 0, 0), avatar.transform.eulerAngles);
	}

	[Fact]
	public void Gimbal()
	{
		Game.Start();
		Run("play", "5 MouseX=2 MouseY=1");
		var mount = Object.FindObjectOfType<gimbal>();
		Assert.Equal(new Vector3(-10, 20, 0), mount.transform.eulerAngles);
		Assert.Equal(new Vector3(0, 2, -5), mount.transform.position);
	}

	[Fact]
	public void DriveRobot()
	{
		Game.Start();
		Run("play", "1 W D");
		var drive = Object.FindObjectOfType<controller>();
		float[] Torques() => new[] { drive.FL_wheel, drive.FR_wheel, drive.RL_wheel, drive.RR_wheel }.Select(w => w.wheel.motorTorque).ToArray();
		Assert.Equal(-45, drive.FR_wheel.wheel.steerAngle);
		// W with D drives the diagonal pair FL and RR at twice maxMotorTorque 50, and Q spins the
		// two sides in opposite directions at 50.
		Assert.Equal(new[] { 100f, 0, 0, 100 }, Torques());
		Run("1 Q");
		Assert.Equal(new[] { -50f, 50, -50, 50 }, Torques());
		Run("3 J MouseX=2");
		Assert.Equal(12, drive.transform.eulerAngles.y);
	}

	[Fact]
	public void Roll()
	{
		Game.Start();
		Run("play", "10 W", "3 Space");
		var body = Object.FindObjectOfType<moving>().rb;
		Assert.Equal(2, body.velocity.z, 3);
		Assert.Equal(2, body.velocity.y, 3);
	}

	[Fact]
	public void TrainingGun()
	{
		Game.Start();
		Run("play", "10 Space");
		var bullet = InFlight().Single();
		Assert.Equal("17mm(Clone)", bullet.name);
		// The training gun fires 17mm along +z at bulletspeed 40 set in Arena; holding F switches
		// it to 42mm.
		Assert.Equal(new Vector3(0, 0, 40), bullet.GetComponent<Rigidbody>().velocity);
		Run("30 F", "120");
		Assert.Equal("42mm(Clone)", InFlight().Single().name);
	}

	[Fact]
	public void OldHealthbar()
	{
		var bar = Spawn(1).GetComponent<Healthbar>();
		Run("3 Space", "oof 30");
		// Healthbar's own slider shows 60 of 100 after oof 30 while its text still reads 200; oof
		// 61 is expected to disconnect.
		Assert.Equal(60, bar.healthbar.value);
		Assert.Equal(100, bar.healthbar.maxValue);
		Assert.Equal("200", bar.HPB.text);
		Run("oof 61");
		Assert.False(PhotonNetwork.IsConnected);
	}

	[Fact]
	public void TriggerZone()
	{
		Spawn(1);
		Assert.Contains("Yeet", Log(() => Run("zone")));
		PhotonNetwork.IsMasterClient = false;
		Assert.DoesNotContain("Yeet", Log(() => Run("zone")));
	}

	[Fact]
	public void LeaveGame()
	{
		Spawn(1);
		Run("dc");
		Assert.False(PhotonNetwork.IsConnected);
		Assert.Equal(0, Engine.scene);
		Assert.NotNull(Object.FindObjectOfType<MenuController>());
	}
}
