using System;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;

namespace Serialization
{
	[Serializable]
	public class SerializedField
	{
		public string fieldName;
		public string value;

		public void ApplyValue(Component instance)
		{
			for (Type type = instance.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (field != null && field.IsDefined(typeof(OverrideAttribute), true))
				{
					field.SetValue(instance, field.FieldType == typeof(string) ? value : JsonConvert.DeserializeObject(value, field.FieldType));
					return;
				}
			}
		}
	}
}
