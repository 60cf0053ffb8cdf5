/*
 * Maps each GunID to a GameObject through a dictionary the Unity inspector can serialize. On a
 * missing key it logs an error and returns null.
 */
using System;
using UnityEngine;

public class GunBulletControl : MonoBehaviour
{
	[SerializeField]
	private OutfitInfoDictionary outfitBehInfoDic;

	/// <summary>
	/// A serializable key/value pair whose PairKey and PairValue give the dictionary access to the
	/// two inspector fields.
	/// </summary>
	[System.Serializable]
	public class OutfirInfoPair : SerializablePairBase<GunID, GameObject>
	{
		public GunID outfitID;
		public GameObject outfitBehaviour;

		public override GunID PairKey
		{
			get { return this.outfitID; }
			set { this.outfitID = value; }
		}

		public override GameObject PairValue
		{
			get { return this.outfitBehaviour; }
			set { this.outfitBehaviour = value; }
		}
	}

	[System.Serializable]
	public class OutfitInfoDictionary : SerializableDictionary<OutfirInfoPair, GunID, GameObject>
	{

	}

	public GameObject GetObjectForType(GunID type)
	{
		GameObject result;
		outfitBehInfoDic.TryGetValue(type, out result);

		if (result == null)
		{
			CustomDebug.LogError("GunBulletControl - > GetObjectForType : No object for key " + type);
		}

		return result;
	}
}
