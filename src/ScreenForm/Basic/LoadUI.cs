/*
 * Loading overlay that removes its parent object shortly after the scene starts. Start runs
 * GameLoadImage, which waits 0.4 s before deactivating and destroying the parent. GameLoadTest
 * animates the slider and the image before doing the same.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainLoaderUI : MonoBehaviour
{
    [SerializeField]
    Slider LoadSlider;

    [SerializeField]
    GameObject LoadImage;


    [SerializeField]
    GameObject textNotice;

    [SerializeField]
    GameObject textRecords;
    [SerializeField]
    Text textLoading;

    void Start()
    {
        StartCoroutine(GameLoadImage());
    }

    void Awake()
    {
        // The loading text is optional and is shown in Awake, which runs before Start.
        if (textLoading != null)
        {
            textLoading.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the slider in 100 steps of 0.02 s (about 2 s), then moves the image right 10 units in
    /// each of 20 steps (200 units).
    /// </summary>
    IEnumerator GameLoadTest()
    {
        int i = 0;
        int j = 0;
        while (i < 100)
        {
            yield return new WaitForSeconds(0.02f);
            i++;
            LoadSlider.value = i / 100f;
        }
        while (j < 20)
        {
            yield return new WaitForSeconds(0.02f);
            j++;
            LoadImage.transform.localPosition = new Vector3(LoadImage.transform.localPosition.x + 10f, LoadImage.transform.localPosition.y, 0);
        }
        transform.parent.gameObject.SetActive(false);
        DestroyObject(transform.parent.gameObject);
    }

    IEnumerator GameLoadImage()
    {
        yield return new WaitForSeconds(0.4f);
        // Deactivating first hides the overlay at once, since Destroy takes effect only at the end
        // of the frame.
        transform.parent.gameObject.SetActive(false);
        DestroyObject(transform.parent.gameObject);
    }
}
