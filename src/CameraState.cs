public enum CameraState
{
    close,
    open
}
