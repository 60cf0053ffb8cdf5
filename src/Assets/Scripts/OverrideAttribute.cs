using System;

// A field that a ChunkPrefabLink may override on the component it spawns (see Serialization.SerializedField).
[AttributeUsage(AttributeTargets.Field)]
public class OverrideAttribute : Attribute
{
}
