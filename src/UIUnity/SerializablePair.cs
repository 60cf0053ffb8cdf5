using System;
using UnityEngine;

[Serializable]
public class SerializablePair<TKey, TValue> : SerializablePairBase<TKey, TValue>
{
    [SerializeField]
    private TKey key;
    [SerializeField]
    private TValue value;

    public override TKey PairKey
    {
        get { return key; }
        set { key = value; }
    }

    public override TValue PairValue
    {
        get { return this.value; }
        set { this.value = value; }
    }
}
