/*
 * Looks up how many hits a gun needs against a given level component type. The gun's table entry
 * supplies a key for TextParserManager, and a gun with no entry gets defaultHits.
 */
using System.Collections.Generic;
using UnityEngine;

public class HTKManager : SingletonMonoBehaviour<HTKManager>
{
    private TextParserManager parserInstance;
	public List<GunDamageTable> table = new List<GunDamageTable>();
	public int defaultHits = 1;

	TextParserManager ParserInstance
		
	{
		get
		{
			if (parserInstance == null)
			{
				parserInstance = SingletonMonoBehaviour<TextParserManager>.Instance;
			}

			return parserInstance;
		}
	}


	public float GetHitsCount(GunID gunID, LevelComponentType lc)
	{
		int result = defaultHits;
		GunDamageTable td = table.Find(f => f.gunID == gunID);
		if (td != null)
		{
            result = ParserInstance.GetHTKHitsCount(td.gunHtkKey, lc, defaultHits);
		}
		return result;
	}

}
