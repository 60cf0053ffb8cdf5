using UnityEngine;

public class BuddyLegsFx : MonoBehaviour
{
    [SerializeField]
    private GameObject legs;
    [SerializeField]
    private ParticleSystem cutFx;

    public void ShowResultScene()
    {
        legs.SetActive(true);
        cutFx.Play();
    }

    public void HideLegs()
    {
        legs.SetActive(false);
        cutFx.Stop();
    }
}
