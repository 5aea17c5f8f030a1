/*
 * Runs every camera frame through the Hidden/BleedingColors shader, passing intensity as
 * _Intensity and shift as _ValueX. The pass runs even at zero intensity.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShaderEffect_BleedingColors : MonoBehaviour {
	Material material;
	public float intensity = 3f;
	public float shift = 0.5f;

	void Awake() {
		material = new Material(Shader.Find("Hidden/BleedingColors"));
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetFloat("_Intensity", intensity);
		material.SetFloat("_ValueX", shift);
		Graphics.Blit(source, destination, material);
	}

	void OnDestroy() {
		DestroyImmediate(material);
	}
}
