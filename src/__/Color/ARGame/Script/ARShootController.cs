/*
 * Handles the shoot button. Each press plays the crosshair and character animations, counts a
 * launch, and casts rays from every aim point. A press that hits nothing counts as an empty shot,
 * and every prop hit is killed.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class ARShootController : MonoBehaviour
{
    [SerializeField]
    private Camera uiCamera;

    [SerializeField]
    private Camera gameCamera;

    [SerializeField]
    private Transform[] rayPoint;

    [SerializeField]
    private Button shootButton;

    void Start () 
    {
       this.shootButton.onClick.AddListener(this.Shooting);           
    }

    void Shooting ()
    {
        CrosshairAnim.Instance.ShootAnim();

        ARGameController.Instance.characterAnimation.Shoot();

        ARGameController.Instance.LaunchesNum++;

        List<PropsBase> propsBases = RayCheck();

        if (propsBases == null || propsBases.Count == 0)
        {
            ARGameController.Instance.EmptyGunNum++;
            ArGameSoundController.Instance.Play2DScound(ArGameSoundController.SoundType.ShootNull);
        }
        else
        {
            foreach (PropsBase propsBase in propsBases)
            {
                // A hit on a Play prop takes the launch back, so that press does not count toward
                // the hit-rate launches.
                if (propsBase.propsTyps == PropsBase.PropsTyps.Play)
                {
                    ARGameController.Instance.LaunchesNum--;
                }

                propsBase.ShootDead();
            }  
        }
    }

    List<PropsBase> RayCheck ()
    {
        List<PropsBase> propsBases = new List<PropsBase>();

        foreach (Transform t in this.rayPoint)
        {
            RaycastHit hit;
            // Each aim point is projected to screen space with the UI camera. A ray is then cast
            // from the game camera through that pixel, up to 10000 units, on the "ARGame" layer
            // only.
            Vector2 posy = (Vector2)this.uiCamera.WorldToScreenPoint(t.position);

            int layerMask = 1 << LayerMask.NameToLayer("ARGame");

            if (Physics.Raycast(this.gameCamera.ScreenPointToRay(posy), out hit, 10000, layerMask))
            {
                PropsBase props = hit.transform.GetComponent<PropsBase>();
                
                // A prop struck by several rays is added once, so it is killed and counted once.
                if(props != null && !propsBases.Contains(props))
                {
                    propsBases.Add(props);
                }
            }
        }

        return propsBases;
    }

}
