using System;
using System.Collections.Generic;
using MiniJSON;

public class GunStateData
{
    private const string ID_KEY = "id";
    private const string LEVEL_KEY = "level";
    private const string SEE_KEY = "see";

    public GunStateData(string objectID)
    {
        ObjectID = objectID;
    }

    public string ObjectID { get; private set; }

    public int Level { get; set; }

    public bool IsSee { get; set; }

    public string Serialize()
    {
        return Json.Serialize(new Dictionary<string, object> { { ID_KEY, ObjectID }, { LEVEL_KEY, Level }, { SEE_KEY, IsSee } });
    }

    public void Deserialize(string data)
    {
        Dictionary<string, object> values = (Dictionary<string, object>)Json.Deserialize(data);
        ObjectID = (string)values[ID_KEY];
        Level = Convert.ToInt32(values[LEVEL_KEY]);
        IsSee = (bool)values[SEE_KEY];
    }
}
