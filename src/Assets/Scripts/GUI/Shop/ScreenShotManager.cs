/*
 * Singleton that runs a deferred screenshot request and owns a set of sprites meant to show the
 * render texture. MakeScreenShot stores the cameras, callback and an int value, then starts a
 * coroutine. The coroutine waits one frame, runs the capture step, and passes the stored value to
 * the callback. Show and Hide toggle the renderers of every sprite in the list and record the
 * state in isVisible. BuildSprite points a sprite at screenShotTexture with an unlit shader.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class ScreenShotManager : SingletonMonoBehaviour<ScreenShotManager>
{
    public RenderTexture screenShotTexture;
    public bool isVisible;
    private Action<int> screenShotCallback; 

    private List<tk2dSpriteFromTexture> spritesForScreenshot = new List<tk2dSpriteFromTexture>();
    List<Camera> camerasForScreenshot = new List<Camera>();

    int valueField = -1;
    void Start()
    {
    }

    public void AddSprite(tk2dSpriteFromTexture sprite)
    {
    }

    /// <summary>
    /// The renderer is disabled before removal, because once the sprite leaves the list, Show and
    /// Hide no longer reach it.
    /// </summary>
    public void RemoveSprite(tk2dSpriteFromTexture sprite)
    {
        sprite.GetComponent<Renderer>().enabled = false;
        spritesForScreenshot.Remove(sprite);
    }

    void BuildSprite(tk2dSpriteFromTexture sprite)
    {
        sprite.texture = screenShotTexture;
        sprite.spriteCollectionSize.type = tk2dSpriteCollectionSize.Type.PixelsPerMeter;
        // One pixel per metre makes each texture pixel one world unit.
        sprite.spriteCollectionSize.pixelsPerMeter = 1f;
        sprite.ForceBuild();
        sprite.GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Texture");
    }


    /// <summary>
    /// The field keeps the caller's list itself rather than a copy, so the Clear on the next call
    /// empties the list passed in this call. A second call before the frame ends overwrites the
    /// callback and value.
    /// </summary>
    public void MakeScreenShot(List <Camera> targetCamera, Action<int> callback = null, int value = 0)
    {
        camerasForScreenshot.Clear();
        camerasForScreenshot = targetCamera;
        screenShotCallback = callback;
        valueField = value;
        MakeScreenShotAfterUpdate();
    }

    public void Show()
    {
        isVisible = true;

        foreach (tk2dSpriteFromTexture sprite in spritesForScreenshot)
        {
            sprite.GetComponent<Renderer>().enabled = true;
        }
    }

    public void Hide()
    {
        isVisible = false;

        foreach (tk2dSpriteFromTexture sprite in spritesForScreenshot)
        {
            sprite.GetComponent<Renderer>().enabled = false;
        }
    }

    void MakeScreenShotInstant()
    {
        MakeScreenShot();
    }

    void MakeScreenShotAfterUpdate()
    {
        StartCoroutine(GrabScreenAfterUpdate());
    }

    /// <summary>
    /// The callback is nulled after use, so it fires once per request. If two requests overlap, the
    /// first coroutine invokes the newer callback and the second coroutine finds it null.
    /// </summary>
    IEnumerator GrabScreenAfterUpdate()
    {
        yield return null;
        MakeScreenShot();
        if(screenShotCallback!=null)
            screenShotCallback(valueField);
        screenShotCallback = null;
    }

    void MakeScreenShot()
    {
    }
}
