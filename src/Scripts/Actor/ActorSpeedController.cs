/*
 * Computes the actor's forward speed from an animation curve over elapsed run time, and lets
 * vehicles, dash, the finish, hits and tutorial steps override it. Callers invoke UpdateSpeed
 * every frame. While isSpeedUpdating is true, it advances SpeedIncreaseTime and copies the curve
 * value into both RunningSpeed and CurrentSpeed. Mode setters and Actor event handlers clear that
 * flag and pin CurrentSpeed to a fixed value; turning a mode off sets the flag again so the curve
 * resumes. Coroutines started by name ease CurrentSpeed for the headstart slowdown and for the
 * recovery after a tutorial backflow, while UpdateSpeed itself drives the reversed backflow
 * motion.
 */
using UnityEngine;
using System.Collections; 

public class ActorSpeedController : MonoBehaviour
{
	public float RunningSpeed { get; private set; } // Current actor speed without Dash or Headstart or any other speed modificator.
	public float SpeedIncreaseTime;
	private float startSpeed;
	[SerializeField] private AnimationCurve speedCurve;
	[SerializeField] private AnimationCurve backFlowCurve;
	[SerializeField] private AnimationCurve backflowTutorialCurve;
	[SerializeField] private AnimationCurve speedAfterTutorialBackflowCurve;
	[SerializeField] private float backflowTutorialTime;
	[SerializeField] private float accelerationTimeAfterTutorialBackflow;
	[SerializeField] private float dashSpeed;
	[SerializeField] private float headStartSpeed;
	public float HeadStartSpeed{ get {return headStartSpeed; } }
	[SerializeField] private float marketCartSpeed;
	[SerializeField] private float tankSpeed;
	[SerializeField] private float headStartSlowTime;
	public float HeadStartSlowTime{ get {return headStartSlowTime; }}
	private float csp;
	private bool isSpeedUpdating;
	private bool isHeadStartEnabled;
	private bool isMarketCartEnabled;
	private bool isMonsterTruckEnabled;
	/// <summary>
	/// Enabling stops curve updates and pins CurrentSpeed to a fixed speed. Disabling restarts
	/// curve updates from the last RunningSpeed, whatever the other mode flags hold.
	/// </summary>
	public bool IsHeadStartEnabled
	{
		get{ return isHeadStartEnabled; } 
		set{
			isHeadStartEnabled = value;
			if (isHeadStartEnabled)
			{
				isSpeedUpdating = false;
				CurrentSpeed = headStartSpeed;
			}
			else
			{
				isSpeedUpdating = true;
				CurrentSpeed = RunningSpeed;
			}
		}
	}
	public bool IsMarketCartEnabled
	{
		get{ return isMarketCartEnabled; } 
		set{
			isMarketCartEnabled = value;
			if (isMarketCartEnabled)
			{
				isSpeedUpdating = false;
				CurrentSpeed = marketCartSpeed;
			}
			else
			{
				isSpeedUpdating = true;
				CurrentSpeed = RunningSpeed;
			}
		}
	}
	public bool IsMonsterTruckEnabled
	{
		get{ return isMonsterTruckEnabled; } 
		set{
			isMonsterTruckEnabled = value;
			if (isMonsterTruckEnabled)
			{
				isSpeedUpdating = false;
				CurrentSpeed = marketCartSpeed;
			}
			else
			{
				isSpeedUpdating = true;
				CurrentSpeed = RunningSpeed;
			}
		}
	}
	private bool isTankEnabled;
	public bool IsTankEnabled
	{
		get{ return isTankEnabled; } 
		set{
			isTankEnabled = value;
			if (isTankEnabled)
			{
				isSpeedUpdating = false;
				CurrentSpeed = tankSpeed;
			}
			else
			{
				isSpeedUpdating = true;
				CurrentSpeed = RunningSpeed;
			}
		}
	}
	/// <summary>
	/// Write-only. True stops curve updates and zeroes the speed; false only re-enables updates, so
	/// CurrentSpeed stays at zero until the next UpdateSpeed.
	/// </summary>
	public bool FinishEnabled
	{
		set
		{
			isSpeedUpdating = !value;
			if (value)
				CurrentSpeed = 0;
		}
	}
	private bool isTutorialEnabled;
	public float CurrentSpeed
	{
		get { return csp; }
		private set { csp = value; }
	}
	public float DashSpeed { get { return dashSpeed; } }
	public float SpeedBeforeFullHit { get; private set; }
	/// <summary>
	/// Ratio of the current speed to the curve's first key. After a full hit zeroes CurrentSpeed,
	/// it falls back to the speed saved at the hit, and to 1 when both are zero; e.g. CurrentSpeed
	/// 15 with StartSpeed 10 gives 1.5.
	/// </summary>
	public float IncreasedSpeedFactor 
	{
		get
		{
			if (CurrentSpeed > float.Epsilon) 
				return CurrentSpeed / StartSpeed;
			else if (SpeedBeforeFullHit > float.Epsilon) 
				return SpeedBeforeFullHit / StartSpeed;
			else 
				return 1f;
		}
	}
	/// <summary>
	/// Read once from the first key of speedCurve and cached; indexing keys[0] throws if the curve
	/// has no keys.
	/// </summary>
	public float StartSpeed
	{
		get
		{
			if(!initializedSpeed)
			{
				startSpeed = speedCurve.keys[0].value;
				initializedSpeed = true;
			}
			return startSpeed;
		}
	}
	/// <summary>
	/// While a dash is active the update flag is left alone so the dash keeps its speed; enabling
	/// the tutorial also snaps the speed to StartSpeed.
	/// </summary>
	public bool IsTutorialEnabled
	{ 
		get{ return isTutorialEnabled; } 
		set
		{
			isTutorialEnabled = value;
			if (!SingletonMonoBehaviour<AbilityManager>.Instance.DashAbility.IsActived)
				isSpeedUpdating = !isTutorialEnabled;
			if (isTutorialEnabled)
				CurrentSpeed = StartSpeed;
		}
	}
	public bool IsSpeedReversed { get; private set; }
	/// <summary>
	/// RunningSpeed already includes the multiplier, so this is the raw curve value relative to the
	/// start; e.g. RunningSpeed 20, StartSpeed 10, multiplier 2 gives 1.
	/// </summary>
	public float SpeedScale { get { return RunningSpeed / StartSpeed / AccelerationMultiplier; } }
	public float AccelerationMultiplier { get; set; }

	/// <summary>
	/// Backflow state: elapsed time, total distance to travel back, and the curve-scaled position
	/// reached on the previous frame.
	/// </summary>
	private float currentBackflowTutorialTime;
	private float backflowTutorialDistance;
	private float backflowTutorialPrevPosition;
	
	private bool initializedSpeed; 
	
	private void OnEnable()
	{
		Actor.FullHitEvent += Actor_FullHitEvent;
		Actor.RunStartedEvent += Actor_RunStartedEvent;
		Actor.ResurrectEvent += Actor_ResurrectEvent;
		Actor.ResetToStartEvent += Actor_ResetToStartEvent;
	}
	
	private void OnDisable()
	{
		Actor.FullHitEvent -= Actor_FullHitEvent;
		Actor.RunStartedEvent -= Actor_RunStartedEvent;
		Actor.ResurrectEvent -= Actor_ResurrectEvent;
		Actor.ResetToStartEvent -= Actor_ResetToStartEvent;
	}

	public void EnableDashSpeed()
	{
		isSpeedUpdating = false;
		CurrentSpeed = dashSpeed;
	}

	/// <summary>
	/// Only resumes curve updates; CurrentSpeed keeps the dash value until the next UpdateSpeed
	/// overwrites it.
	/// </summary>
	public void DisableDashSpeed()
	{
		isSpeedUpdating = true;
	}
	
	public void ResetSpeed()
	{ 
		if (IsTutorialEnabled) 
			CurrentSpeed = 0f;
	}
	
	private void RevertSpeed()
	{
		if (IsTutorialEnabled)
		{
			IsSpeedReversed = false;
			// Started by string name so that ReverseSpeed and the reset handler can stop it by the
			// same name.
			StartCoroutine("AcceleratationAfterTutorialBackflow", accelerationTimeAfterTutorialBackflow);
		}
	}
	public void ReverseSpeed()
	{
		if (IsTutorialEnabled)
		{
			currentBackflowTutorialTime = 0f;
			// The distance to travel back is the absolute z of the current tutorial action's
			// transform.
			backflowTutorialDistance = Mathf.Abs(SingletonMonoBehaviour<TutorialManager>.Instance.CurrentAction.CachedTransform.position.z);
			backflowTutorialPrevPosition = 0f;
			IsSpeedReversed = true;
			StopCoroutine("AcceleratationAfterTutorialBackflow");
		}
	}
	IEnumerator AcceleratationAfterTutorialBackflow(float time)
	{
		var timer = 0f;
		// Ramps CurrentSpeed from 0 up to StartSpeed along the curve over `time` seconds of game
		// delta, driving the animator speed with it; the last evaluated value is left in place
		// when the loop ends.
		while (timer <= time)
		{
			var targetSpeed = Mathf.Lerp(0f, 1f, speedAfterTutorialBackflowCurve.Evaluate(timer / time));
			CurrentSpeed = targetSpeed * StartSpeed;
			SingletonMonoBehaviour<Actor>.Instance.Animator.speed = Mathf.Abs(targetSpeed);
			timer += GameStateMachine.Instance.GameDeltaTime;
			yield return null;
		}
	}
	public void SetHeadstartCartSpeed(float time)
	{
		StartCoroutine("SlowHeadstartSpeed", time);
	}
	IEnumerator SlowHeadstartSpeed(float time)
	{
		var timer = 0f;
		while (timer <= time)
		{
			// Linear slowdown to half of headStartSpeed; e.g. headStartSpeed 30 and time 2 give
			// 22.5 at timer 1.
			CurrentSpeed = Mathf.Lerp(headStartSpeed, headStartSpeed / 2, timer / time);
			timer += GameStateMachine.Instance.GameDeltaTime;
			yield return null;
		}
	}
	public void SetHeadstartSpeedAfterFalling()
	{
		StopCoroutine("SlowHeadstartSpeed");
		// Eases from whatever speed the halving ramp had reached back toward RunningSpeed.
		StartCoroutine("SlowHeadstartEndingSpeed", CurrentSpeed);
	}
	public void StopHeadStart()
	{
		StopCoroutine("SlowHeadstartSpeed");
		StopCoroutine("SlowHeadstartEndingSpeed");
	}
	IEnumerator SlowHeadstartEndingSpeed(float speed)
	{
		var timer = 0f;
		while (timer <= headStartSlowTime)
		{
			CurrentSpeed = Mathf.Lerp(speed, RunningSpeed, timer / headStartSlowTime);
			timer += GameStateMachine.Instance.GameDeltaTime;
			yield return null;
		}
		// Hands control back to the curve only after the ease has finished.
		isSpeedUpdating = true;
	}

	public void UpdateSpeed()
	{
		if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
		{
			if (isSpeedUpdating)
			{
				// Uses Time.deltaTime, whereas the coroutines advance on GameDeltaTime.
				SpeedIncreaseTime += Time.deltaTime;
				RunningSpeed = speedCurve.Evaluate(SpeedIncreaseTime) * AccelerationMultiplier;
				CurrentSpeed = RunningSpeed;
			}
			else if (IsSpeedReversed)
			{
				if (currentBackflowTutorialTime < backflowTutorialTime)
				{
					currentBackflowTutorialTime += Time.deltaTime;
					var resTutorialSpeed = backflowTutorialDistance * backflowTutorialCurve.Evaluate(currentBackflowTutorialTime / backflowTutorialTime);
					// Velocity is the per-frame change in curve-scaled position divided by frame
					// time, negated to move backwards; e.g. the position going from 2 to 3 in 0.1
					// s gives -10.
					CurrentSpeed = -(resTutorialSpeed - backflowTutorialPrevPosition) / Time.deltaTime;
					SingletonMonoBehaviour<Actor>.Instance.Animator.speed = Mathf.Abs(CurrentSpeed / StartSpeed);
					backflowTutorialPrevPosition = resTutorialSpeed;
				}
				else
				{
					// RevertSpeed clears IsSpeedReversed, so this branch runs once per backflow.
					RevertSpeed();
				}
			}
		}
	}
	
	private void Actor_ResetToStartEvent()
	{
		StopCoroutine("AcceleratationAfterTutorialBackflow");
		CurrentSpeed = 0f;
		isSpeedUpdating = false;
		IsSpeedReversed = false;
		SpeedIncreaseTime = 0f;
		// Updates stay off after the reset, and RunningSpeed is the curve start without
		// AccelerationMultiplier.
		RunningSpeed = speedCurve.Evaluate(SpeedIncreaseTime);
	}
	
	private void Actor_FullHitEvent()
	{
		// Saved so that IncreasedSpeedFactor still reports a ratio while the actor is stopped.
		SpeedBeforeFullHit = CurrentSpeed;
		CurrentSpeed = 0f;
		isSpeedUpdating = false;
	}
	
	private void Actor_RunStartedEvent()
	{
		CurrentSpeed = 0f;
		SpeedBeforeFullHit = 0f;
		SpeedIncreaseTime = 0f;
		RunningSpeed = speedCurve.Evaluate(SpeedIncreaseTime);
		// With headstart on, the headstart coroutines set the update flag later.
		if (!IsHeadStartEnabled)
			isSpeedUpdating = true;
	}
	
	private void Actor_ResurrectEvent()
	{
		SpeedBeforeFullHit = 0f;
		var distance = backFlowCurve.Evaluate(SpeedIncreaseTime);
		// Resurrection rewinds the curve time by the backFlowCurve value at the current time,
		// clamped at 0; e.g. time 40 with a curve value of 15 becomes 25.
		SpeedIncreaseTime = Mathf.Clamp(SpeedIncreaseTime - distance, 0f, float.MaxValue);
		RunningSpeed = speedCurve.Evaluate(SpeedIncreaseTime); 
		CurrentSpeed = RunningSpeed;
		isSpeedUpdating = true;
	}
}
