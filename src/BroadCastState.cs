public enum BroadCastState
{
    idleBroadCast,
    startBroadCast,
    puaseBroadCast,
    stopBroadCast
}
