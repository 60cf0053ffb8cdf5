/*
 * Exposes the badge's serialized background sprite and its two text meshes through read-only
 * properties, with no behavior of its own.
 */
using UnityEngine;

 public class GUISaleBadge : GUIControl
{
  [SerializeField] private tk2dSprite background;
  [SerializeField] private tk2dTextMesh discountAmoutnLabel;
  [SerializeField] private tk2dTextMesh discountoWord;

  public tk2dSprite Background {
    get {
      return background;
    }
  }

  public tk2dTextMesh DiscountAmoutnLabel {
    get {
      return discountAmoutnLabel;
    }
  }

  public tk2dTextMesh DiscountoWord {
    get {
      return discountoWord;
    }
  }
  
}
