// Marks a level component that is built as a nested prefab inside chunk prefabs.
public interface INestedPrefab
{
}
