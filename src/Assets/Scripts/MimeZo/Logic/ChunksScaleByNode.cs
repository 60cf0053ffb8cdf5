/*
 * Pairs a node number with a scale curve sampled at the actor's speed-increase time. Update
 * records the time span of the curve keys. Rescale stretches the keys to newInterval when either
 * end differs by more than 0.01 and the new end is positive.
 */
using UnityEngine;

[System.Serializable]
public class ChunksScaleByNode
{
	[SerializeField]
	public int node;
	[SerializeField]
	private AnimationCurve curve;
	[SerializeField]
	private Vector2 currentInterval;
	[SerializeField]
	private Vector2 newInterval;

	public int Node
	{
		get{return node;}
		set{node = value;}
	}

	public float Scale
	{
		get { return curve.Evaluate( Actor.Instance.SpeedController.SpeedIncreaseTime ); }
	}

	public void Update()
	{
		currentInterval = GetCurveRange(curve);
	}

	public void Rescale()
	{
		if (System.Math.Abs( currentInterval.x - newInterval.x ) > 0.01f || System.Math.Abs( currentInterval.y - newInterval.y ) > 0.01f)
		{
			if (newInterval.y > float.Epsilon)
			{
				SetCurveRange(curve, newInterval);
				currentInterval = GetCurveRange(curve);
			}
		}
	}


	/// <summary>
	/// The range starts at (0,0), so it always includes zero; keys at 2 and 5 give (0,5).
	/// </summary>
	private static Vector2 GetCurveRange(AnimationCurve curve)
	{
		var resultRange = Vector2.zero;

		foreach (var keyFrame in curve.keys)
		{
			var time = keyFrame.time;
			if (resultRange.x > time)
			{
				resultRange.x = time;
			}
			
			if (resultRange.y < time)
			{
				resultRange.y = time;
			}
		}
		
		return resultRange;
	}

	private static void SetCurveRange(AnimationCurve curve, Vector2 range)
	{
		var oldRange = GetCurveRange(curve);
		// Maps the old span onto the new one. From (0,5) to (0,10) the scale is 2, so a key at 5
		// moves to 10.
		var scale = (range.y - range.x) / (oldRange.y - oldRange.x);
		
		var keys = curve.keys;
		for (int i = 0; i < keys.Length; i++)
		{
			var time = keys[i].time;
			
			keys[i].time = range.x + (time - oldRange.x) * scale;
			
			// Tangents are divided by the same scale, so the curve keeps its shape after the time
			// axis is stretched.
			keys[i].inTangent = keys[i].inTangent / scale;
			keys[i].outTangent = keys[i].outTangent / scale;
		}
		
		curve.keys = keys;
	}
}
