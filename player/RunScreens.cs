// The run screens' part of MainNew: the run's abilities under AbilityManager (a prefab: a child per ability, named as
// its AbilityType) and UIManager's dark overlay behind the result screen.
using System;
using UnityEngine;

public static partial class Program
{
	static void RunScreens()
	{
		GameObject abilities = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Abilities/AbilityManager"));
		abilities.name = "AbilityManager";
		foreach (Ability ability in abilities.GetComponentsInChildren<Ability>(true))
			Set(ability, "type", Enum.Parse(typeof(AbilityType), ability.name));
		UIManager ui = UnityEngine.Object.FindObjectOfType<UIManager>();
		ui.excessiveBlack = Child(ui.gameObject, "ExcessiveBlack").AddComponent<ExcessiveBlack>();
	}
}
