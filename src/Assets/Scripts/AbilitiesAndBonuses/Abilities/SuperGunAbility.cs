using UnityEngine;

public class SuperGunAbility : Ability
{
}
