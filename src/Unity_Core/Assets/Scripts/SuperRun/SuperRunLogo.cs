/*
 * Shows and hides a logo mesh by fading a _Transparency shader value on the renderer's own
 * material instance. Start puts the localised icon texture on the serialized material and takes
 * the renderer's material in Initialize. Until the first-launch flow is FullyComplete, it places
 * the logo at the first-launch position and scale. ShowInMapUI moves the parent and the logo to
 * the map layout before fading in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SuperRunLogo : SingletonMonoBehaviour<SuperRunLogo>
{
    [SerializeField]
    [ResourceLink(typeof(Object))]
    public AssetLink logoLink;
    [SerializeField]
    Material material;
    Material logoMaterial;
    private Color[] meshColors;
    private MeshRenderer render;

    [SerializeField]
    float fadeTime = 0.5f;

    [SerializeField]
    float alphaValue = 1.0f;

    [Button]
    public string Button = "Show";

    void Start()
    {
        material.mainTexture = LocalisationManager.Instance.pictureIco.texture;

        Initialize();

        if (Profile.Instance.FirstLaunchState != FirstLaunchStates.FullyComplete)
        {
            transform.localPosition = FirstLauchLogoPos;
            transform.localScale = FirstLauchLogoScale;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    public void Initialize()
    {
        MeshRenderer rendererComp = GetComponent<MeshRenderer>();
        logoMaterial = rendererComp.material;
    }

    private Vector3 FirstLauchLogoPos = new Vector3(-5.823f, 1.69f, -0.89f);
    private Vector3 FirstLauchLogoScale = new Vector3(0.14f, 0.1865864f, 0.1240935f);

    private Vector3 MapUILogoPos = new Vector3(-6.96f, 3.16f, -0.94f);
    private Vector3 MapUILauchLogoScale = new Vector3(0.295245f, 0.25f, 0.17f);

    public void Show()
    {
        // Fading is skipped when Initialize has not run or the material has no texture.
        if (logoMaterial != null && logoMaterial.mainTexture != null)
        {
            if (render == null)
            {
                render = GetComponent<MeshRenderer>();
            }
            render.enabled = true;
            StartCoroutine(ShowCoroutine());
        }
    }

    public void ShowInMapUI()
    {
        transform.parent.localScale = new Vector3(1f, 0.8f, 0.8f);
        transform.parent.localPosition = new Vector3(0f, 0.46f, -0.27f);
        transform.localPosition = MapUILogoPos;
        transform.localScale = MapUILauchLogoScale;
        Show();
        render.enabled = true;
    }

    public void HideInMapUI()
    {
        // render is assigned only inside Show, so this needs an earlier Show that passed its
        // texture check.
        render.enabled = false;
    }

    public void Hide()
    {
        if (logoMaterial != null && logoMaterial.mainTexture != null)
        {
            StartCoroutine(HideCoroutine());
        }
    }

    IEnumerator ShowCoroutine()
    {
        float currentTime = 0.0f;

        // Ramps from 0 toward alphaValue. With fadeTime 0.5 and 0.1-second frames, the values are
        // about 0.2, 0.4, 0.6, 0.8 and 1.0 times alphaValue, and an overshooting last frame can
        // pass alphaValue.
        while (currentTime < fadeTime)
        {
            currentTime += Time.deltaTime;
            logoMaterial.SetFloat("_Transparency", (currentTime / fadeTime) * alphaValue);

            yield return null;
        }
        yield return null;
    }

    IEnumerator HideCoroutine()
    {
        float currentTime = 0.0f;

        // Fades from 1 down to 0 whatever alphaValue is, so a logo shown at alphaValue 0.5 starts
        // near 1 on the first Hide frame.
        while (currentTime < fadeTime)
        {
            currentTime += Time.deltaTime;
            logoMaterial.SetFloat("_Transparency", 1.0f - (currentTime / fadeTime));

            yield return null;
        }
        yield return null;
    }
}
