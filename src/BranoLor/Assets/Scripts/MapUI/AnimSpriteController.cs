/*
 * When SpriteAnim is called while one of seven listed UI screens is current, it creates the effect
 * prefab under the parent BuddyRig, resets its local transform, plays its Animation and destroys
 * the copy five seconds later. On any other screen it does nothing except log.
 */
using UnityEngine;
using System.Collections;

public class AnimSpriteController : MonoBehaviour {
    public GameObject efffectObj;
    public bool isMapSprite = false;

    void Start()
    {
    }

    public void SpriteAnim()
    {
        Debug.LogError("spriteaaaaaaaaaaaa!~~~~~~~~~~~~~~~~~~~~~~~");
		if (UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI || UIManager.Instance.CurrentScreen.ID == UIScreens.GameStarUI || 
            UIManager.Instance.CurrentScreen.ID == UIScreens.UpgradeRolePopup || UIManager.Instance.CurrentScreen.ID == UIScreens.GunsUI || 
            UIManager.Instance.CurrentScreen.ID == UIScreens.MapUI || UIManager.Instance.CurrentScreen.ID == UIScreens.BuyHeroPopup || UIManager.Instance.CurrentScreen.ID == UIScreens.BuyGunPopup)
        {
            BuddyRig rig = GetComponentInParent<BuddyRig>();
            // Assigning transform.parent keeps the world position, which is why local scale,
            // position and rotation are reset right after.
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

    /// <summary>
    /// The effect lives a fixed five seconds, whatever the length of its clip.
    /// </summary>
    IEnumerator DestoryEffect(GameObject obj)
    {
        yield return new WaitForSeconds(5f);
        Destroy(obj);
    }
}
