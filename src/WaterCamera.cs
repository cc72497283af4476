/*
 * Runs the camera's image through the water material, or copies it unchanged when no material is
 * set; it also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WaterCamera : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (this.waterMaterial)
		{
			Graphics.Blit(source, destination, this.waterMaterial);
			return;
		}
		Graphics.Blit(source, destination);
	}

	public Material waterMaterial;
}
