/*
 * A scene singleton for damage popups and the combo label. It tracks active DamageMessage objects,
 * works out stacked heights for new ones, and counts combos of repeated hits on the same component
 * that arrive within comboIntervel seconds of each other. Combo results go to Statistics as the
 * best combo and the number of series longer than one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DamageViewController : SingletonMonoBehaviour<DamageViewController>
{
	private const float MESSAGES_OFFSET = 45f;
	private const float HEIGHT_CORRECTION = 50f; 
	
	[SerializeField]
	private GameObject damageMessage;
	[SerializeField]
	private Vector3 pointsPosition;
	[SerializeField]
	private float delay;
	[SerializeField]
	private Text comboMessage;
	[SerializeField]
	private float comboIntervel = 1f;

	/// <summary>
	/// Entries are removed through HandleOnMessageDestroed when a message finishes.
	/// </summary>
	private List<DamageMessage> activeMessages = new List<DamageMessage>();
	private LevelComponentBase lastHittedLevelComponent;
	private int currentComboAmount = 0;
	private float lastShootTime = 0;

	public float UpSpeed = 20f;

	protected override void Awake()
	{
		base.Awake();
		
		if (this.comboMessage != null)
		{
			this.comboMessage.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Example: with no messages, 100 becomes 150. With messages at y 120 and 90 the result is 90 -
	/// 45 = 45. If the lowest one is below 10% of screen height, it restarts from original and
	/// returns 55.
	/// </summary>
	private float GetHeightForNewMessage(float original)
	{
		if (activeMessages.Count == 0)
		{
			return original + HEIGHT_CORRECTION;
		}

		float min = original + HEIGHT_CORRECTION;
		foreach (DamageMessage message in activeMessages)
		{
			float localPosY = message.transform.localPosition.y;
			if (localPosY < min)
				min =  localPosY;
		}

		if (min < Screen.height * 0.1f)
			min = original;

		return min - MESSAGES_OFFSET;
	}

	public void ShowDamage(float damage, Vector3 worldPosition, Color color)
	{
		
	}

	private void HandleOnMessageDestroed(DamageMessage obj)
	{
		activeMessages.Remove(obj);
	}

	/// <summary>
	/// Forwards to the position-only overload; levelComponent is not passed on.
	/// </summary>
	public void ShowDamage(LevelComponentBase levelComponent, float damage, Vector3 worldPosition, Color color)
	{
		ShowDamage(damage, worldPosition, color);
	}

	private void ShowCombo(LevelComponentBase levelComponent)
	{
		// A hit on the same component within the interval extends the combo and updates COMBO_MAX.
		// Otherwise a run longer than 1 counts as a series and the count restarts at 1.
		if (levelComponent == this.lastHittedLevelComponent && this.IsComboMode())
		{
			currentComboAmount++;

			SingletonMonoBehaviour<Statistics>.Instance[Statistics.COMBO_MAX] = Mathf.Max((int)SingletonMonoBehaviour<Statistics>.Instance[Statistics.COMBO_MAX], currentComboAmount);
		}
		else
		{
			if (currentComboAmount > 1)
			{
				SingletonMonoBehaviour<Statistics>.Instance.Increment(Statistics.COMBO_SERIES, 1);
			}

			this.lastHittedLevelComponent = levelComponent;
			currentComboAmount = 1;
		}

		// The timestamp is updated on every hit, so the interval is measured from the previous
		// hit, not from the start of the combo.
		this.lastShootTime = Time.timeSinceLevelLoad;
		this.StartCoroutine(this.ShowComboCoroutine(string.Format("Combo {0}x", this.currentComboAmount)));

	}

	private bool IsComboMode()
	{
		// Example: with comboIntervel 1, a hit at 10.6 after one at 10.0 counts as a combo.
		return Time.timeSinceLevelLoad - lastShootTime < comboIntervel;
	}


	private IEnumerator ShowComboCoroutine(string messageToShow)
	{
		if (this.comboMessage != null)
		{
			this.comboMessage.text = messageToShow;

			this.comboMessage.gameObject.SetActive(true);
		}


		// The label stays visible for one second.
		yield return new WaitForSeconds(1f);
		if (this.comboMessage != null)
		{
			this.comboMessage.gameObject.SetActive(false);
		}
	}
}
