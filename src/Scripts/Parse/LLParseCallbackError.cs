public class LLParseCallbackError
{
    public string ErrorDescription;
}
