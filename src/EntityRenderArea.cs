/*
 * At start, clones the entity's mouse collision area under the same Areas node, enlarges the clone
 * and enables its mesh renderer. It then removes the mesh renderer and filter from the original,
 * so only the clone draws. The clone's renderer answers IsVisible, and Activate sets its game
 * object active again.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(EntityMain))]
public class EntityRenderArea : MonoBehaviour
{
    EntityMain entityMain;
    GameObject areaGO;
    Renderer render;

    public virtual void Start()
    {
        Transform areas = transform.Find("EntityCommonAtts/Areas");
        Transform go = areas.Find("MouseCollisionArea");

        areaGO = (GameObject)Instantiate(go.gameObject, areas.position, areas.rotation);

        Transform areaT = areaGO.transform;
        areaT.parent = areas;

        var scale = areaT.localScale;
        // Each axis is multiplied by 2.5 × 0.5, so a scale of 2 becomes 2.5.
        scale.x = areaT.localScale.x * 2.5f * 0.5f;
        areaT.localScale = scale;

        scale = areaT.localScale;
        scale.y = areaT.localScale.y * 2.5f * 0.5f;
        areaT.localScale = scale;

        scale = areaT.localScale;
        scale.z = areaT.localScale.z * 2.5f * 0.5f;
        areaT.localScale = scale;

        render = (Renderer)areaGO.GetComponent(typeof(Renderer));

        MeshRenderer mr = (MeshRenderer)areaGO.GetComponent(typeof(MeshRenderer));
        mr.enabled = true;

        MeshRenderer go_renderer = (MeshRenderer)go.GetComponent(typeof(MeshRenderer));
        Destroy(go_renderer);

        MeshFilter go_filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
        Destroy(go_filter);
    }

    public virtual bool IsVisible()
    {
        return render.isVisible;
    }

    public virtual void Activate()
    {
        render.gameObject.active = true;
    }

    public virtual void Main()
    {
    }
}
