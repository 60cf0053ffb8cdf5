using UnityEngine;

public class TenkAbility : Ability
{
}
