using UnityEngine;

public class BuddyTorsoFx : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem cutFx;

    public void ShowResultScene()
    {
        cutFx.Play();
    }

    public void Hide()
    {
        cutFx.Stop();
    }
}
