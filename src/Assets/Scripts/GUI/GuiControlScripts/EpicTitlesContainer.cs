/*
 * Gives lookup by id to the epic title sequences found among this object's children, and stops
 * them all when the actor takes a full hit or the game pauses. The table is built once in Awake,
 * and each named property reads one id from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EpicTitlesContainer : SingletonMonoBehaviour<EpicTitlesContainer>
{
	Dictionary<EpicTitleId, GUIEpicSequence> epicTitlesDictionary = new Dictionary<EpicTitleId, GUIEpicSequence>();

	public GUIEpicSequence DashEpic
	{
		get
		{
			return GetSequenceById(EpicTitleId.Dash);
		}
	}

	public GUIEpicSequence SecondWind
	{
		get
		{
			return GetSequenceById(EpicTitleId.SecondWind);
		}
	}

	public GUIEpicSequence GoalReached
	{
		get
		{
			return GetSequenceById(EpicTitleId.GoalReached);
		}
	}

	public GUIEpicSequence RunShootDestroy
	{
		get
		{
			return GetSequenceById(EpicTitleId.RunShootDestroy);
		}
	}

	protected override void Awake()
	{
		InitializeEpicTitles();
	}

	private void OnEnable()
	{
		Actor.FullHitEvent += StopAllSequences;
		GameStateMachine.StateChanged += GameStateMachine_StateChanged;
	}

	private void OnDisable()
	{
		Actor.FullHitEvent -= StopAllSequences;
		GameStateMachine.StateChanged -= GameStateMachine_StateChanged;
	}

	/// <summary>
	/// Returns null for an id with no child sequence, so callers of DashEpic and the other
	/// properties must check for null.
	/// </summary>
	private GUIEpicSequence GetSequenceById(EpicTitleId id)
	{
		if (epicTitlesDictionary.ContainsKey(id))
		{
			return epicTitlesDictionary[id];
		}
		else
		{
			return null;
		}
	}

	private void StopAllSequences()
	{
		foreach (GUIEpicSequence epicTitle in epicTitlesDictionary.Values)
		{
			epicTitle.Stop();
		}
	}

	void GameStateMachine_StateChanged (GameState newState)
	{
		if (newState == GameState.IsPaused)
		{
			StopAllSequences();
		}
	}

	void InitializeEpicTitles()
	{
		epicTitlesDictionary = new Dictionary<EpicTitleId, GUIEpicSequence>();

		// Passing true includes inactive children, so sequences disabled in the hierarchy are
		// still registered.
		GUIEpicSequence[] allEpicSequences = GetComponentsInChildren<GUIEpicSequence>(true);
		if (allEpicSequences != null) 
		{
			foreach (GUIEpicSequence epicSequence in allEpicSequences)
			{
				// On a duplicate id the first sequence found keeps the entry and later ones are
				// only logged.
				if (!epicTitlesDictionary.ContainsKey(epicSequence.EpicTitleId))
				{
					epicTitlesDictionary.Add(epicSequence.EpicTitleId, epicSequence);
				}
				else
				{
					Debug.LogWarning("Multiple epic title sequences have the same epic title id : " + epicSequence.EpicTitleId);
				}
			}
		}
	}
}
