using UnityEngine;

public class SlowMotion : MonoBehaviour
{
    public void Stop()
    {
        StopAllCoroutines();
        if (Time.timeScale > 0f && Time.timeScale < 1f)
        {
            Time.timeScale = 1f;
        }
    }
}
