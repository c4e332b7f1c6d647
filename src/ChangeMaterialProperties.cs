/*
 * On Awake, replaces the renderer's materials with lowDevicesMaterials, using the plain or the
 * skinned mesh renderer as isSkinnedMesh selects.
 */
using UnityEngine;

public class ChangeMaterialProperties : MonoBehaviour
{
    public Material[] lowDevicesMaterials;
    Renderer myRenderer;
    SkinnedMeshRenderer mySkinnedMeshRenderer;
    public bool isSkinnedMesh = false;

    void Awake()
    {
        if (!isSkinnedMesh)
        {
            myRenderer = renderer;

            // The swap happens only when the array length matches the renderer's material count,
            // so each slot is replaced one for one; a mismatch keeps the existing materials.
            if (myRenderer != null && lowDevicesMaterials != null && lowDevicesMaterials.Length == myRenderer.materials.Length)
            {
                myRenderer.materials = lowDevicesMaterials;
            }

        } else
        {
            mySkinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();

            if (mySkinnedMeshRenderer != null && lowDevicesMaterials != null && lowDevicesMaterials.Length == mySkinnedMeshRenderer.materials.Length)
            {
                mySkinnedMeshRenderer.materials = lowDevicesMaterials;
            }
        }
    }
}
