using System;

public class TutorialMessageEventArgs : EventArgs
{
    public string Message { get; private set; }
    public bool IsSuccessfullyShown { get; private set; }

    public TutorialMessageEventArgs(string message, bool isSuccessfullyShown)
    {
        Message = message;
        IsSuccessfullyShown = isSuccessfullyShown;
    }
}
