using UnityEngine;

public class ShaderToTexture : MonoBehaviour
{
    public ComputeShader shader;
    // Kept so it can be released when the component is destroyed.
    RenderTexture output;
    void RunShader()
    {
        int kern;
        kern = shader.FindKernel("CSMain");
        output = new RenderTexture(256, 256, 24);
        // Random write must be set before Create so the kernel can write to the texture.
        output.enableRandomWrite = true;
        output.Create();

        shader.SetTexture(kern, "Result", output);
        // Dispatches 32 by 32 thread groups. The area written depends on the kernel's group size.
        shader.Dispatch(kern, 32, 32, 1);
    }
    // Start is called before the first frame update
    void Start()
    {
        RunShader();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // Start has not run if the component stayed disabled.
        if (output != null)
        {
            output.Release();
        }
    }
}
