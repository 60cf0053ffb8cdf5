/*
 * Finds the first BuddyGunInfo whose gunID matches and clones its rig prefab through
 * ObjectPoolHelper. When a root is given, the clone is parented there with zero local position,
 * unit scale and identity rotation. It returns null when no entry matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuddyGunCreator : ScriptableObject {
	[ SerializeField ] List< BuddyGunInfo > gunsInfo;

	public GameObject CreateGunForID( GunID gunID, Transform root = null ) {
		foreach( BuddyGunInfo gunInfo in gunsInfo ) {
			if( gunInfo.gunID == gunID ) {
				GameObject prefab = ( gunInfo.gunRig.asset as GameObject );
				
				GameObject gunObject = ObjectPoolHelper.Clone( prefab, false);
				
				if( null != root) {
					gunObject.transform.parent = root;
					gunObject.transform.localPosition = Vector3.zero;
					gunObject.transform.localScale = Vector3.one;
					gunObject.transform.localRotation = Quaternion.identity;
				}
				
				return gunObject;
			}
		}
		
		return null;
	}
}
