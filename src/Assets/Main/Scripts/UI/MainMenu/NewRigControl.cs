/*
 * Tracks, only for the guns in rigGunID, whether each one's new-rig marker has been cleared. Each
 * marker is a bool in CustomPlayerPrefs under "NewRig-" plus the gun name. The singleton is found
 * by object name or created on first access.
 */
using UnityEngine;
using System.Linq;

public class NewRigControl : MonoBehaviour
{
    /// <summary>
    /// Only these guns can ever count as new. GetFirstNewRig falls back to element 0, so the array
    /// must stay non-empty.
    /// </summary>
    GunID[] rigGunID = new GunID[] { GunID.Teach };

    static NewRigControl instance;

    public static NewRigControl Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject wrapperRig = GameObject.Find("NewRigControl");
                if (wrapperRig == null)
                {
                    wrapperRig = new GameObject("NewRigControl");
                    instance = wrapperRig.AddComponent<NewRigControl>();
                }
                else
                {
                    // If an object with this name exists without the component, GetComponent
                    // yields null, and the next access searches again.
                    instance = wrapperRig.GetComponent<NewRigControl>();
                }
            }
            return instance;
        }
    }

    public bool haveNewRig
    {
        get
        {
            return false;
        }
    }

    public bool IsNewRig(GunID id)
    {
        if (rigGunID.Contains(id) == false)
        {
            return false;
        }

        // A listed gun stays new until SetNewRig has stored true under its key.
        return CustomPlayerPrefs.GetBool("NewRig-" + id.ToString()) == false;
    }

    public void SetNewRig()
    {
        foreach (GunID id in rigGunID)
        {
            CustomPlayerPrefs.SetBool("NewRig-" + id.ToString(), true, true);
        }
    }

    public GunID GetFirstNewRig()
    {
        foreach (GunID id in rigGunID)
        {
            if (CustomPlayerPrefs.GetBool("NewRig-" + id.ToString()) == false)
            {
                return id;
            }
        }
        return rigGunID[0];
    }


}
