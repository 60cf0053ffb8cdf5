using UnityEngine;

// the screen transition: its tweens played back to their start
public class ExcessiveManager : MonoBehaviour
{
	[SerializeField]
	private UITweener[] tweens;

	public void PlayReverse()
	{
		foreach (UITweener tween in tweens)
		{
			tween.PlayReverse();
		}
	}
}
