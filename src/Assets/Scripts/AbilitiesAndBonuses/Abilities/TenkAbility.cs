public class TenkAbility : Ability
{
}
