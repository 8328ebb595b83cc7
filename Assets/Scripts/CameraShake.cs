using System.Collections;
using UnityEngine;

/// <summary>
/// On the camera: shakes it about its place for a while, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public void DoShake(float duration)
	{
		StartCoroutine(Shake(duration));
	}

	private IEnumerator Shake(float duration)
	{
		Vector3 place = transform.localPosition;
		for(float t = 0; t < duration; t += Time.deltaTime)
		{
			transform.localPosition = place + Random.insideUnitSphere * 0.3f;
			yield return null;
		}
		transform.localPosition = place;
	}
}
