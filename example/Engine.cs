// The start's stand-in for the Unity engine's player, not a second engine: it builds the scenes in
// code (no scene files, no art), runs the frames and takes the player's actions as typed lines.
// No rendering and no rotation physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Engine
{
	public const float FIXED_STEP = 0.02f;
	// The finish lies this far ahead of the ship along its up direction, the same in every stage.
	public const float FINISH_DISTANCE = 10f;

	public int scene;
	public bool quit;
	readonly TextWriter output;
	readonly HashSet<Collider2D> touching = new HashSet<Collider2D> ();
	float fixedTime;

	// Starts the game: the saved values are read back and the title scene is loaded.
	public Engine (TextWriter output)
	{
		this.output = output;
		Time.time = 0f;
		Time.timeScale = 1f;
		Application.quitting = false;
		game_data.SELECT_STAGE = 0;
		PlayerPrefs.Load ();
		Load (0);
	}

	void Load (int index)
	{
		GameObject.scene.Clear ();
		touching.Clear ();
		scene = index;
		output.WriteLine ("loaded scene " + index);

		GameObject camera = new GameObject ("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3 (0f, 0f, -10f);
		camera.AddComponent (typeof (Camera));
		// The music plays on awake.
		((AudioSource)camera.AddComponent (typeof (AudioSource))).Play ();
		new GameObject ("click_sound").AddComponent (typeof (AudioSource));

		if (index == 0) {
			Add ("game_data", typeof (game_data));
			Add ("title", typeof (title));
		} else if (index == game_data.STAGE_SELECT_SCENE_INDEX_NUM) {
			Add ("stage_select", typeof (stage_select));
		} else {
			GameObject ship = Add ("ship", typeof (ship_player));
			ship.AddComponent (typeof (Rigidbody2D));
			ship.AddComponent (typeof (AudioSource));
			foreach (string side in new string[] { "booster_L", "booster_R" }) {
				GameObject booster = Child (ship, side);
				Child (booster, "flame_front").AddComponent (typeof (Renderer));
				Child (booster, "flame_rear").AddComponent (typeof (Renderer));
			}
			camera.AddComponent (typeof (camera));
			GameObject finish = new GameObject ("finish");
			finish.tag = "Finish";
			finish.AddComponent (typeof (Collider2D));
			finish.transform.position = ship.transform.up * FINISH_DISTANCE;
		}
		Send ("Start");
	}

	// An object with the script, whose public Button, Text, Image and Slider fields are filled as the
	// inspector would, each with a new object named after the field.
	GameObject Add (string name, Type script)
	{
		GameObject gameObject = new GameObject (name);
		Component behaviour = gameObject.AddComponent (script);
		foreach (FieldInfo field in script.GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			if (field.FieldType == typeof (Button[])) {
				Button[] buttons = (Button[])field.GetValue (behaviour);
				for (int ii = 0; ii < buttons.Length; ii++) {
					buttons [ii] = (Button)new GameObject (field.Name + (ii + 1)).AddComponent (typeof (Button));
					// Children 1 to 3 are the medal markers.
					for (int child = 0; child < 4; child++) {
						Child (buttons [ii].gameObject, "marker" + child);
					}
				}
			} else if (field.FieldType.Namespace == "UnityEngine.UI") {
				field.SetValue (behaviour, new GameObject (field.Name).AddComponent (field.FieldType));
			}
		}
		return gameObject;
	}

	static GameObject Child (GameObject parent, string name)
	{
		GameObject child = new GameObject (name);
		child.transform.SetParent (parent.transform);
		return child;
	}

	List<MonoBehaviour> Behaviours ()
	{
		List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		foreach (GameObject gameObject in GameObject.scene) {
			if (gameObject.activeInHierarchy) {
				foreach (Component component in gameObject.components) {
					if (component is MonoBehaviour) {
						behaviours.Add ((MonoBehaviour)component);
					}
				}
			}
		}
		return behaviours;
	}

	void Send (string message, params object[] args)
	{
		foreach (MonoBehaviour behaviour in Behaviours ()) {
			Call (behaviour, message, args);
		}
	}

	static void Call (MonoBehaviour behaviour, string message, params object[] args)
	{
		MethodInfo method = behaviour.GetType ().GetMethod (message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (method != null) {
			method.Invoke (behaviour, args);
		}
	}

	// One frame at the game's frame rate: the physics steps that the scaled time so far holds, then
	// the frame's scaled time, then Update, so a pause in a physics step holds this frame's time.
	public void Frame ()
	{
		for (; fixedTime >= FIXED_STEP; fixedTime -= FIXED_STEP) {
			Send ("FixedUpdate");
			Physics ();
		}
		float delta = Time.timeScale / Application.targetFrameRate;
		Time.time += delta;
		fixedTime += delta;
		Send ("Update");
		EndFrame ();
	}

	// Each body gains the forces added in this step (mass 1) and moves; coming within 1 unit of a
	// collider sends OnTriggerEnter2D to the body's behaviours.
	void Physics ()
	{
		foreach (GameObject gameObject in GameObject.scene.ToArray ()) {
			Rigidbody2D body = gameObject.GetComponent<Rigidbody2D> ();
			if (body == null) {
				continue;
			}
			body.velocity = new Vector2 (body.velocity.x + body.force.x * FIXED_STEP, body.velocity.y + body.force.y * FIXED_STEP);
			body.force = Vector2.zero;
			Vector3 position = gameObject.transform.position;
			gameObject.transform.position = position = new Vector3 (position.x + body.velocity.x * FIXED_STEP, position.y + body.velocity.y * FIXED_STEP, position.z);
			foreach (GameObject other in GameObject.scene.ToArray ()) {
				Collider2D collider = other.GetComponent<Collider2D> ();
				if (collider == null) {
					continue;
				}
				float dx = other.transform.position.x - position.x, dy = other.transform.position.y - position.y;
				if (dx * dx + dy * dy > 1f) {
					touching.Remove (collider);
				} else if (touching.Add (collider)) {
					foreach (Component component in gameObject.components) {
						if (component is MonoBehaviour) {
							Call ((MonoBehaviour)component, "OnTriggerEnter2D", collider);
						}
					}
				}
			}
		}
	}

	void EndFrame ()
	{
		Input.released.Clear ();
		if (Application.quitting) {
			quit = true;
			output.WriteLine ("quit");
		} else if (Application.levelToLoad >= 0) {
			int index = Application.levelToLoad;
			Application.levelToLoad = -1;
			Load (index);
		}
	}

	// One typed action; an unknown or malformed line is said to be unknown and skipped.
	public void Do (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words [0]) {
			case "click":
				Click (words [1], words.Length > 2 ? int.Parse (words [2]) : 0);
				return;
			case "slide":
				Slider slider = (Slider)Field ("m_pkSlider_" + words [1]);
				if (slider.enabled && slider.gameObject.activeInHierarchy) {
					slider.value = float.Parse (words [2]);
				}
				return;
			case "key":
				Input.released.Add (Enum.Parse<KeyCode> (words [1]));
				Frame ();
				return;
			case "wait":
				for (int frames = (int)Math.Round (float.Parse (words [1]) * Application.targetFrameRate); frames > 0 && !quit; frames--) {
					Frame ();
				}
				return;
			case "minimize":
			case "restore":
				Send ("OnApplicationPause", words [0] == "minimize");
				return;
			case "show":
				Show ();
				return;
			}
		} catch (Exception e) when (!(e is TargetInvocationException)) {
		}
		output.WriteLine ("unknown: " + line);
	}

	// The scene's behaviour with a public field of that name, or null.
	MonoBehaviour Owner (string field)
	{
		return Behaviours ().Find (behaviour => behaviour.GetType ().GetField (field) != null);
	}

	object Field (string name)
	{
		MonoBehaviour owner = Owner (name);
		return owner.GetType ().GetField (name).GetValue (owner);
	}

	// Presses the button in field m_pkButton_NAME (the Nth of an array) while it is active and
	// enabled, by calling the handler that its OnClick names.
	void Click (string name, int number)
	{
		object field = Field ("m_pkButton_" + name);
		Button button = number > 0 ? ((Button[])field) [number - 1] : (Button)field;
		if (button.enabled && button.gameObject.activeInHierarchy) {
			Call (Owner ("m_pkButton_" + name), "Button" + name.Replace ("_", "") + "OnClick", number > 0 ? new object[] { number } : new object[0]);
			EndFrame ();
		}
	}

	// What the screen shows.
	void Show ()
	{
		output.WriteLine ("scene " + scene);
		foreach (GameObject gameObject in GameObject.scene) {
			if (!gameObject.activeInHierarchy) {
				continue;
			}
			foreach (Component component in gameObject.components) {
				string name = gameObject.name;
				if (component is Text) {
					output.WriteLine ("text " + name + ": " + ((Text)component).text);
				} else if (component is Image) {
					output.WriteLine ("image " + name);
				} else if (component is Button) {
					string markers = "";
					for (int child = 1; child < gameObject.transform.childCount; child++) {
						markers += gameObject.transform.GetChild (child).gameObject.activeSelf ? " " + child : "";
					}
					output.WriteLine ("button " + name + (((Button)component).enabled ? "" : " disabled") + (gameObject.transform.childCount > 0 ? " medals:" + markers : ""));
				} else if (component is Slider) {
					output.WriteLine ("slider " + name + " " + ((Slider)component).value + (((Slider)component).enabled ? "" : " disabled"));
				} else if (component is Renderer && ((Renderer)component).enabled) {
					output.WriteLine ("flame " + gameObject.transform.parent.gameObject.name + "/" + name + " scale " + gameObject.transform.localScale.x);
				} else if (component is Rigidbody2D) {
					output.WriteLine ("ship at " + gameObject.transform.position.x.ToString ("F2") + ", " + gameObject.transform.position.y.ToString ("F2"));
				} else if (component is AudioSource) {
					output.WriteLine ("audio " + name + (((AudioSource)component).isPlaying ? " playing" : " stopped") + " volume " + ((AudioSource)component).volume);
				}
			}
		}
		output.WriteLine ("banner " + (title.banner_admob == null ? "none" : title.banner_admob.ToString ()));
	}
}
