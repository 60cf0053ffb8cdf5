public enum EPayType
{
	ThirdPay,
	MessagePay,
	OtherPay
}
