/*
 * Plain value of top, bottom, left and right margins used as insets when laying out letters.
 */
using UnityEngine;

// Обьект хранит в себе смещения
public struct Offsets {
  public float top;
  public float bottom;
  public float left;
  public float right;
  
  public Offsets(float atop, float abottom, float aleft, float aright) {
    top = atop;
    bottom = abottom;
    left = aleft;
    right = aright;
  }
}
