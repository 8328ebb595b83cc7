/*
 * Scrolls the renderer's main texture horizontally at a constant rate.
 */
using UnityEngine;

public class TextureScroller : MonoBehaviour  {

	public float scrollSpeed = 0.1f;

	void Update (){
		// Offset is elapsed time times speed, so at speed 0.1, ten seconds gives an offset of 1.0.
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2(Time.time * scrollSpeed, 0);
	}
}
