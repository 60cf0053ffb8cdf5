// Stand-in for the inspector [Button] attribute (BitStrap-style) that the scripts put on a string field naming a
// method to run from the Unity editor. There is no editor here, so it only marks the field. It stands in the global
// namespace because most of its users don't import BitStrap; the BitStrap namespace itself is in VendorNamespaces.
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
public class ButtonAttribute : Attribute
{
}
