using System.Collections;
using UnityEngine;

public class FullScreenFXManager : SingletonMonoBehaviour<FullScreenFXManager>
{
    public const string CONFETTI_IDLE_EFFECT_PATH = "FX_Confetti_Idle";
    public const string CONFETTI_WIN_EFFECT_PATH = "FX_Confetti_Win";

    private const string TINT_COLOR_PROPERTY = "_TintColor";

    [SerializeField]
    private Camera renderCamera;
    [SerializeField]
    private EffectControl rainbowFx;
    [SerializeField]
    private Renderer speedFx;

    public Camera RenderCamera
    {
        get { return renderCamera; }
    }

    public float SpeedFxIntensity { get; private set; }

    public static EffectControl CreateEffectControl(string path, GameObject parent)
    {
        GameObject effectObject = Instantiate(Resources.Load(path, typeof(GameObject)) as GameObject);
        Transform effectObjectTransform = effectObject.transform;
        effectObjectTransform.parent = parent.transform;
        effectObjectTransform.localPosition = Vector3.zero;
        effectObjectTransform.localScale = Vector3.one;

        EffectControl effectControl = effectObject.GetComponent<EffectControl>();
        effectControl.CollectParticleSystems();
        return effectControl;
    }

    public void PlayRainbowFx()
    {
        rainbowFx.Play();
    }

    public void ShowSpeedFx(float fadeTime = 0f, float delay = 0f, float intensity = 1f)
    {
        StopAllCoroutines();
        speedFx.gameObject.SetActive(true);
        StartCoroutine(FadeSpeedFx(fadeTime, delay, intensity));
    }

    public void HideSpeedFx()
    {
        StopAllCoroutines();
        SetSpeedFxIntensity(0f);
        speedFx.gameObject.SetActive(false);
    }

    private IEnumerator FadeSpeedFx(float fadeTime, float delay, float intensity)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        float from = SpeedFxIntensity;
        for (float time = 0f; time < fadeTime; time += Time.deltaTime)
        {
            SetSpeedFxIntensity(Mathf.Lerp(from, intensity, time / fadeTime));
            yield return null;
        }
        SetSpeedFxIntensity(intensity);
    }

    private void SetSpeedFxIntensity(float intensity)
    {
        SpeedFxIntensity = intensity;
        Color color = speedFx.material.GetColor(TINT_COLOR_PROPERTY);
        color.a = intensity;
        speedFx.material.SetColor(TINT_COLOR_PROPERTY, color);
    }
}
