/*
 * Short pop-in effect that plays a position tween and two colour tweens from their start. The
 * object hides itself when the position tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
public class MessageAddEf : MonoBehaviour
{

	[SerializeField]
	private UITweenPosition tweenPos;
	[SerializeField]
	private UITweenColor tweenColorIco;
	[SerializeField]
	private UITweenColor tweenColorText;
	[Button]
	public string str = "Play";
	void Start()
	{
		tweenPos.AddOnFinished(OnFinished);
	}

	void OnFinished()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reactivates first so the tweens can run, then rewinds each tween so repeated plays start
	/// fresh.
	/// </summary>
	public void Play()
	{
		this.gameObject.SetActive(true);
		tweenPos.ResetToBeginning();
		tweenPos.PlayForward();
		tweenColorIco.ResetToBeginning();
		tweenColorIco.PlayForward();
		tweenColorText.ResetToBeginning();
		tweenColorText.PlayForward();
	}

}
