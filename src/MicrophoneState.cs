public enum MicrophoneState
{
    close,
    open
}
