using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroCarouselTests
{
	static HeroNavigationButton Button(CenterImage centre, OutfitID id, float x)
	{
		GameObject go = new GameObject(id + "Button");
		go.SetActive(false);
		go.transform.SetParent(centre.transform, false);
		go.transform.localPosition = new Vector3(x, 0f, 0f);
		HeroNavigationButton button = go.AddComponent<HeroNavigationButton>();
		button.gunid = id;
		TestScene.Set(button, "tickObj", new GameObject(id + "Tick").AddComponent<Image>());
		centre.childList.Add(button);
		return button;
	}

	[Fact]
	public void Carousel_ScalesAndRaisesHeroesByDistanceFromTheCentre_TicksBoughtOnes_SelectOnlyForAnotherBoughtHero()
	{
		TestScene.New();
		OutfitViewController outfits = new GameObject("OutfitViewController").AddComponent<OutfitViewController>();
		HeroOutfit buddy = new GameObject("BuddyGun").AddComponent<HeroOutfit>();
		buddy.outfitId = OutfitID.BuddyGun;
		buddy.Level = 0;
		HeroOutfit rifle = new GameObject("Rifle").AddComponent<HeroOutfit>();
		rifle.outfitId = OutfitID.Rifle;
		TestScene.Set(outfits, "heroOutfits", new[] { buddy, rifle });
		Profile.Instance.SetCurrentOutfitID(OutfitID.BuddyGun);
		CenterImage centre = new GameObject("Centre").AddComponent<CenterImage>();
		centre.selectObj = new GameObject("Select");
		HeroNavigationButton buddyButton = Button(centre, OutfitID.BuddyGun, 0f);
		HeroNavigationButton rifleButton = Button(centre, OutfitID.Rifle, 40f);

		centre.UpdateChildSize();
		Assert.Equal(1.2f, buddyButton.transform.localScale.x, 3);
		Assert.Equal(20f, buddyButton.transform.localPosition.y, 3);
		Assert.Equal(0.975f, rifleButton.transform.localScale.x, 3);
		Assert.Equal(10f, rifleButton.transform.localPosition.y, 3);

		TestScene.Set(outfits, "currentOutfitID", OutfitID.Rifle);
		outfits.SetCurrentOutfit(OutfitID.Rifle);
		centre.SetTickObj();
		Image rifleTick = TestScene.Get<Image>(rifleButton, "tickObj");
		Image buddyTick = TestScene.Get<Image>(buddyButton, "tickObj");
		Assert.False(rifleTick.gameObject.activeSelf);
		Assert.True(buddyTick.gameObject.activeSelf);
		Assert.Equal(new Color(0.03f, 0.8f, 0f), buddyTick.color);
		Assert.False(centre.selectObj.activeSelf);

		rifle.Level = 0;
		centre.SetTickObj();
		Assert.True(rifleTick.gameObject.activeSelf);
		Assert.Equal(Color.white, rifleTick.color);
		Assert.True(centre.selectObj.activeSelf);

		TestScene.Set(outfits, "currentOutfitID", OutfitID.BuddyGun);
		outfits.SetCurrentOutfit(OutfitID.BuddyGun);
		centre.SetTickObj();
		Assert.False(centre.selectObj.activeSelf);
	}
}
