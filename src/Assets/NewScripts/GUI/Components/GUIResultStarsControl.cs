/*
 * Plays the result screen's star-fill animation. Awake puts one instance of the star effect prefab
 * under each star, and OnEnable resets every star's fill tweens. FillStarsWithAnimation schedules
 * one coroutine per earned grade, each replaying effects on all stars up to that grade and passing
 * the grade to resultControl, plus one coroutine that starts the idle effects.
 */
using UnityEngine;
using System.Collections;

public class GUIResultStarsControl : GUIControl {
  
  private const string STARS_EFFECTS_PATH = "ResultScreen_STARS_0";
  
  [SerializeField]
  private GUIResultOneStarControl[] starControls;
  [SerializeField]
  private GUIResultScreenControl resultControl;

  [SerializeField]
  private float delayBetweenShow = 0.3f;
  /// <summary>
  /// A negative value lets the idle effect begin before the last star finishes; the resulting wait
  /// is clamped to zero.
  /// </summary>
  [SerializeField]
  private float idleDelay = -0.3f;

  private void Awake() {
    LoadStarsEffectPrefab();
  }

  private void OnEnable() {
    Reset();
  }

  /// <summary>
  /// With starsCount 3, afterDelay 1 and a 0.3 gap, grades 1 to 3 fire at 1.0, 1.3 and 1.6 s and
  /// idle at 1.3 s; the returned 0.6 excludes afterDelay. With 0 stars, nothing is shown and 0 is
  /// returned.
  /// </summary>
  public float FillStarsWithAnimation(int starsCount, float afterDelay) {
    for (int i = 0; i < starsCount; ++i) {
      StartCoroutine(ShowStarEffect(afterDelay + delayBetweenShow * i, i + 1));
    }
    var resultTimeDuration = Mathf.Max(0, delayBetweenShow * (starsCount - 1));  
    StartCoroutine(StarIdleEffect(afterDelay + idleDelay + resultTimeDuration, starsCount));
    
    return resultTimeDuration;
  }
  
  public void Reset() {
    for (int i = 0; i < starControls.Length; i++) {
      var starControl = starControls[i];
      starControl.ResetTweens();
    }
  }

  void LoadStarsEffectPrefab() {
    for (int i = 0; i < starControls.Length; i++) {
      var starControl = starControls[i];
      
      GameObject effectNormal = Resources.Load(STARS_EFFECTS_PATH, typeof(GameObject)) as GameObject;
      GameObject effect = Instantiate(effectNormal) as GameObject;
      effect.transform.parent = starControl.transform;
      // Places the effect at the star's origin, 3 units further along local z.
      effect.transform.localPosition = Vector3.zero + new Vector3(0,0,3f);
    }
  }

  IEnumerator ShowStarEffect(float delay, int grade) {
    yield return new WaitForSeconds(delay);
    int i = 0;
    
    string starSoundKey = GetStarSoundKeyByGrade(grade);
    
    if (!string.IsNullOrEmpty(starSoundKey)) {
      SoundsManager.Play(starSoundKey);
    }
      
    // Each grade replays every star below it, so a three-star result plays the first star three
    // times, each time with the current grade.
    while (i < grade) {
      var starControl = starControls[i];
      starControl.PlaySystemByGrade(grade);
      starControl.PlayTweenScaleByGrade(grade);
      i++;
    }
    resultControl.SetCurrentScore(grade);
  }
  
  IEnumerator StarIdleEffect(float delay, int starsCount) {
    yield return new WaitForSeconds(Mathf.Max(0, delay));
    int i = 0;
    while (i < starsCount) {
      var starControl = starControls[i];
      starControl.PlayIdleSystem();
      i++;
    }
  }
  
  /// <summary>
  /// Grades outside 1 to 3 give an empty key, so no sound plays.
  /// </summary>
  private string GetStarSoundKeyByGrade(int grade) {
    string soundKey = string.Empty;
    switch (grade) {
      case 1: soundKey = "ResultScreenFirstStar";
        break;
      case 2: soundKey = "ResultScreenSecondStar";
        break;
      case 3: soundKey = "ResultScreenThirdStar";
        break;
    }
    return soundKey;
  }
}
