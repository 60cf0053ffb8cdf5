/*
 * Works like the sprite-gun rig controller: GunEffectShow stops the Animation on the first view of
 * the first gun. GunEffectHide is public here and spawns, plays and destroys after five seconds
 * its effect only when HeroesUI or GameStarUI is the current screen.
 */
using System.Collections;
using UnityEngine;

public class MapSpriteGunRigEffectsController : MonoBehaviour
{
    [SerializeField]
    private CharacterBehaviour controller;
    [SerializeField]
    private GameObject efffectObj;
    
    private void GunEffectShow()
    {
        BuddyRig rig = controller.Rig as BuddyRig;
        // Indexes the first gun and its first view, so both must exist.
        GameObject objGo = rig.Guns[0].view[0].gameObject;
        Animation ani = objGo.GetComponentInChildren<Animation>();
        ani.Stop();
    }

    public void GunEffectHide()
    {
        // Screens other than these two get no effect.
        if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI || UIManager.Instance.CurrentScreen.ID == UIScreens.GameStarUI)
        {
            BuddyRig rig = controller.Rig as BuddyRig;
            GameObject objGo = Instantiate(efffectObj) as GameObject;
            objGo.transform.parent = rig.transform;
            objGo.transform.localScale = Vector3.one;
            objGo.transform.localPosition = Vector3.zero;
            objGo.transform.localEulerAngles = Vector3.zero;
            Animation ani = objGo.GetComponentInChildren<Animation>();
            ani.Play();
            StartCoroutine(DestoryEffect(objGo));
        }
    }

    IEnumerator DestoryEffect(GameObject obj)
    {
        yield return new WaitForSeconds(5f);
        Destroy(obj);
    }
}
