public class SuperGunAbility : Ability
{
}
