using System.Collections.Generic;

// an action sent to the store: its type (SwrveActionManager.ActionType) and its parameters (SwrveActionManager.ActionParams)
public class SwrveCustomAction
{
    public SwrveCustomAction()
    {
        ActionParams = new Dictionary<string, string>();
    }

    public SwrveCustomAction(string actionType, Dictionary<string, string> actionParams)
    {
        ActionType = actionType;
        ActionParams = actionParams;
    }

    public string ActionType { get; set; }

    public Dictionary<string, string> ActionParams { get; set; }
}
