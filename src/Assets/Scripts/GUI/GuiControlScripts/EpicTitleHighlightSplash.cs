using UnityEngine;

// The splash art behind a highlighted epic title; EpicTitleInfo only holds it.
public class EpicTitleHighlightSplash : MonoBehaviour
{
}
