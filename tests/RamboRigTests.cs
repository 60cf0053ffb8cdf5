using UnityEngine;
using Xunit;

public class RamboRigTests
{
	[Fact]
	public void RamboAnimationEvents_SwitchTheShownRigsMinigunShells_SmokePlaysOnTheRig()
	{
		TestScene.New();
		HeroModelManager models = new GameObject("HeroModelManager").AddComponent<HeroModelManager>();
		models.ModelShowOnUI = true;
		RamboRig rig = new GameObject("RamboRig").AddComponent<RamboRig>();
		rig.minigunShells = new GameObject("Shells").AddComponent<ParticleSystem>();
		rig.minigunSmoke = new GameObject("Smoke").AddComponent<ParticleSystem>();
		rig.minigunShells.enableEmission = false;
		models.CurrentRig = rig;
		GameObject guns = new GameObject("GunViewController");
		guns.SetActive(false);
		GunViewController controller = guns.AddComponent<GunViewController>();
		GameObject gunObject = new GameObject("Rambo");
		gunObject.SetActive(false);
		RamboGun gun = gunObject.AddComponent<RamboGun>();
		TestScene.Set(gun, "gunId", GunID.Rambo);
		TestScene.Set(controller, "shootingGuns", new ShootingGun[] { gun });
		TestScene.Set(controller, "instance", controller);

		rig.gameObject.SendMessage("ShowMinigunShells");
		Assert.True(rig.minigunShells.enableEmission);
		Assert.True(rig.minigunShells.isPlaying);
		rig.gameObject.SendMessage("HideMinigunShells");
		Assert.False(rig.minigunShells.enableEmission);

		gun.ShowMinigunSmoke();
		Assert.True(rig.minigunSmoke.isPlaying);
	}
}
