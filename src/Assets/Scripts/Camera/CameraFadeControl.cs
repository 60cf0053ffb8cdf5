/*
 * Fades a sprite between clear and black, timed with Time.realtimeSinceStartup so the fade is not
 * affected by Time.timeScale. FadeToBlack and FadeToClear set the start and end colours and then
 * switch the fade on. Switching it on shows the sprite object and records the start time. From
 * then on, Update interpolates the sprite colour every frame.
 */
using UnityEngine;

public class CameraFadeControl : MonoBehaviour
{
	private const int FADE_CONTROL_MATERIAL_RENDER_QUEUE = 3500;

	[SerializeField]
	private float fadeTime = 0;

	[SerializeField]
	private SpriteRenderer spriteField;
	
	private bool isFadeActivated;
	
	private Rect textureRect;
	
	private float fadeStartTime;
	
	private Color startFadeColor;
	
	private Color endFadeColor;
	
	private Transform fadeFieldTransform;
	
	private readonly Color ColorBlack = Color.black;
	private readonly Color ColorClear = Color.clear;
	
	private bool IsFadeActivated
	{
		get
		{
			return isFadeActivated;
		}
		
		// Setting false hides the sprite object. Setting true also shows the object and restarts
		// the clock, so calling a fade again mid-fade starts over from its start colour.
		set 
        {
			isFadeActivated = value;

			if (spriteField != null)
				spriteField.gameObject.SetActive(isFadeActivated);

			if (value) 
				fadeStartTime = Time.realtimeSinceStartup;
		}
	}

	private Color FadeFieldColor 
    { 
        set {
            if (spriteField!=null)
                spriteField.color = value;
        }
    }
	
	public float FadeTime 
    {
		get
        {
			return fadeTime;
		}
	}

	void Awake()
    {
        if(spriteField != null)
		    IsFadeActivated = false; // Initialize fade subsystem
	}

	private void Update()
	{
		// If fade started update it
		if (IsFadeActivated)
		{
			// The phase is elapsed real time divided by fadeTime; with fadeTime 2 and 1 s elapsed
			// it is 0.5, half way. Past fadeTime it goes above 1, Color.Lerp clamps it, and the
			// colour holds at the end colour while the fade stays active.
			var phase = (Time.realtimeSinceStartup - fadeStartTime)/FadeTime;
			
			FadeFieldColor = Color.Lerp(startFadeColor, endFadeColor, phase);
		}
	}
	
	public void FadeToBlack()
	{
		Fade(ColorClear, ColorBlack);
	}

	public void FadeToClear()
	{
		Fade(ColorBlack, ColorClear);
	}
	
	private void Fade(Color from, Color to)
	{
		startFadeColor = from;
		endFadeColor = to;
		
		IsFadeActivated = true;
	}
}
