public class SaveMeSpawnerInterval
{
}
