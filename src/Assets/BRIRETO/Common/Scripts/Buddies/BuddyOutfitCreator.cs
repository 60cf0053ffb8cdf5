/*
 * Builds a buddy from the first BuddyOutfitInfo whose outfitID matches by cloning its rig prefab
 * through ObjectPoolHelper. When a root is given, the clone is reset under it to zero position,
 * unit scale and identity rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuddyOutfitCreator : ScriptableObject {
	[ SerializeField ] List< BuddyOutfitInfo > outfitsInfo;

	public GameObject CreateBuddyForID( OutfitID outfitID, Transform root = null ) {
		foreach( BuddyOutfitInfo outfitInfo in outfitsInfo ) {
			if( outfitInfo.outfitID == outfitID ) {
				GameObject prefab = ( outfitInfo.outfinRig.asset as GameObject );
				
				GameObject buddyObject = ObjectPoolHelper.Clone( prefab, false);
				
				if( null != root) {
					buddyObject.transform.parent = root;
					buddyObject.transform.localPosition = Vector3.zero;
					buddyObject.transform.localScale = Vector3.one;
					buddyObject.transform.localRotation = Quaternion.identity;
				}
				
				return buddyObject;
			}
		}
		
		// return gun buddy if not found outfit
		return CreateBuddyForID( OutfitID.BuddyGun, root );
	}
}
