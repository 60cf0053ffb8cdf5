using System;

[Serializable]
public class PayTypeInfo
{
    public EPayType payType;
    public string payTypeName;
}
