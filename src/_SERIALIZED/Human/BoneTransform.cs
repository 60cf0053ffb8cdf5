/*
 * Serializable record naming a humanoid bone and its slash-separated path from the animator root.
 * The bone is found by walking children name by name and cached until the root changes.
 */
using UnityEngine;

[System.Serializable]
public class BoneTransform
{
    public HumanBodyBones boneType;
    public string bonePath;

    Transform animator;
    Transform bone;

    public Transform Animator
    {
        // Re-resolves only when a different root is set; a null root with a non-empty path makes
        // the search throw.
        set
        {
            if (animator != value)
            {
                animator = value;
                bone = BoneTransform.SearchTransformWithPath(animator, bonePath);
            }
        }
    }

    public Transform transform
    {
        // Retries the lookup on read when no bone is cached but a root is set, so a bone created
        // later can still be found.
        get
        {
            if (bone.IsNull() && !animator.IsNull())
            {
                bone = BoneTransform.SearchTransformWithPath(animator, bonePath);
            }
            return bone;
        }
    }

    /// <summary>
    /// Walks the path one segment per level, taking the first direct child with that exact name.
    /// For example, "Hips/Spine" finds the root's child Hips, then Hips' child Spine. An empty path
    /// or any unmatched segment returns null.
    /// </summary>
    public static Transform SearchTransformWithPath(Transform root, string path)
    {
        Transform result = null;
        if (!string.IsNullOrEmpty(path))
        {

            string[] names = path.Split('/');

            Transform prevTransform = root;

            for (int i = 0; i < names.Length; i++)
            {
                Transform t = null;
                string name = names[i];
                for (int j = 0; j < prevTransform.childCount; j++)
                {
                    Transform child = prevTransform.GetChild(j);
                    if (child.name.Equals(name))
                    {
                        t = child;
                        break;
                    }
                }

                if (t == null)
                {
                    break;
                }
                prevTransform = t;
                // Only the last segment's match becomes the result, so a partial match never
                // returns an intermediate transform.
                if (i == names.Length - 1)
                {
                    result = prevTransform;
                }
            }
        }
        return result;
    }
}
