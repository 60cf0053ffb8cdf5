using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BuddyRigsTests
{
	static GameObject Rig(string name)
	{
		GameObject rig = new GameObject(name);
		new GameObject("Body").transform.parent = rig.transform;
		return rig;
	}

	[Fact]
	public void OutfitAndGunFactories_CloneTheListedRigUnderTheRoot_UnknownOutfitIsTheBuddyGun_UnknownGunNothing()
	{
		TestScene.New();
		GameObject buddyRig = Rig("BuddyRig"), rifleRig = Rig("RifleRig"), shotgunRig = Rig("ShotgunRig");
		BuddyOutfitCreator outfits = ScriptableObject.CreateInstance<BuddyOutfitCreator>();
		TestScene.Set(outfits, "outfitsInfo", new List<BuddyOutfitInfo>
		{
			new BuddyOutfitInfo { outfitID = OutfitID.BuddyGun, outfinRig = new AssetLink(buddyRig) },
			new BuddyOutfitInfo { outfitID = OutfitID.Rifle, outfinRig = new AssetLink(rifleRig) }
		});
		BuddyGunCreator guns = ScriptableObject.CreateInstance<BuddyGunCreator>();
		TestScene.Set(guns, "gunsInfo", new List<BuddyGunInfo> { new BuddyGunInfo { gunID = GunID.Shotgun, gunRig = new AssetLink(shotgunRig) } });
		Transform root = new GameObject("Root").transform;
		root.position = new Vector3(5f, 0f, 0f);

		GameObject rifle = outfits.CreateBuddyForID(OutfitID.Rifle, root);
		Assert.NotSame(rifleRig, rifle);
		Assert.NotNull(rifle.transform.Find("Body"));
		Assert.Same(root, rifle.transform.parent);
		Assert.Equal(new Vector3(5f, 0f, 0f), rifle.transform.position);
		Assert.StartsWith("BuddyRig", outfits.CreateBuddyForID(OutfitID.M16, root).name);

		GameObject shotgun = guns.CreateGunForID(GunID.Shotgun, root);
		Assert.StartsWith("ShotgunRig", shotgun.name);
		Assert.Same(root, shotgun.transform.parent);
		Assert.Null(guns.CreateGunForID(GunID.Rifle, root));
	}

	[Fact]
	public void GunBackgroundFactory_PutsTheCloneAtItsOffset_NoneForAnUnlistedGun()
	{
		TestScene.New();
		GameObject back = Rig("ShotgunBack");
		BuddyBackgroundCreator backgrounds = ScriptableObject.CreateInstance<BuddyBackgroundCreator>();
		TestScene.Set(backgrounds, "m_backgroundsInfo", new List<BuddyBackgroundInfo>
		{
			new BuddyBackgroundInfo { gunID = GunID.Shotgun, gunBackground = new AssetLink(back), offset = new Vector3(0f, 1f, 2f) }
		});
		Transform root = new GameObject("Root").transform;

		GameObject clone = backgrounds.CreateBackgroundForID(GunID.Shotgun, root);
		Assert.Same(root, clone.transform.parent);
		Assert.Equal(new Vector3(0f, 1f, 2f), clone.transform.localPosition);
		Assert.Null(backgrounds.CreateBackgroundForID(GunID.M16, root));
	}
}
