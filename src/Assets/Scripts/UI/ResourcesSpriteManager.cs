/*
 * Serves sprites from Resources under the "UGUI/Sprite/" folder through a single shared component.
 * Sprites fetched by plain name are loaded one by one and cached in a dictionary. Sprites fetched
 * by type come from one list per SpriteType. A list is filled from a SpriteAtlasManager asset
 * named after the type only when it is empty, so lists already set in the inspector are used as
 * they are. Instance finds or creates the GameObject that hosts the component.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ResourcesSpriteManager : MonoBehaviour
{

	private const string PATH = "UGUI/Sprite/";

	private static ResourcesSpriteManager instance;
	/// <summary>
	/// Lookup order: the cached field, then a scene object named "ResourcesSpriteManager", and only
	/// if none exists a new GameObject carrying a fresh component. The object's name must stay
	/// "ResourcesSpriteManager" for the Find to match on later lookups.
	/// </summary>
	public static ResourcesSpriteManager Instance {
		get {
			if (null == instance) {
				GameObject newObject = GameObject.Find ("ResourcesSpriteManager");
				if (newObject == null) {
					newObject = new GameObject ();
					instance = newObject.AddComponent<ResourcesSpriteManager> ();
					instance.transform.name = "ResourcesSpriteManager";
				} else {
					instance = newObject.GetComponent<ResourcesSpriteManager> ();
				}
			}

			return instance;
		}
	}

	/// <summary>
	/// Cache for GetSpriteByName(string), keyed by the name passed in rather than by the full
	/// resource path.
	/// </summary>
	private Dictionary<string, Sprite> atlas = new Dictionary<string, Sprite> ();
    //货币图集
    [SerializeField]
    List<Sprite> currencyAtlas = new List<Sprite>();
    //任务图集
    [SerializeField]
    List<Sprite> taskAtlas = new List<Sprite>();

    [SerializeField]
    List<Sprite> gameAtlas = new List<Sprite>();
    /// <summary>
    /// Hud图集
    /// </summary>
    [SerializeField]
    List<Sprite> overIconAtlas = new List<Sprite>();
    /// <summary>
    /// 换装图集
    /// </summary>
    [SerializeField]
    List<Sprite> outfitAtlas = new List<Sprite>();
    /// <summary>
    /// AR游戏图集
    /// </summary>
    [SerializeField]
    List<Sprite> arGameAtlas = new List<Sprite>();
    /// <summary>
    /// 用户默认头像图集
    /// </summary>
    [SerializeField]
    public List<Sprite> iconAtlas = new List<Sprite>();
    /// <summary>
    /// 英雄图集
    /// </summary>
    [SerializeField]
    public List<Sprite> heroAtlas = new List<Sprite>();
    /// <summary>
    /// 礼物图集
    /// </summary>
    [SerializeField]
    public List<Sprite> giftAtlas = new List<Sprite>();
    /// <summary>
    /// Avatar默认头像图集
    /// </summary>
    [SerializeField]
    public List<Sprite> avatarAtlas = new List<Sprite>();

	public enum SpriteType
	{
		Currency,
		Task,
        Game,
        OverIcon,
        Outfit,
        UserIcon,
        ArGame,
        Hero,
        Gift,
        Avatar
    }

	/// <summary>
	/// A cache hit returns at once. A miss loads "UGUI/Sprite/" plus the name, so a name of "Coin"
	/// loads "UGUI/Sprite/Coin".
	/// </summary>
	public Sprite GetSpriteByName (string name)
	{
		if (atlas.ContainsKey (name)) {
			return atlas [name];
		}
		Sprite sp = Resources.Load<Sprite> (PATH + name);
		
		// Only sprites that were found are cached. A missing name is loaded again and logged again
		// on every call, and the caller receives null.
		if (sp != null) {
			atlas.Add (name, sp);
			return sp;
		}
		Debug.LogError ("加载[" + PATH + name + "]失败");
		return sp;
	}

	/// <summary>
	/// Each case picks the list for its type and fills it when empty from the asset at PATH plus
	/// the enum member name plus "Atlas". For example, Gift reads "UGUI/Sprite/GiftAtlas". If that
	/// asset is absent the method returns null without caching anything, so the next call tries the
	/// load again.
	/// </summary>
	public Sprite GetSpriteByName(SpriteType type, string name)
	{
		Sprite sp = new Sprite ();
		try {
			switch (type) {
            case SpriteType.Gift:
                if (giftAtlas.Count == 0)
                {
                    SpriteAtlasManager sm = Resources.Load<SpriteAtlasManager>(PATH + type.ToString() + "Atlas");

                    if (sm != null)
                    {
                        giftAtlas = sm.Atlas;
                    }
                    else
                    {
                        return null;
                    }
                }

                // SingleOrDefault returns null when no sprite has this name and throws when more
                // than one does. That exception is caught below.
                sp = giftAtlas.SingleOrDefault(o => o.name == name);
                break;
            case SpriteType.Hero:
                if (heroAtlas.Count == 0)
                {
                    SpriteAtlasManager sm = Resources.Load<SpriteAtlasManager>(PATH + type.ToString() + "Atlas");

                    if (sm != null)
                    {
                        heroAtlas = sm.Atlas;
                    }
                    else
                    {
                        return null;
                    }
                }

                sp = heroAtlas.SingleOrDefault(o => o.name == name);
                break;
			case SpriteType.Currency:
                if (currencyAtlas.Count == 0)
                {
                    SpriteAtlasManager sm = Resources.Load<SpriteAtlasManager>(PATH + type.ToString() + "Atlas");

                    if (sm != null)
                    {
                        currencyAtlas = sm.Atlas;
                    }
                    else
                    {
                        return null;
                    }
                }

                sp = currencyAtlas.SingleOrDefault(o => o.name == name);
				break;
			case SpriteType.Task:
                if (taskAtlas.Count == 0)
                {
                    SpriteAtlasManager sm = Resources.Load<SpriteAtlasManager>(PATH + type.ToString() + "Atlas");

                    if (sm != null)
                    {
                        taskAtlas = sm.Atlas;
                    }
                    else
                    {
                        return null;
                    }
                }

                sp = taskAtlas.SingleOrDefault(o => o.name == name);
				break;

            case SpriteType.Game:
                if (gameAtlas.Count == 0)
                {
                    SpriteAtlasManager sm = Resources.Load<SpriteAtlasManager>(PATH + type.ToString() + "Atlas");

                    if (sm != null)
                    {
                        gameAtlas = sm.Atlas;
                    }
                    else
                    {
                        return null;
                    }
                }

                sp = gameAtlas.SingleOrDefault(o => o.name == name);
                break;

            case SpriteType.OverIcon:
                if (overIconAtlas.Count == 0)
                {
                    SpriteAtlasManager sm = Resources.Load<SpriteAtlasManager>(PATH + type.ToString() + "Atlas");

                    if (sm != null)
                    {
                        overIconAtlas = sm.Atlas;
                    }
                    else
                    {
                        return null;
                    }
                }

                sp = overIconAtlas.SingleOrDefault(o => o.name == name);
                break;

            case SpriteType.Outfit:
                if (outfitAtlas.Count == 0)
                {
                    SpriteAtlasManager sm = Resources.Load<SpriteAtlasManager>(PATH + type.ToString() + "Atlas");

                    if (sm != null)
                    {
                        outfitAtlas = sm.Atlas;
                    }
                    else
                    {
                        return null;
                    }
                }

                sp = outfitAtlas.SingleOrDefault(o => o.name == name);
                break;

            case SpriteType.ArGame:
                if (arGameAtlas.Count == 0)
                {
                    SpriteAtlasManager sm = Resources.Load<SpriteAtlasManager>(PATH + type.ToString() + "Atlas");
                    if (sm != null)
                    {
                        arGameAtlas = sm.Atlas;
                    }
                    else
                    {
                        return null;
                    }
                }

                sp = arGameAtlas.SingleOrDefault(o => o.name == name);
                break;

            // UserIcon reads "UGUI/Sprite/UserIconAtlas" and fills iconAtlas, whose field name
            // differs from the enum member.
            case SpriteType.UserIcon:
                if (iconAtlas.Count == 0)
                {
                    SpriteAtlasManager sm = Resources.Load<SpriteAtlasManager>(PATH + type.ToString() + "Atlas");
                    if (sm != null)
                    {
                        iconAtlas = sm.Atlas;
                    }
                    else
                    {
                        return null;
                    }
                }

                sp = iconAtlas.SingleOrDefault(o => o.name == name);
                break;

            case SpriteType.Avatar:
                if (avatarAtlas.Count == 0)
                {
                    SpriteAtlasManager sm = Resources.Load<SpriteAtlasManager>(PATH + type.ToString() + "Atlas");
                    if (sm != null)
                    {
                        avatarAtlas = sm.Atlas;
                    }
                    else
                    {
                        return null;
                    }
                }

                sp = avatarAtlas.SingleOrDefault(o => o.name == name);
                break;

            default:
				break;
			}

		} catch (System.Exception) {
			// Any exception from the lookup is only logged with the type and name. sp keeps the
			// value it had before the failing assignment, and that value is returned.
			Debug.Log (type+"---------------------1-------------------------"+name);
		}
        return sp;

    }

    /// <summary>
    /// The asset is loaded on every call, and iconAtlas is replaced with its Atlas whether or not
    /// the list was already filled. This is unlike the lazy fill in GetSpriteByName.
    /// </summary>
    public List<Sprite> GetUserIconData()
    {
        SpriteAtlasManager sm = Resources.Load<SpriteAtlasManager>(PATH + SpriteType.UserIcon.ToString() + "Atlas");

        iconAtlas = sm.Atlas;

        return iconAtlas;
    }
}
