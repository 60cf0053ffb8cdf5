/*
 * Shows the result stars. UpdateStarUI darkens every star, then a coroutine lights them one by one
 * with a sound and an effect, and the method returns how long the lighting takes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OverStarUI : BaseUI 
{
    [SerializeField]
    private float idleDelay = -0.3f;

    private const string STARS_EFFECTS_PATH = "ResultScreen_STARS_0";
    public GameObject[] StarGroup;
    public GameObject StartEffect;
    public Sprite[] LightStar;
    public Sprite[] DarkStar;
    private float delayBetweenShow = 0.35f;
   

    #region 星级UI

    /// <summary>
    /// 初始化的事件就需要灭掉所有的星级
    /// </summary>
    public void IniteStarUI()
    {
        for (int i = 0; i < StarGroup.Length; i++)
        {
            Image currentStar = StarGroup[i].GetComponent<Image>();
            currentStar.sprite = DarkStar[i];
        }

    }

    public float UpdateStarUI(int _starNum)
    {

        IniteStarUI();
		StartCoroutine (StartCountShow(_starNum, 0));
		// Returned delay is 0.35 × (stars − 1), never below 0; for 3 stars that is 0.7 seconds.
		float star_total_delay = Mathf.Max(0, delayBetweenShow * (_starNum - 1));
        return star_total_delay;
    }

  
    private IEnumerator StartCountShow(int __starNum,float afterDelay)
    {
        for (int i = 0; i < __starNum; i++)
        {
            // The sound plays before the wait, so each star's sound comes ahead of its light.
            string starSoundKey = GetStarSoundKeyByGrade(i + 1);
            if (!string.IsNullOrEmpty(starSoundKey))
            {
                SoundsManager.Play(starSoundKey);
            }
                
            // The wait grows with each star, 0, 0.35 and then 0.7 seconds, so the third star
            // lights 1.05 seconds after the first.
            yield return new WaitForSeconds(afterDelay + delayBetweenShow * i);
            Image starIcon = StarGroup[i].GetComponent<Image>();
            starIcon.sprite = LightStar[i];

            GameObject stratEffect = GameObject.Instantiate<GameObject>(StartEffect);
            stratEffect.transform.SetParent(starIcon.gameObject.transform);
            stratEffect.transform.localScale = Vector3.one;
            // Pushed 30 units along z so the effect sits in front of the star image.
            stratEffect.transform.localPosition = Vector3.zero + new Vector3(0, 0, 30);
            stratEffect.transform.localEulerAngles = Vector3.zero;
            GUIResultOneStarEffectControl effectControl = stratEffect.GetComponent<GUIResultOneStarEffectControl>();

			EffectControl[] effect = effectControl.StarEffectControls;
			EffectControl effectIdle = effectControl.IdleEffectControl;
            effectIdle.Play();

			for(int j=0; j<effect.Length; ++j)
			{
				effect[j].Play();
			}

        }
		
    }

    /// <summary>
    /// Only grades 1 to 3 have sounds; any other grade gives an empty key, which the caller skips.
    /// </summary>
    private string GetStarSoundKeyByGrade(int grade)
    {
        string soundKey = string.Empty;
        switch (grade)
        {
            case 1:
                soundKey = "ResultScreenFirstStar";
                break;
            case 2:
                soundKey = "ResultScreenSecondStar";
                break;
            case 3:
                soundKey = "ResultScreenThirdStar";
                break;
        }
        return soundKey;
    }
    
#endregion

    public override void UpdateUI()
    {
      
    }
}
