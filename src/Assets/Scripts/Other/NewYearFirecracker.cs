/*
 * Swaps two scene objects: PlayFirecracker hides the gun object and shows the firecracker object,
 * and OverFirecracker reverses both.
 */
using UnityEngine;
public class NewYearFirecracker : MonoBehaviour {
    [SerializeField]
    private GameObject FirecrackerPos;
    [SerializeField]
    private GameObject FireGun;

    public void PlayFirecracker(){
        FireGun.SetActive(false);
        FirecrackerPos.SetActive(true);
    }

    public void OverFirecracker()
    {
        FireGun.SetActive(true);
        FirecrackerPos.SetActive(false);
    }
}
