/*
 * Setting DestroyTime schedules AutoDestroySelf after that many seconds, and Disable cancels any
 * pending call and destroys the object at once. Destruction deactivates the object first, then
 * destroys it.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public float DestroyTime
    {
        set
        {
            // Each assignment queues another call; the value cannot be read back.
            Invoke("AutoDestroySelf", value);
        }
    }

    void Disable()
    {
        CancelInvoke("AutoDestroySelf");
        AutoDestroySelf();
    }

    void AutoDestroySelf()
    {
        // Deactivating first hides the object immediately, since Unity's Destroy takes effect only
        // after the current frame's update.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
