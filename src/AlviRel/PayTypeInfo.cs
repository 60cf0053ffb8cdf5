public class PayTypeInfo
{
}
