using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComponentAnimationEffect : MonoBehaviour
{
    public enum EffectType { 
        Active,
        Possion
    }
    [SerializeField]
    private GameObject effect1;
    [SerializeField]
    private GameObject effect2;
	[SerializeField]
	private UITweenPosition tp;
    private int currentId = 0;

	public List<CAEffect> effects;

	public void StartAni()
    {
        StartCoroutine(StartEffect());
    }

    public void StopAni()
    {
        StopAllCoroutines();
    }

    private void OnEnable()
    {
        StartAni();
    }

    private void OnDisable()
    {
        StopAni();
    }

    IEnumerator StartEffect()
    {
        effect1.SetActive(true);
        effect2.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        effect1.SetActive(false);
        effect2.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        effect1.SetActive(true);
        effect2.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        effect1.SetActive(false);
        effect2.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        effect1.SetActive(true);
        effect2.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        effect1.SetActive(false);
        effect2.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        tp.ResetToBeginning();
        tp.Play(true);
        yield return new WaitForSeconds(tp.duration + tp.delay);
        StartCoroutine(StartEffect());
        yield return 0;
    }
}

public class CAEffect
{
    public ComponentAnimationEffect.EffectType eType;
    public int eId;
    public bool isNext;
    public bool callBack;
    public GameObject target;
    public float duration;
    public float delay;
    public GameObject eventTarget;
    public string functionName;
    public Vector3 from;
    public Vector3 to;

    public void CallBack()
    {
        if (callBack && target != null && !string.IsNullOrEmpty(functionName))
        {
            target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
        }
    }
}
