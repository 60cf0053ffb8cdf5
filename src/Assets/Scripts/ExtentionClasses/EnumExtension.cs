using System;
using System.ComponentModel;
using System.Reflection;

public static class EnumExtension
{
	// the [Description] of the value, or its name
	public static string ToDescription(this Enum value)
	{
		FieldInfo field = value.GetType().GetField(value.ToString());
		DescriptionAttribute attribute = field != null ? (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) : null;
		return attribute != null ? attribute.Description : value.ToString();
	}
}
