using UnityEngine;

// debug tool that prints the analytics events DlogManager sends; present only where it is put in the scene
public class DelogToolManagery : MonoBehaviour
{
    public static DelogToolManagery Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void AddDlog(string actionId, string key, string value)
    {
        Debug.Log(string.Format("Dlog {0}: {1} = {2}", actionId, key, value));
    }
}
