public class HeroOutfit
{
}
