using System;

// The kind of asset an AssetLink field may point at.
[AttributeUsage(AttributeTargets.Field)]
public class ResourceLinkAttribute : Attribute
{
    public readonly Type type;

    public ResourceLinkAttribute() : this(typeof(UnityEngine.Object))
    {
    }

    public ResourceLinkAttribute(Type type)
    {
        this.type = type;
    }
}
