/*
 * Post-processes the camera image through the Hidden/BWDiffuse shader, passing intensity as
 * _bwBlend. The material is created in Awake and destroyed in OnDestroy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BWEffect : MonoBehaviour
{
    Material material;
    public float intensity;

    void Awake()
    {
        material = new Material(Shader.Find("Hidden/BWDiffuse"));
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // At zero the frame is copied unchanged and the shader pass is skipped.
        if (intensity == 0)
        {
            Graphics.Blit(source, destination);
            return;
        }

        material.SetFloat("_bwBlend", intensity);
        Graphics.Blit(source, destination, material);
    }

    void OnDestroy()
    {
        DestroyImmediate(material);
    }

}
