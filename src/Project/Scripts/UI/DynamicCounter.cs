using System;
using UnityEngine;
using UnityEngine.UI;

public class DynamicCounter : MonoBehaviour
{
    [SerializeField]
    private Text counterText;
    [SerializeField]
    private float countDuration = 0.5f;

    private int targetValue;
    private float currentValue;
    private float countSpeed;

    public event Action OnCounterValueChanged;

    public void SetValue(int value, bool immediately)
    {
        bool changed = value != targetValue;
        targetValue = value;
        if (immediately)
        {
            currentValue = value;
            counterText.text = value.ToString();
            return;
        }

        countSpeed = Mathf.Abs(value - currentValue) / countDuration;
        if (changed && OnCounterValueChanged != null)
        {
            OnCounterValueChanged();
        }
    }

    private void Update()
    {
        if (currentValue != targetValue)
        {
            currentValue = Mathf.MoveTowards(currentValue, targetValue, countSpeed * Time.deltaTime);
            counterText.text = ((int)currentValue).ToString();
        }
    }
}
