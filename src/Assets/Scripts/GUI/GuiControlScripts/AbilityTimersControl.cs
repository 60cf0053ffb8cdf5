/*
 * Keeps ability timers in an ordered stack of HUD slots, newest first, and shows or hides them
 * together as one tweened element. AddToStack inserts a timer and pushes older ones down, and
 * SetToRepository removes one. A resurrection event clears the whole stack through
 * SetAllToRepository. The begin state means every slotted timer is hidden and the end state means
 * every slotted timer is shown; empty slots count toward neither.
 */
using UnityEngine;

public class AbilityTimersControl : SingletonMonoBehaviour<AbilityTimersControl>, ITweenerMini
{
	public HUDAbilityTimer[] timers;
	public TimerSlot[] slots;
	public Transform timersRepository;
	
	[System.Serializable]
	public class TimerSlot
	{
		public Transform timerSlot;		
	
		HUDAbilityTimer myTimer;
		public HUDAbilityTimer MyTimer
		{
			get
			{
				return myTimer;
			}
			set
			{
				myTimer = value;
				if (myTimer != null)
				{
				}
			}
		}
		
		public void ShowTimer()
		{
			if(myTimer != null)
			{
				myTimer.Show();
			}
		}
		
		public void HideTimer()
		{
			if(myTimer != null)
			{
				myTimer.Hide();
			}
		}
		
		public void HideTimerImmediately()
		{
			if(myTimer != null)
			{
				myTimer.HideImmediately();
			}
		}
	}
	
	public virtual bool IsBeginStateSet
	{
		get
		{
			foreach(TimerSlot slot in slots)
			{
				if (slot.MyTimer != null && slot.MyTimer.show == true)
				{
					return false;	
				}
			}
			return true;
		}
	}
	
	public virtual bool IsEndStateSet
	{
		get
		{
			foreach(TimerSlot slot in slots)
			{
				if (slot.MyTimer != null && slot.MyTimer.show == false)
				{
					return false;	
				}
			}
			return true;
		}
	}
	
	void OnEnable()
	{
		ResurrectionManager.ResurrectEvent +=SetAllToRepository;
	}
	
	void OnDisable()
	{
		ResurrectionManager.ResurrectEvent -= SetAllToRepository;	
	}
	
	void Show()
	{
		foreach(TimerSlot slot in slots)
		{
			slot.ShowTimer();
		}
	}
	
	void Hide()
	{
		foreach(TimerSlot slot in slots)
		{
			slot.HideTimer();
		}
	}
	
	void HideImmediately()
	{
		foreach(TimerSlot slot in slots)
		{
			slot.HideTimerImmediately();
		}	
	}
	
	bool IsStackFull()
	{
		foreach(TimerSlot slot in slots)
		{
			if(slot.MyTimer == null)
			{
				return false;	
			}
		}
		return true;
	}
	
	bool IsExistInStack(HUDAbilityTimer timer)
	{
		foreach(TimerSlot slot in slots)
		{
			if(slot.MyTimer == timer)
			{
				return true;	
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns false only when no slot is empty. A new timer goes into slot 0 and each held timer
	/// moves down one slot until an empty slot takes the carried one: slots [A, null, B] plus C
	/// become [C, A, B]. A timer already in a slot leaves the order unchanged and still returns
	/// true.
	/// </summary>
	public bool AddToStack(HUDAbilityTimer timer)
	{
		if(IsStackFull())
		{
			return false;	
		}
		if(!IsExistInStack(timer))
		{
			HUDAbilityTimer tempTimer = timer;
			for(int i = 0; i < slots.Length && tempTimer != null; i++)
			{
				HUDAbilityTimer tempTimer2 = slots[i].MyTimer;
				slots[i].MyTimer = tempTimer;
				tempTimer = tempTimer2;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Clears every slot holding this timer without shifting the others, so the gap stays until a
	/// later AddToStack fills it.
	/// </summary>
	public void SetToRepository(HUDAbilityTimer timer)
	{
		foreach(TimerSlot slot in slots)
		{
			if(slot.MyTimer == timer)
			{
				slot.MyTimer = null;	
			}
		}		
		timer.HideImmediately();
	}
	
	public void SetAllToRepository()
	{
		foreach(TimerSlot slot in slots)
		{
			slot.MyTimer = null;	
		}
		foreach(HUDAbilityTimer timer in timers)
		{
			timer.HideImmediately();
		}
	}
	
	public new void SetBeginState(float delay = 0, TweenCallback del = null)
	{
		// Invoke finds Hide by its name, so renaming Hide or Show breaks these delayed calls.
		Invoke("Hide", delay);
	}
	
	public new void SetEndState(float delay = 0, TweenCallback del = null)
	{
		Invoke("Show", delay);		
	}
	
	public new void SetBeginStateImmediately()
	{
		HideImmediately();
	}
	
	public new void SetEndStateImmediately()
	{
	}
}
