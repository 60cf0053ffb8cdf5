using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Key-value data saved as JSON in CustomPlayerPrefs under ObjectID.
/// </summary>
[Serializable]
public class SaveObject
{
	protected Dictionary<string, object> internalData = new Dictionary<string, object>();

	private bool isAutoSave;

	public SaveObject(bool isAutoSave)
	{
		this.isAutoSave = isAutoSave;
	}

	public string ObjectID { get; set; }

	public object this[string key]
	{
		get { return internalData[key]; }
		set { internalData[key] = value; }
	}

	public bool ContainsKey(string key)
	{
		return internalData.ContainsKey(key);
	}

	public void Add(string key, object value)
	{
		internalData.Add(key, value);
	}

	public void Clear()
	{
		internalData.Clear();
	}

	public T GetProperty<T>(string key)
	{
		object value;
		if (internalData.TryGetValue(key, out value) && value != null)
		{
			return (T)Convert.ChangeType(value, typeof(T));
		}
		return default(T);
	}

	public void SetProperty(object value, string key)
	{
		internalData[key] = value;
		if (isAutoSave)
		{
			Save();
		}
	}

	public void Save()
	{
		Save(ObjectID);
	}

	public virtual void Save(string objectID)
	{
		ObjectID = objectID;
		CustomPlayerPrefs.SetString(ObjectID, Serialize(), true);
	}

	public virtual string Serialize()
	{
		return Json.Serialize(internalData);
	}

	public void Deserialize(string json)
	{
		internalData = Json.Deserialize(json) as Dictionary<string, object> ?? new Dictionary<string, object>();
	}

	public void Load()
	{
		string json = CustomPlayerPrefs.GetString(ObjectID);
		if (!string.IsNullOrEmpty(json))
		{
			Deserialize(json);
		}
	}
}
