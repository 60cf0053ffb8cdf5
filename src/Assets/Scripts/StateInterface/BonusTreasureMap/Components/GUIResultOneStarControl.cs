/*
 * Drives a single result star. The effect child is found lazily on first use. Grades select both a
 * fill tween, which jumps to its end state, and a burst effect. ResetTweens puts every fill tween
 * back to its begin state.
 */
using UnityEngine;

public class GUIResultOneStarControl : GUIControl {
  
  [SerializeField]
  private TweenScale[] fillStarTweenScales;
  
  private GUIResultOneStarEffectControl starEffectControl; 
  
  private GUIResultOneStarEffectControl StarEffectControl { 
    get {
      if (starEffectControl == null) {
        starEffectControl = gameObject.GetComponentInChildren<GUIResultOneStarEffectControl>();
      }
      
      return starEffectControl; 
    }
  }
  
  public void PlayTweenScaleByGrade(int grade) {
    if (grade > 0 && fillStarTweenScales.Length > 0) {
      // Maps the highest grades onto the last tweens: with 2 tweens and STARS_PER_NODE equal to 3,
      // grade 3 gives index 1, grade 2 gives 0, and grade 1 gives -1, which is skipped.
      var tweenScaleIndex = fillStarTweenScales.Length + grade - MissionManager.STARS_PER_NODE - 1;
      
      if (tweenScaleIndex >= 0 && tweenScaleIndex < fillStarTweenScales.Length) {
        var tweenScale = fillStarTweenScales[tweenScaleIndex];
        tweenScale.SetEndState(0f, null);
      }
    }
    // Grade n plays burst effect n - 1; grades below 1 or above the effect count play nothing.
    if (StarEffectControl.StarEffectControls.Length >= grade && grade > 0) {
      var effectForGrade = StarEffectControl.StarEffectControls[grade-1];
      
      effectForGrade.Play();
    }
  }
  
  public void PlaySystemByGrade(int grade) {
    if (StarEffectControl.StarEffectControls.Length >= grade && grade > 0) {
      var effectForGrade = StarEffectControl.StarEffectControls[grade-1];
      
      effectForGrade.Play();
    }
  }
  
  public void PlayIdleSystem() {
    StarEffectControl.IdleEffectControl.Play();
  }

  public void ResetTweens() {
    for (int i = 0; i < fillStarTweenScales.Length; i++) {
      var tweenScale = fillStarTweenScales[i];
      tweenScale.SetBeginStateImmediately();
    }
  }
}
