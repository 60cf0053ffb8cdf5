/*
 * Renders one frame of an assigned camera into a texture, stores it on proCore, and shows it with
 * a share message. Instance or Start finds the "ScreenShot" object, caches its component and
 * deactivates it. UpdateInfo fills the UI from the texture proCore currently holds, clears
 * FinishScreenShot and activates the object. The next OnPostRender then captures once and
 * schedules HideCamera to deactivate the object 0.2 s later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScreenShotCamera : MonoBehaviour
{
    [SerializeField] Camera m_camera = null;
    [SerializeField] RawImage m_background = null;
    [SerializeField] Text m_infoText = null;

    static ScreenShotCamera m_instance = null;

    public static ScreenShotCamera Instance
    {
        get
        {
            if (null == m_instance)
            {
                var obj = GameObject.Find("ScreenShot");
                if (null != obj)
                {
                    m_instance = obj.GetComponent<ScreenShotCamera>();
                    obj.SetActive(false);
                }
            }

            return m_instance;
        }
    }

    void Start()
    {
        if (null == m_instance)
        {
            m_instance = gameObject.GetComponent<ScreenShotCamera>();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Guards OnPostRender so each UpdateInfo leads to only one capture.
    /// </summary>
    public bool FinishScreenShot = false;

    public void UpdateInfo()
    {
        if (null != proCore.lastScreenShotTexture && null != m_background)
            m_background.texture = proCore.lastScreenShotTexture;

        if (null != m_infoText)
            m_infoText.text = SingletonMonoBehaviour<DRAROLIXScreenShotManager>.Instance.GetShareMsg();

        // Cancels a pending hide so a new capture is not deactivated by an earlier one; stopping
        // by name works because HideCamera is started by name.
        StopCoroutine("HideCamera");
        FinishScreenShot = false;
        gameObject.SetActive(true);
    }

    IEnumerator OnPostRender()
    {
        if (!FinishScreenShot)
        {
            m_camera.Render();
            RenderTexture RT = m_camera.targetTexture;
            // ReadPixels copies from RenderTexture.active, so the camera's target is made active
            // for the read and then cleared again.
            RenderTexture.active = RT;
            Texture2D capturedTexture = new Texture2D(RT.width, RT.height);
            capturedTexture.ReadPixels(new Rect(0, 0, RT.width, RT.height), 0, 0);
            capturedTexture.Apply();
            RenderTexture.active = null;
            proCore.lastScreenShotTexture = capturedTexture;
            FinishScreenShot = true;
            StartCoroutine("HideCamera");
        }
        yield return null;
    }

    IEnumerator HideCamera()
    {
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);
    }
}
