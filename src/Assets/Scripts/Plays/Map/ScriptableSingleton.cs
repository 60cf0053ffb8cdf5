using UnityEngine;

// settings asset loaded from Resources by the type's name, or made with its defaults when there is no asset
public class ScriptableSingleton<T> : ScriptableObject where T : ScriptableObject
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Resources.Load<T>(typeof(T).Name);
				if (instance == null)
				{
					instance = CreateInstance<T>();
				}
			}
			return instance;
		}
	}
}
