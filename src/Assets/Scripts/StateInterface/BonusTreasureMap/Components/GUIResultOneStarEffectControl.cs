/*
 * Holds one star's per-grade burst effects, which GUIResultOneStarControl indexes by grade minus
 * one, and its idle effect.
 */
using UnityEngine;

public class GUIResultOneStarEffectControl : GUIControl {
    
  [SerializeField]
  private EffectControl[] starEffectControls;
  
  [SerializeField]
  private EffectControl idleEffectControl;
  
  public EffectControl[] StarEffectControls { 
    get { return starEffectControls; }
  }
  
  public EffectControl IdleEffectControl {
    get { return idleEffectControl; } 
  }
}
