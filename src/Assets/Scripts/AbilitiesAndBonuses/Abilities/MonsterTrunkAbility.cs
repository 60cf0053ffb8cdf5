public class MonsterTrunkAbility : Ability
{
}
