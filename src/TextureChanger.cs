using UnityEngine;

/// <summary>
/// Paints a car: sits on the car's body and puts a paint texture from Resources on the body's
/// renderer.
/// </summary>
public class TextureChanger : MonoBehaviour {

	public void SetTexture(string path) {
		Texture2D texture = Resources.Load<Texture2D>(path);
		Renderer body = GetComponent<Renderer>();
		if (texture != null && body != null)
			body.material.mainTexture = texture;
	}
}
