/*
 * Computes an axis-aligned box around a GameObject's meshes or colliders, with the box centre
 * expressed relative to the object's position rather than in world space.
 */
using UnityEngine;
using System.Collections.Generic;

public static class BoundsDataManager
{
    static readonly System.Type MESH_RENDER_TYPE = typeof(MeshRenderer);
    static readonly System.Type SKINNED_MESH_RENDER_TYPE = typeof(SkinnedMeshRenderer);

    public static Bounds MeshRenderBounds(GameObject go, bool deep = true)
    {
        var bounds = new Bounds(Vector3.zero, Vector3.zero);

        var flag = false;

        var renders = new List<Renderer>();

        if (deep == true)
        {
            go.FindComponentsInChildren(ref renders);
        }
        else
        {
            go.GetComponentsInChildren(true, renders);
        }

        foreach (var render in renders)
        {
            var render_type = render.GetType();

            // Only exact MeshRenderer types pass, plus SkinnedMeshRenderers that are active in the
            // hierarchy; subclasses and other renderer kinds are skipped.
            if (render_type != MESH_RENDER_TYPE && (render_type != SKINNED_MESH_RENDER_TYPE || render.gameObject.activeInHierarchy == false))
                continue;

            var tmRender = render.GetComponent<tmTextureRenderBase>();

            // The first match replaces the zero box instead of being encapsulated, so the origin
            // is not pulled into the result.
            if (flag == false)
            {
                flag = true;
                bounds = tmRender == null ? render.bounds : (tmRender.Mesh == null ? new Bounds(Vector3.zero, Vector3.zero) : tmRender.Mesh.bounds);
            }
            else
            {
                var tmp = tmRender == null ? render.bounds : (tmRender.Mesh == null ? new Bounds(Vector3.zero, Vector3.zero) : tmRender.Mesh.bounds);
                bounds.Encapsulate(tmp);
            }
        }

        // With no match the result is a zero-size box centred at minus the object's position.
        bounds.center -= go.transform.position;
        return bounds;
    }

    public static Bounds CollidersBounds(GameObject go)
    {
        var bounds = new Bounds(Vector3.zero, Vector3.zero);

        var flag = false;
        var render_list = go.GetComponentsInChildren<Collider>();

        foreach (var render in render_list)
        {
            if (flag == false)
            {
                flag = true;
                bounds = render.bounds;
            }
            else
            {
                bounds.Encapsulate(render.bounds);
            }
        }

        // Unlike the mesh version, an empty collider set yields a zero box at the origin.
        if (flag == true)
        {
            bounds.center -= go.transform.position;
        }

        return bounds;
    }
}
