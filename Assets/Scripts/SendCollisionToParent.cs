using UnityEngine;

/// <summary>
/// On a bonus pickup's trigger: the player's touch counts once and goes to the parent, the pickup,
/// which is switched off. MenuManager turns the count into score.
/// </summary>
public class SendCollisionToParent : MonoBehaviour
{
	public static int count = 0;
	public static bool countbool = false;

	private void OnTriggerEnter(Collider other)
	{
		if(other.transform.root.tag == "Player" && transform.parent.gameObject.activeSelf)
		{
			count++;
			countbool = true;
			transform.parent.gameObject.SetActive(false);
		}
	}
}
