using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part, which Unity's editor and player do in the game: builds the one scene in code,
/// wired as the inspector would, runs the player loop and takes a player's commands.
/// </summary>
public static class Game
{
	static readonly string[] shown = { "_MainMenu", "car1", "c1", "nextbtn", "selectbtn", "soundon", "bg", "sun", "playercamera" };
	static Dictionary<string, string> screen = new Dictionary<string, string>();

	public static MenuManager Build()
	{
		PlayerLoop.Reset();
		screen.Clear();
		GameObject manager = new GameObject("MenuManager");
		MenuManager menu = manager.AddComponent<MenuManager>();
		menu._PlayButton = manager.AddComponent<PlayButton>();
		menu._NumberLevels = 30;
		menu._LevelButtonPrefab = LevelButton();
		menu._MotorCyclePrefab = menu._MotoPrefab = Vehicle("Moto", 20);
		menu._MotoPrefab1 = Vehicle("Moto1", 25);
		menu._MotoPrefab2 = Vehicle("Moto2", 30);
		menu._MotoPrefab3 = Vehicle("Moto3", 35);
		menu._ATVGhostPrefab = Prefab("Ghost");
		menu.playercamera = new GameObject("playercamera");
		menu._CameraShake = menu.playercamera.AddComponent<CameraShake>();
		for(int i = 1; i <= 30; i++)
		{
			Resources.Add("Level" + i, Level(i));
		}
		// Every other field gets a plain object of its own name: panels, labels, audio, clips and materials.
		foreach(FieldInfo field in typeof(MenuManager).GetFields())
		{
			if(field.IsStatic || field.GetValue(menu) != null)
				continue;
			object value = null;
			if(field.FieldType == typeof(GameObject))
				value = new GameObject(field.Name);
			else if(typeof(Component).IsAssignableFrom(field.FieldType))
				value = new GameObject(field.Name).AddComponent(field.FieldType);
			else if(typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
				value = System.Activator.CreateInstance(field.FieldType);
			if(value is UnityEngine.Object)
				((UnityEngine.Object)value).name = field.Name;
			if(value is GameObject)
				((GameObject)value).SetActive(System.Array.IndexOf(shown, field.Name) >= 0);
			if(value != null)
				field.SetValue(menu, value);
		}
		menu._LevelButtonsContainer.transform.SetParent(menu._LevelSelect1.transform, false);
		menu._LevelButtonsContainer2.transform.SetParent(menu._LevelSelect2.transform, false);
		menu._LevelButtonsContainer3.transform.SetParent(menu._LevelSelect3.transform, false);
		foreach(GameObject container in Containers(menu))
		{
			container.SetActive(true);
		}
		menu._GameScreen1.AddComponent<CanvasGroup>();
		menu.bg.AddComponent<Renderer>().material = new Material();
		menu.bg.AddComponent<TextureScroller>();
		menu._MusicAudioSource.volume = 0;
		return menu;
	}

	static GameObject[] Containers(MenuManager menu)
	{
		return new GameObject[] { menu._LevelButtonsContainer, menu._LevelButtonsContainer2, menu._LevelButtonsContainer3 };
	}

	// A prefab is kept inactive; Instantiate activates its copies.
	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}

	static GameObject Child(GameObject parent, string name, float x, float y)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		child.transform.localPosition = new Vector3(x, y);
		return child;
	}

	static GameObject Box(GameObject owner, string tag, float width, float height, bool trigger)
	{
		owner.tag = tag;
		BoxCollider box = owner.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 1);
		box.isTrigger = trigger;
		return owner;
	}

	static GameObject LevelButton()
	{
		GameObject button = Prefab("LevelButton");
		LevelButtonScript script = button.AddComponent<LevelButtonScript>();
		script.unlockimg = button.AddComponent<Image>().sprite = new Sprite { name = "unlocked" };
		script.lockimg = new Sprite { name = "locked" };
		Child(button, "Text", 0, 0).AddComponent<Text>();
		return button;
	}

	// The vehicle: a body with the rider above it and the rear wheel below; they differ in power.
	static GameObject Vehicle(string name, float power)
	{
		GameObject vehicle = Box(Prefab(name), "Player", 2, 1, false);
		vehicle.AddComponent<Rigidbody>();
		Motorcycle_Controller controller = vehicle.AddComponent<Motorcycle_Controller>();
		controller.body = vehicle;
		controller.power = power;
		controller.rearWheel = Child(vehicle, "RearWheel", -0.8f, -0.5f);
		controller.rearWheel.AddComponent<Rigidbody>();
		Box(Child(vehicle, "Rider", 0, 1.5f), "Untagged", 0.5f, 1, true).AddComponent<BodyTrigger>();
		return vehicle;
	}

	// Along x from the Start at 0: a bonus at 10, the checkpoint at 20, a bonus at 30, the lift at 40,
	// the platform from 44 to 48 and the Finish at 60, over the ground.
	static GameObject Level(int number)
	{
		GameObject level = Prefab("Level" + number);
		level.tag = "Level";
		Child(level, "Start", 0, 1);
		Box(Child(level, "Ground", 40, -1), "Ground", 100, 1.6f, false);
		Box(Child(Child(level, "Bonus1", 10, 1), "BonusTrigger", 0, 0), "Bonus", 1, 10, true).AddComponent<SendCollisionToParent>();
		Box(Child(level, "Checkpoint", 20, -1), "CheckPoint", 1, 10, true).AddComponent<CheckPoint>();
		Box(Child(Child(level, "Bonus2", 30, 1), "BonusTrigger", 0, 0), "Bonus", 1, 10, true).AddComponent<SendCollisionToParent>();
		Box(Child(Child(level, "Lift", 40, 1), "LiftTrigger", 0, 0), "animobject", 1, 10, true).transform.parent.gameObject.AddComponent<Animator>().enabled = false;
		Box(Child(Child(level, "Platform", 46, 1), "PlatformTrigger", 0, 0), "moveforward", 4, 10, true).transform.parent.gameObject.AddComponent<Animator>().enabled = false;
		Box(Child(level, "Finish", 60, 1), "Finish", 1, 10, true);
		return level;
	}

	/// <summary>Runs one command, then the player loop for a moment, and prints what changed on screen.</summary>
	public static void Run(string command)
	{
		MenuManager menu = MenuManager.Instance;
		string[] words = command.Trim().Split(' ');
		float seconds = 0.2f;
		switch(words[0])
		{
			case "":
				return;
			case "wait":
				seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
				break;
			case "hold":
				Input.Hold(Key(words[1]));
				break;
			case "release":
				Input.Release(Key(words[1]));
				break;
			case "press":
			case "tap":
				KeyCode key = words[0] == "tap" ? KeyCode.Mouse0 : Key(words[1]);
				Input.Hold(key);
				PlayerLoop.RunFrame();
				Input.Release(key);
				break;
			case "level":
				foreach(GameObject container in Containers(menu))
				{
					foreach(Transform button in container.transform)
					{
						if(container.activeInHierarchy && button.GetComponent<LevelButtonScript>().LevelName == int.Parse(words[1]))
							button.GetComponent<LevelButtonScript>().LoadLevel();
					}
				}
				break;
			default:
				MethodInfo handler = typeof(MenuManager).GetMethod(words[0], System.Type.EmptyTypes);
				if(handler == null)
				{
					System.Console.WriteLine("No such command: " + words[0]);
					return;
				}
				handler.Invoke(menu, null);
				break;
		}
		// Changes show every half second of a wait.
		for(int frame = 1; frame <= Mathf.RoundToInt(seconds / PlayerLoop.frameTime); frame++)
		{
			PlayerLoop.RunFrame();
			if(frame % 25 == 0)
				Print();
		}
		Print();
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)System.Enum.Parse(typeof(KeyCode), name, true);
	}

	// Panels shown and hidden, label texts, on a level page each button's number and lock, and the ghost.
	static void Print()
	{
		MenuManager menu = MenuManager.Instance;
		Dictionary<string, string> now = new Dictionary<string, string>();
		foreach(FieldInfo field in typeof(MenuManager).GetFields())
		{
			object value = field.GetValue(menu);
			if(value is GameObject)
				now[field.Name] = ((GameObject)value).activeInHierarchy ? "shown" : "hidden";
			if(value is Text)
				now[field.Name] = "\"" + ((Text)value).text + "\"";
		}
		foreach(GameObject container in Containers(menu))
		{
			foreach(Transform button in container.transform)
			{
				LevelButtonScript script = button.GetComponent<LevelButtonScript>();
				if(container.activeInHierarchy && script)
					now["levels"] = (now.ContainsKey("levels") ? now["levels"] + " " : "") + script.LevelName + (button.GetComponent<Image>().sprite == script.lockimg ? "(locked)" : "");
			}
		}
		GameObject ghost = GameObject.Find("Ghost");
		now["ghost"] = ghost ? "at x " + Mathf.RoundToInt(ghost.transform.position.x) : "hidden";
		foreach(KeyValuePair<string, string> entry in now)
		{
			string before;
			if(!screen.TryGetValue(entry.Key, out before))
				before = entry.Value.StartsWith("\"") ? "\"\"" : "hidden";
			if(entry.Value != before)
				System.Console.WriteLine(entry.Key + ": " + entry.Value);
		}
		screen = now;
	}
}
