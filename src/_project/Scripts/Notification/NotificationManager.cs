/// <summary>
/// Singleton component whose Update does nothing each frame.
/// </summary>
public class NotificationManager : SingletonMonoBehaviour<NotificationManager>
{
    void Update()
    {
    }
}
