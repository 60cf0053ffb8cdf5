public class LLParseCallbackError
{
    public int ErrorCode;
    public string ErrorDescription;
}
