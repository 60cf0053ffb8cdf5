/*
 * Each frame while the game is running, it copies the mayhem meter's progress into the progress
 * bar. It also toggles a colour tween and an icon bounce when the Dash ability's activation and
 * stop notifications arrive, and is subscribed to those only while enabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUIMayhemControl : GUIControl
{
	#region Constants and variables
	[SerializeField] private MayhemProgressBar progressBar;
	[SerializeField] private TweenColor mayhemColorTween;
	[SerializeField] private TweenScale iconBounce;

	
	[SerializeField] private Color normalColor = Color.white;
	#endregion
	
	
	private void Start()
	{
		SetColor(normalColor);
	}
	
	private void OnEnable()
	{
		// Notification names are built from a prefix plus the ability enum's name.
		NotificationCenter.Add("OnActivated_"+AbilityType.Dash, DashAbility_OnActivated);
		NotificationCenter.Add("OnStopped_"+AbilityType.Dash, DashAbility_OnStopped);
	}
	
	private void OnDisable()
	{
		NotificationCenter.Remove("OnActivated_"+AbilityType.Dash, DashAbility_OnActivated);
		NotificationCenter.Remove("OnStopped_"+AbilityType.Dash, DashAbility_OnStopped);
	}
	
	private void Update()
	{
		if (GameStateMachine.Instance.CurrentState == GameState.IsRunning)
		{
			progressBar.Progress = MayhemMeterManager.Instance.MayhemProgress;
		}
	}
	
	private void SetColor(Color c)
	{
		progressBar.SetColor(c);
	}
	
	private void DashAbility_OnActivated()
	{
		mayhemColorTween.SetEndState(0f, null);
		
		// The icon ping-pongs while Dash is active; on stop both tweens snap back to their start
		// state, are disabled, and the bounce returns to Once.
		iconBounce.style = Style.PingPong;
		iconBounce.SetEndState(0f, null);		
	}
	
	private void DashAbility_OnStopped()
	{
		mayhemColorTween.SetBeginStateImmediately();
		mayhemColorTween.enabled = false;
		
		iconBounce.SetBeginStateImmediately();
		iconBounce.enabled = false;
		
		iconBounce.style = Style.Once;
	}
	
}
