#define ALL_IN_ONE
#define BARRY_ENABLED

using UnityEngine;

/// <summary>
/// Controller of the game screen.
/// </summary>
public class GUIGameScreenController : MonoBehaviour
{
	#region Game screen controller
	/// <summary>
	/// The text of coins.
	/// </summary>
	[SerializeField]
	private tk2dTextMesh coinsText;

	/// <summary>
	/// The icon of coins.
	/// </summary>
	[SerializeField]
	private tk2dSprite coinsIcon;

	/// <summary>
	/// The counter of the score.
	/// </summary>
	[SerializeField]
	private GUIDynamicCounter scoreCounter;

	/// <summary>
	/// The counter of coins.
	/// </summary>
	[SerializeField]
	private GUIDynamicCounter coinsCounter;

	[SerializeField]
	private GUIDynamicCounter gemsCounter;

	/// <summary>
	/// The bounce effect of score.
	/// </summary>
	[SerializeField]
	private TweenScale scoreBounce;

	/// <summary>
	/// The bounce effect of coins.
	/// </summary>
	[SerializeField]
	private TweenScale coinsBounce;

	/// <summary>
	/// The first final chunk confetti root.
	/// </summary>
	[SerializeField]
	private GameObject firstFinalChunkConfettiRoot;

	/// <summary>
	/// The second final chunk confetti root.
	/// </summary>
	[SerializeField]
	private GameObject secondFinalChunkConfettiRoot;
	#endregion

	/// <summary>
	/// Enable event handler.
	/// </summary>
	private void OnEnable()
	{
		// Every subscription here is mirrored in OnDisable, and the notification keys must match
		// exactly.
		NotificationCenter.Add("OnActivated_" + AbilityType.Dash, BounceScore);
		NotificationCenter.Add("OnActivated_" + AbilityType.AirStrike, BounceScore);
		Profile.OnCurrentCoinsChanged += HandleCurrentCoinsChangedEvent;
		Profile.OnGemsChanged += Handler_Profile_OnGemsChanged;
		Profile.OnCurrentScoreChanged += HandleCurrentScoreChangedEvent;
		ExplosiveLevelComponent.OnMultikillEvent += BounceScore;
		LevelComponentObstacle.OnDestroyedInDash += BounceScore;
		// Coins bounce when the counter value changes, not on the profile event.
		coinsCounter.OnCounterValueChanged += BounceCoins;

		// Counters are reset on every enable.
		RunStarted();
	}

	/// <summary>
	/// Bounces the score.
	/// </summary>
	private void BounceScore()
	{
		// Each call restarts the bounce from its begin state, so rapid events restart it rather
		// than queue.
		scoreBounce.SetBeginStateImmediately();
		scoreBounce.SetEndState(0f);
	}

	private void BounceCoins()
	{
		coinsBounce.SetBeginStateImmediately();
		coinsBounce.SetEndState(0f);
	}

	/// <summary>
	/// Disable event handler.
	/// </summary>
	private void OnDisable()
	{
		Profile.OnCurrentCoinsChanged -= HandleCurrentCoinsChangedEvent;
		Profile.OnGemsChanged -= Handler_Profile_OnGemsChanged;
		Profile.OnCurrentScoreChanged -= HandleCurrentScoreChangedEvent;
		NotificationCenter.Remove("OnActivated_" + AbilityType.Dash, BounceScore);
		NotificationCenter.Remove("OnActivated_" + AbilityType.AirStrike, BounceScore);
		ExplosiveLevelComponent.OnMultikillEvent -= BounceScore;
		LevelComponentObstacle.OnDestroyedInDash -= BounceScore;
		coinsCounter.OnCounterValueChanged -= BounceCoins;
	}

	/// <summary>
	/// Resets the counters.
	/// </summary>
	private void RunStarted()
	{
		// Score and coins start at 0 each run, while gems show the profile total.
		scoreCounter.SetValue(0, true);
		coinsCounter.SetValue(0, true);
		gemsCounter.SetValue(Profile.Instance.Gems, true);
	}

	/// <summary>
	/// Handles 'OnGemsChanged' event.
	/// </summary>
	private void Handler_Profile_OnGemsChanged()
	{
		// Unlike RunStarted, no immediate flag is passed.
		gemsCounter.SetValue(Profile.Instance.Gems);
	}

	private void HandleCurrentCoinsChangedEvent()
	{
		coinsCounter.SetValue(Profile.Instance.CurrentCoins);
	}

	/// <summary>
	/// Handles the current score changed event.
	/// Updates displayed game screen score.
	/// </summary>
	private void HandleCurrentScoreChangedEvent()
	{
		scoreCounter.SetValue(Profile.Instance.CurrentScore);
	}
}
