using Photon.Pun;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One short test a job of ../shared/jobs.md, through the example's scenes; the engine is static, so they run one at a time.
public class JobTests
{
	static void Run(params string[] lines)
	{
		foreach (var line in lines)
		{
			Game.Do(line);
		}
	}

	static GameObject Spawn(int role)
	{
		Game.Start();
		Run("role " + role, "play", "3");
		return Game.Avatar;
	}

	[Fact]
	public void JoinArena()
	{
		var avatar = Spawn(1);
		Assert.Contains(avatar.transform.position, gamesetup.GS.SPP.Select(p => p.position));
		Assert.Equal(200, avatar.GetComponent<AvatarSetup>().HP);
	}
}
