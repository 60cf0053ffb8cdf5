/// <summary>
/// Holds two values of type T and a blend factor. The single-value constructor stores the value
/// twice with alpha 0, and IsSingleObject is true whenever both values are Equal, so two equal
/// values also print as one in ToString. Equals and == compare both values with Equals and alpha
/// exactly. GetHashCode combines the same three fields with seeds 17 and 23, so equal combinations
/// hash alike.
/// </summary>
public struct LerpCombination<T>
{
	private T object1;

	private T object2;

	private float alpha;

	public LerpCombination(T single_object)
	{
		object1 = single_object;
		object2 = single_object;
		alpha = 0f;
	}

	public LerpCombination(T object_zero, T object_one, float _alpha)
	{
		object1 = object_zero;
		object2 = object_one;
		alpha = _alpha;
	}

	public bool IsSingleObject
	{
		get
		{
			return object1.Equals(object2);
		}
	}

	public float Alpha
	{
		get
		{
			return alpha;
		}
	}

	public T ObjectZero
	{
		get
		{
			return object1;
		}
	}

	public T ObjectOne
	{
		get
		{
			return object2;
		}
	}

	public override string ToString()
	{
		return "[LerpCombination: " + ((!IsSingleObject) ? ("(" + object1.ToString() + "," + object2.ToString() + "," + alpha + ")") : object1.ToString()) + "]";
	}

	public override bool Equals(object obj)
	{
		if (obj is LerpCombination<T>)
		{
			LerpCombination<T> lerpCombination = (LerpCombination<T>)obj;
			return this == lerpCombination;
		}
		return false;
	}

	public override int GetHashCode()
	{
		int num = 17;
		num = num * 23 + object1.GetHashCode();
		num = num * 23 + object2.GetHashCode();
		return num * 23 + alpha.GetHashCode();
	}

	public static bool operator ==(LerpCombination<T> combination1, LerpCombination<T> combination2)
	{
		return combination1.object1.Equals(combination2.object1) && combination1.object2.Equals(combination2.object2) && combination1.alpha == combination2.alpha;
	}

	public static bool operator !=(LerpCombination<T> combination1, LerpCombination<T> combination2)
	{
		return !(combination1 == combination2);
	}
}
