/*
 * Leaderboard avatar drawn on a MeshRenderer. It lazily caches the renderer, its own transform and
 * the LeaderboardManager singleton. It scales itself to fill a layout cell and shows either a
 * given texture or the manager's default avatar.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class GUIUserAvatar : MonoBehaviour, ILayoutCellHandler
{
    #region Caches

    /// <summary>
    /// Looked up on first access and fetched again while the stored value is null.
    /// </summary>
    LeaderboardManager cachedManager;
    LeaderboardManager CachedManager 
    {
        get
        {
            if (cachedManager == null)
                cachedManager = SingletonMonoBehaviour<LeaderboardManager>.Instance;
            return cachedManager;
        }
    }

    MeshRenderer avatarRenderer;
    public MeshRenderer AvatarRenderer 
    {
        get
        {
            if (avatarRenderer == null)
                avatarRenderer = GetComponent<MeshRenderer>();
            return avatarRenderer;
        }
    }

    Transform cachedTransform;
    Transform CachedTransform 
    {
        get
        {
            if (cachedTransform == null)
                cachedTransform = transform;
            return cachedTransform;
        }
    }
    #endregion
    
    public void RepositionForCell(LayoutCellInfo info)
    {
        // Width and height come from the cell rect; a z scale of 0 flattens the mesh.
        CachedTransform.localScale = new Vector3(info.cellRect.width, info.cellRect.height, 0);
    }

    public void UpdateAvatarTexture(Texture t)
    {
        // Reading Renderer.material gives this renderer its own material instance, so other
        // avatars are unaffected.
        AvatarRenderer.material.mainTexture = t;
    }

    public void SetDefaultAvatar()
    {
        AvatarRenderer.material.mainTexture = CachedManager.DefaultAvatar;
    }
}
