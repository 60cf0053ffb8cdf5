using UnityEngine;

public class MarketCartAbility : Ability
{
}
