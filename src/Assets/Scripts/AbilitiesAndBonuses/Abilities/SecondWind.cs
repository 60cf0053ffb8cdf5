public class SecondWind : Ability
{
}
