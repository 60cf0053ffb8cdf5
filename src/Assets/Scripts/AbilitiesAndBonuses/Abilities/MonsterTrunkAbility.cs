using UnityEngine;

public class MonsterTrunkAbility : Ability
{
}
