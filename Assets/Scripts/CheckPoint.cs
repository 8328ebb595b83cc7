using UnityEngine;

/// <summary>
/// On a checkpoint's trigger: when the player passes, saves this checkpoint and the run time, from
/// where MenuManager restarts the level after a crash.
/// </summary>
public class CheckPoint : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if(other.transform.root.tag == "Player")
		{
			PlayerPrefs.SetString("CheckPoint" + MenuManager.Instance._LevelNumber, name);
			PlayerPrefs.SetFloat("CheckPointTime" + MenuManager.Instance._LevelNumber, MenuManager.Instance._LevelTimer);
			PlayerPrefs.Save();
		}
	}
}
