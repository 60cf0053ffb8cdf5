using System;
using UnityEngine;

public class GUIDynamicCounter : MonoBehaviour
{
	[SerializeField]
	private tk2dTextMesh counterLabel;

	[SerializeField]
	private float countDuration = 0.5f;

	private float targetValue;
	private float currentValue;
	private float countSpeed;

	public event Action OnCounterValueChanged;

	public tk2dTextMesh CounterLabel
	{
		get { return counterLabel; }
	}

	public void SetValue(float value, bool immediately = false)
	{
		targetValue = value;
		if (immediately)
		{
			currentValue = value;
			ShowValue(Mathf.RoundToInt(value));
		}
		else
		{
			countSpeed = Mathf.Abs(value - currentValue) / countDuration;
		}
	}

	private void Update()
	{
		if (currentValue != targetValue)
		{
			currentValue = Mathf.MoveTowards(currentValue, targetValue, countSpeed * Time.deltaTime);
			ShowValue(Mathf.RoundToInt(currentValue));
		}
	}

	private void ShowValue(int value)
	{
		string text = value.ToString();
		if (counterLabel.text != text)
		{
			counterLabel.text = text;
			if (OnCounterValueChanged != null)
			{
				OnCounterValueChanged();
			}
		}
	}
}
