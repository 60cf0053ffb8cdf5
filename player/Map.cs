// The main scene's map: the map controller with its world, cameras and hints (Prefabs/Map; the decor it loads when the
// map shows is Prefabs/Map/MapRoot), the node reward objects on UIManager, the navigation bar's store button, energy
// icon (where a regained energy flies) and pay types, and the lobby's doll house.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	static void Map(UIManager manager, Intro intro)
	{
		GameObject map = Piece("Prefabs/Map/GUIMapLevelsControllerNew");
		MapNodeRewardControl mapRewards = map.GetComponent<MapNodeRewardControl>();
		MapNodeRewardControl rewards = manager.gameObject.AddComponent<MapNodeRewardControl>();
		Set(rewards, "rewardTypes", Get<object>(mapRewards, "rewardTypes"));
		Set(rewards, "rewardObjects", Get<object>(mapRewards, "rewardObjects"));

		NavigationBarManager bar = manager.navigationBar;
		Set(bar, "functionScreens", new[] { UIScreens.StoreUI });
		Set(bar, "functionMarks", new[] { Child(bar.gameObject, "StoreMark") });
		Set(bar, "function2Marks", new GameObject[0]);
		GameObject energy = Child(bar.gameObject, "Energy");
		energy.AddComponent<Image>();
		UITweenScale energyTween = energy.AddComponent<UITweenScale>();
		energyTween.enabled = false;
		energyTween.from = Vector3.one * 1.3f;
		energyTween.duration = 0.3f;
		Set(bar, "energyTransform", energy.transform);
		Set(bar, "energyTween", energyTween);
		GameObject payTypes = Child(bar.gameObject, "PayTypeButtonPanel");
		payTypes.AddComponent<RectTransform>();
		GameObject[] payButtons = new GameObject[3];
		for (int i = 0; i < payButtons.Length; i++)
		{
			payButtons[i] = Child(payTypes, ((PayTypeItem.PayType)i).ToString());
			payButtons[i].AddComponent<Image>();
		}
		PayTypeItem payType = payTypes.AddComponent<PayTypeItem>();
		Set(payType, "m_payTypeButton", payButtons);
		Set(payType, "m_selectColor", Color.white);
		Set(payType, "m_normalColor", new Color(0.5f, 0.5f, 0.5f, 1f));

		Set(intro, "dollHouseOpen", true);
		Piece("Prefabs/Intro/DollhouseUI", intro.Root.transform);
	}

}
