/*
 * Stacks the percent label above an optional text label, separated by a configurable gap. It then
 * shifts the badge vertically so that its pivot sits at the middle of the stack, and stores the
 * stack height in ControlSize. SetPercentString and OnlyUpdate both rerun this layout from the
 * labels' current mesh bounds.
 */
using UnityEngine;

public class GUISaleBadgeControl : GUIControl {

  [SerializeField]
  private tk2dTextMesh percentLabel;
  [SerializeField]
  private tk2dTextMesh textLabel;
  [SerializeField]
  private float offset;
  [SerializeField]
  private bool isTextHidden;

  [Button]
  public string Button = "OnlyUpdate";

  private Transform textTransform;
  private Transform cachedTransform;

  public float ControlSize { get; set; }

  public Transform CachedTransform {
    get {
      if (cachedTransform == null) {
        cachedTransform = transform;
      }

      return cachedTransform;
    }
  }

  public Transform TextTransform {
    get {
      // Stays null while the text is hidden, and is cached once it is first read with the text
      // shown.
      if (textTransform == null && !IsTextHidden) {
        textTransform = TextLabel.transform;
      }

      return textTransform;
    }
  }
  
  public bool IsTextHidden {
    get {
      return isTextHidden;
    }
    // Also activates or deactivates the text label's GameObject to match.
    set {
      isTextHidden = value;
      textLabel.gameObject.SetActive(!isTextHidden);
    }
  }

  public tk2dTextMesh PercentLabel {
    get {
      return percentLabel;
    }
    set {
      percentLabel = value;
    }
  }

  public tk2dTextMesh TextLabel {
    get {
      return textLabel;
    }
    set {
      textLabel = value;
    }
  }

  /// <summary>
  /// The gap counts only when the text label is shown.
  /// </summary>
  private float UsedOffset {
    get {
      return IsTextHidden ? 0f : offset;
    }
  }

  public void SetPercentString(string price) {
    PercentLabel.text = price;

    UpdatePositions();
  }
  
  public void OnlyUpdate() {
    UpdatePositions();
  }
  
  /// <summary>
  /// Percent height 40, text 20, offset 10: the text sits 40 below, the badge moves up 15,
  /// ControlSize is 70; with the text hidden, ControlSize is 40 and there is no shift.
  /// </summary>
  private void UpdatePositions() {
    Bounds percentBouns = PercentLabel.CurrentMeshBounds;
    Bounds textBounds = TextLabel != null && !IsTextHidden ? TextLabel.CurrentMeshBounds : new Bounds();

    CustomDebug.Log("percentBouns = " + percentBouns, DebugGroup.UI);
    CustomDebug.Log("textBounds = " + textBounds, DebugGroup.UI);
    
    float cachedYOffeset = 0f;
    if (!IsTextHidden) {
      TextTransform.localPosition = new  Vector3(0, -percentBouns.size.y * 0.5f - UsedOffset - textBounds.size.y * 0.5f, 0);
    }
    //Adjusting y offset to make badge pivot in the center
    cachedYOffeset = (textBounds.size.y + UsedOffset) * 0.5f;

    ControlSize = percentBouns.size.y + textBounds.size.y + UsedOffset;


    // Only the y position changes; the current z is kept.
    CachedTransform.localPosition = new Vector3(0f, cachedYOffeset, cachedTransform.localPosition.z);
  }
}
