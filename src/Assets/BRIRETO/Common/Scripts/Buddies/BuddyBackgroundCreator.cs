/*
 * Finds the first background entry whose gunID matches, clones its prefab through ObjectPoolHelper
 * and, when a root is given, parents it at the entry's offset with unit scale and identity
 * rotation. It returns null when no entry matches or when the entry's asset does not cast to a
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuddyBackgroundCreator : ScriptableObject {
	[SerializeField] List< BuddyBackgroundInfo > m_backgroundsInfo;

	public GameObject CreateBackgroundForID( GunID gunID, Transform root = null ) {
		foreach( BuddyBackgroundInfo background in m_backgroundsInfo ) {
									if( background.gunID == gunID)  {
										GameObject prefab = background.gunBackground.asset as GameObject;
										
										if(null == prefab) {
											return null;
										}

										GameObject gunBackgroundObject = ObjectPoolHelper.Clone( prefab, false);
										
										if( null != root) {
											gunBackgroundObject.transform.parent = root;
											gunBackgroundObject.transform.localPosition = background.offset;
											gunBackgroundObject.transform.localScale = Vector3.one;
											gunBackgroundObject.transform.localRotation = Quaternion.identity;
										}
										
										return gunBackgroundObject;
									}
								}
		
		return null;
	}
}
