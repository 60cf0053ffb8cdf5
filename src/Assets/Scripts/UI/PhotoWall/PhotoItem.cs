using UnityEngine;
using UnityEngine.UI;

public class PhotoItem : MonoBehaviour
{
	public string photoID;

	[SerializeField]
	private Image progressImage;
	[SerializeField]
	private Text progressText;

	// progress: 0..1 of the photo's upgrades
	public void ShowPhotoProgress(float progress)
	{
		progressImage.fillAmount = progress;
		progressText.text = Mathf.RoundToInt(progress * 100f) + "%";
	}
}
