public class LLParseCallbackResult
{
    // JSON of the object(s) the server answered with; null when the request failed
    public string Result;
    public LLParseCallbackError Error;
}
