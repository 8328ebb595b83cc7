using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Records each ride, keeps it under PlayerPrefs "recording" and plays the kept ride back as a ghost.
/// </summary>
public class PlayButton : MonoBehaviour
{
	private bool _Recording = false;
	private string _Ride = "";
	private GameObject _Ghost = null;

	private void Update()
	{
		if(_Recording && Motorcycle_Controller.Instance != null)
		{
			Vector3 position = Motorcycle_Controller.Instance.body.transform.position;
			_Ride += position.x.ToString(CultureInfo.InvariantCulture) + " " + position.y.ToString(CultureInfo.InvariantCulture) + ";";
		}
	}

	public void StartRecording()
	{
		_Ride = "";
		_Recording = true;
	}

	public void StopRecording()
	{
		if(_Recording)
		{
			PlayerPrefs.SetString("recording", _Ride);
			PlayerPrefs.Save();
		}
		_Recording = false;
	}

	public void StartPlay()
	{
		StopCoroutine("Play");
		if(_Ghost)
		{
			Destroy(_Ghost);
		}
		if(PlayerPrefs.HasKey("recording"))
		{
			StartCoroutine("Play");
		}
	}

	// The ghost takes one recorded position a frame and goes when the ride ends.
	private IEnumerator Play()
	{
		_Ghost = Instantiate(MenuManager.Instance._ATVGhostPrefab);
		foreach(string point in PlayerPrefs.GetString("recording").Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] xy = point.Split(' ');
			_Ghost.transform.position = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
			yield return null;
		}
		Destroy(_Ghost);
	}
}
