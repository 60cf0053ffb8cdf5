using UnityEngine;

public class SecondWind : Ability
{
}
