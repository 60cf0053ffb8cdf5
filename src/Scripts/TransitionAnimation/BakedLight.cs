/*
 * Publishes this transform's orientation as global shader values: three rows of a matrix and a
 * world-space direction. They are computed in Awake and again in any frame where the transform's
 * hasChanged flag is set.
 */
using UnityEngine;

public class BakedLight : MonoBehaviour
{
    private Matrix4x4 toLightMatrix;
    private Vector3 toLightDirection;
    private Transform cachedTransform;

    private Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = GetComponent<Transform>();
            }

            return cachedTransform;
        }
    }

    private Matrix4x4 ToLightMatrix
    {
        get
        {
            return toLightMatrix;
        }
        set
        {
            toLightMatrix = value;
            // Only the first three rows are sent, one vector each.
            Shader.SetGlobalVector("_toLightMatrix0", toLightMatrix.GetRow(0));
            Shader.SetGlobalVector("_toLightMatrix1", toLightMatrix.GetRow(1));
            Shader.SetGlobalVector("_toLightMatrix2", toLightMatrix.GetRow(2));
        }
    }

    private Vector3 ToLightDirection
    {
        get
        {
            return toLightDirection;
        }
        set
        {
            toLightDirection = value;
			Shader.SetGlobalVector("_toLightDirection", toLightDirection);
		}
	}

    private void UpdateToLightParameters()
    {
        Matrix4x4 worldToLocalMatrix = CachedTransform.worldToLocalMatrix;
        // Inverting worldToLocal gives localToWorld; this is then transposed and its third row
        // negated.
        worldToLocalMatrix = worldToLocalMatrix.inverse;
        worldToLocalMatrix = worldToLocalMatrix.transpose;
        worldToLocalMatrix.SetRow(2, -worldToLocalMatrix.GetRow(2));

        ToLightMatrix = worldToLocalMatrix;
        // This is the local back axis expressed in world space.
        ToLightDirection = CachedTransform.TransformDirection(Vector3.back);
    }

    private void Awake()
    {
        UpdateToLightParameters();
    }

    private void Update()
    {
        if (CachedTransform.hasChanged)
        {
            UpdateToLightParameters();
            // hasChanged is a single flag on the transform, so clearing it here also hides the
            // change from any other code that reads it.
            CachedTransform.hasChanged = false;
        }
    }
}
