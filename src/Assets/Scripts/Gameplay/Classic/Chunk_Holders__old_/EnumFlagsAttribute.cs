using UnityEngine;

// shows an enum field as a flags mask in the inspector
public class EnumFlagsAttribute : PropertyAttribute
{
}
