using System.Collections.Generic;

// a query on a class of the Parse server; FindAll sends it (the server is not reachable, so it answers with an error)
public class LLParseQuery
{
    public string ClassName { get; private set; }
    public List<LLParseQuery> OrQueries { get; private set; }
    public Dictionary<string, object> Where { get; private set; }
    public List<string> Keys { get; private set; }

    public LLParseQuery(string className)
    {
        ClassName = className;
        Where = new Dictionary<string, object>();
    }

    public LLParseQuery(List<LLParseQuery> queries) : this(queries.Count > 0 ? queries[0].ClassName : null)
    {
        OrQueries = queries;
    }

    public void WhereContainedIn(string key, List<string> values)
    {
        Where[key] = new Dictionary<string, object> { { "$in", values } };
    }

    public void WhereKeyExists(string key)
    {
        Where[key] = new Dictionary<string, object> { { "$exists", true } };
    }

    public void WhereContainsString(string key, string substring)
    {
        Where[key] = new Dictionary<string, object> { { "$regex", System.Text.RegularExpressions.Regex.Escape(substring) } };
    }

    public void SelectKeys(List<string> keys)
    {
        Keys = keys;
    }

    public void FindAll(LLParseCallbackDelegate callback)
    {
        LLParseObject.Fail(callback);
    }
}
