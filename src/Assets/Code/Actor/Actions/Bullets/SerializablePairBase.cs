using System;

[Serializable]
public abstract class SerializablePairBase<TKey, TValue>
{
	public abstract TKey PairKey { get; set; }

	public abstract TValue PairValue { get; set; }
}
