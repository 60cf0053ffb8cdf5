using UnityEngine;

public class GUIBounceControl : MonoBehaviour
{
	[SerializeField]
	private float amplitude = 0.1f;

	[SerializeField]
	private float period = 0.5f;

	private Vector3 baseScale;
	private bool hasBaseScale;
	private bool isActive;
	private bool isStopping;
	private float time;

	public bool IsActive
	{
		get { return isActive; }
	}

	public void Show()
	{
		gameObject.SetActive(true);
		Play();
	}

	public void Hide()
	{
		Stop(true);
		gameObject.SetActive(false);
	}

	public void Play()
	{
		if (!hasBaseScale)
		{
			baseScale = transform.localScale;
			hasBaseScale = true;
		}
		isStopping = false;
		if (!isActive)
		{
			isActive = true;
			time = 0f;
		}
	}

	public void Stop(bool immediately = false)
	{
		if (!isActive)
		{
			return;
		}
		if (immediately)
		{
			isActive = false;
			transform.localScale = baseScale;
		}
		else
		{
			isStopping = true;
		}
	}

	private void Update()
	{
		if (!isActive)
		{
			return;
		}
		time += Time.deltaTime;
		if (isStopping && time >= period)
		{
			Stop(true);
			return;
		}
		time = Mathf.Repeat(time, period);
		transform.localScale = baseScale * (1f + amplitude * Mathf.Sin(Mathf.PI * time / period));
	}
}
