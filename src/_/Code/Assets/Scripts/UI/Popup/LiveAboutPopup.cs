/*
 * Popup whose close button, wired in Start, restarts broadcasting through BroadCastManager and
 * then closes without reopening the previous screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class LiveAboutPopup : BaseUI
{

    [SerializeField]
    private GameObject buttonColse;
	[SerializeField]
	private GameObject buttonDone;


	void Awake()
	{
	}


	void Start()
	{
		buttonColse.GetComponent<Button>().onClick.AddListener(OnBack);
		
				}

	void OnBack()
	{
		BroadCastManager.Instance.OnBroadCastStart();

		CloseAndNoOpenPreWind();

	}

	void OnDone()
	{

	}

	public override void UpdateUI()
	{
		
	}
	
}
