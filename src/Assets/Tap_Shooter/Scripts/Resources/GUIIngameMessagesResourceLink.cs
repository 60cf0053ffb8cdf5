/*
 * Serializable link to an in-game message prefab that stores the prefab's message type on
 * assignment. Every read of asset clones the prefab under the InGameMessageController at the local
 * origin. Each clone destroys its own game object when it raises OnDestroyMessage.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIIngameMessagesResourceLink : AssetLink {
    public InGameMessageInfo asset{
        get{
            // Each read returns a new clone, so callers should read once per message. A missing or
            // non-GameObject asset returns null.
            GameObject message = base.asset as GameObject;
            if (message != null) {
                InGameMessageInfo info =  ObjectPoolHelper.Clone (message).GetComponent<InGameMessageInfo>();
                info.transform.parent = SingletonMonoBehaviour<InGameMessageController>.Instance.transform;
                info.transform.localPosition = Vector3.zero;
                info.OnDestroyMessage += delegate() {
                    GameObject.Destroy(info.gameObject);
                };
                return info;
            } else {
                return null;
            }
        }
        set{
            SetAsset (value);
        }

    }
    public InGameMessageType messageType = InGameMessageType.NULL;

     public GUIIngameMessagesResourceLink (UnityEngine.Object asset):base(asset){
    }

     protected override void SetAsset (UnityEngine.Object obj)
    {
        base.SetAsset (obj);
        // messageType resets to NULL when the assigned object is not an InGameMessageInfo.
        messageType = InGameMessageType.NULL;
        InGameMessageInfo info = obj as InGameMessageInfo;
        if (info != null) {
            messageType = info.MessageType;
        }
    }
}
