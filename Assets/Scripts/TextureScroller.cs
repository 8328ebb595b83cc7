using UnityEngine;

[System.Serializable]
public class TextureScroller : MonoBehaviour  {

	public float scrollSpeed;

	public TextureScroller()  {
		scrollSpeed = 0.1f;
	}

	public virtual void  Update (){
		// Offset comes from total elapsed time; at 0.1, ten seconds scrolls one full width.
		float num = (Time.time * scrollSpeed);
		Renderer component = GetComponent<Renderer>();
		Material material = component.material;
		Vector2 vector = new Vector2(num,0);
		material.mainTextureOffset= vector;
	}
}
