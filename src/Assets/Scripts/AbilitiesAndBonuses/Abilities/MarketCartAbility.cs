public class MarketCartAbility : Ability
{
}
