using UnityEngine;

// One letter of the daily word on the bonus screen: the letter cube, lit when the letter is collected.
public class RenderLetter : MonoBehaviour
{
  const string LETTERS_PATH = "Letters/BabyCube_";

  public Transform rootNode;
  [SerializeField] Material openedMaterial;
  [SerializeField] Material closedMaterial;

  char attachedCharacter;
  GameObject letterView;
  bool opened;

  public char AttachedCharacter {
    get { return attachedCharacter; }
    set {
      attachedCharacter = value;
      if (letterView != null) {
        Destroy(letterView);
      }
      GameObject prefab = Resources.Load(LETTERS_PATH + char.ToUpper(value)) as GameObject;
      if (prefab != null) {
        letterView = Instantiate(prefab) as GameObject;
        letterView.transform.parent = rootNode;
        letterView.transform.localPosition = Vector3.zero;
        letterView.transform.localScale = Vector3.one;
      }
      Opened = opened;
    }
  }

  public bool Opened {
    get { return opened; }
    set {
      opened = value;
      Renderer letterRenderer = letterView != null ? letterView.GetComponentInChildren<Renderer>() : null;
      if (letterRenderer != null) {
        letterRenderer.sharedMaterial = opened ? openedMaterial : closedMaterial;
      }
    }
  }
}
