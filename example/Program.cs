// Host example: does the Unity player's part. It builds the scenes "Level" and "Level1" in code, as
// their scene files would hold them, loads one (the argument, else "Level"), and then plays it from
// commands typed one a line:
//   tap                       a frame with a new touch in the lower part of the screen
//   tap top                   a frame with a new touch in the top 20%
//   wait N                    N frames with no touch
//   click NAME.METHOD [ARG]   a UI button: the method of a component on the active object NAME
// After each command it prints what the screen would show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main (string [] args)
	{
		Start (args.Length > 0 ? args [0] : "Level");
		Show ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
			Show ();
		}
	}

	/// <summary>
	/// Registers the scenes and loads one, then runs its first frame.
	/// </summary>
	public static void Start (string sceneName)
	{
		SceneManager.builders ["Level"] = BuildLevel;
		SceneManager.builders ["Level1"] = BuildLevel1;
		SceneManager.LoadScene (sceneName);
		PlayerLoop.RunFrame ();
	}

	public static void Run (string line)
	{
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault ()) {
		case "tap":
			float y = words.Length > 1 && words [1] == "top" ? Screen.height * 0.9f : Screen.height * 0.5f;
			Input.touches = new [] { new Touch { phase = TouchPhase.Began, position = new Vector2 (0, y) } };
			PlayerLoop.RunFrame ();
			Input.touches = new Touch [0];
			break;
		case "wait":
			for (int i = int.Parse (words [1]); i > 0; i--) {
				PlayerLoop.RunFrame ();
			}
			break;
		case "click":
			Click (words [1], words.Length > 2 ? words [2] : null);
			PlayerLoop.RunFrame ();
			break;
		default:
			Console.WriteLine ("commands: tap, tap top, wait N, click NAME.METHOD [ARG]");
			break;
		}
	}

	static void Click (string target, string arg)
	{
		var names = target.Split ('.');
		var component = GameObject.Find (names [0])?.GetComponents<Component> ().FirstOrDefault (c => c.GetType ().GetMethod (names.Last ()) != null);
		if (component == null) {
			Console.WriteLine ("no " + target + " here");
			return;
		}
		var method = component.GetType ().GetMethod (names.Last ());
		method.Invoke (component, arg == null ? null : new [] { Convert.ChangeType (arg, method.GetParameters () [0].ParameterType) });
	}

	/// <summary>
	/// The texts on active objects, the menu's animation flags, the side that the monkey turns to, and
	/// the next boughs above it with their height over it.
	/// </summary>
	static void Show ()
	{
		Console.WriteLine (string.Join (" | ", Object.FindObjectsOfType<Text> ().Where (t => t.text != "").Select (t => t.gameObject.name + " " + t.text)));
		var menu = Object.FindObjectsOfType<Animator> () [0];
		Console.WriteLine ("menu: " + string.Join (" ", new [] { "Playing", "GameOver", "ShowShop", "Replay" }.Where (menu.GetBool)));
		var monkey = GameObject.Find ("Monkey").transform;
		Console.WriteLine ("monkey: " + (monkey.rotation.eulerAngles.y % 360 == 180 ? "left" : "right") + ", " + monkey.GetComponent<SpriteRenderer> ().sprite?.name);
		var boughs = Object.FindObjectsOfType<Collider2D> ().Select (c => c.transform.position).Where (p => p.y > monkey.position.y).OrderBy (p => p.y);
		Console.WriteLine ("boughs: " + string.Join (", ", boughs.Take (3).Select (p => Side (p.x) + " +" + (p.y - monkey.position.y).ToString ("0.00"))));
	}

	static string Side (float x) => x < -347 ? "left" : "right";

	static void BuildLevel ()
	{
		var gc = Scene<GameController> ();
		var monkey = gc.MonkusAnim.gameObject;
		monkey.AddComponent<MonkeyController> ();
		monkey.AddComponent<Collider2D> ().size = new Vector2 (0.6f, 0.6f);
		var sound = Make ("SoundManager");
		sound.AddComponent<AudioSource> ();
		sound.AddComponent<SoundManager> ().Sounds = new [] { new AudioClip { name = "GameOver" }, new AudioClip { name = "Flip" } };
		// Stacked 3.06 apart above the monkey, starting on its column.
		gc.goBough = Enumerable.Range (0, 6).Select (i => Bough (gc.MoveObject, i % 2 == 1, 294 + 3.06f * i).transform).ToArray ();
		gc.Boughs = gc.goBough.Select (b => b.GetComponent<SpriteRenderer> ()).ToArray ();
		gc.Trunks = new [] { gc.LastTreeTrunk, gc.nextTreeTrunk }.Select (t => t.GetComponent<SpriteRenderer> ()).ToArray ();
		gc.Ground = Enumerable.Range (0, 3).Select (i => Add<SpriteRenderer> ("Ground" + i)).ToArray ();
		gc.Background = Enumerable.Range (0, 3).Select (i => Add<SpriteRenderer> ("Background" + i)).ToArray ();
		gc.Ubergang = Add<SpriteRenderer> ("Ubergang");
		gc.txtBananasGameOver = Add<Text> ("txtBananasGameOver");
		gc.txtNewBananasGameOver = Add<Text> ("txtNewBananasGameOver");
		gc.txtMultiplikator = Add<Text> ("txtMultiplikator");
		gc.goEinstellungen = Make ("goEinstellungen");
		gc.btnSound = Add<Button> ("btnSound");
		gc.btnSound.image = gc.btnSound.gameObject.AddComponent<Image> ();
		gc.SoundSprites = new [] { new Sprite { name = "SoundOn" }, new Sprite { name = "SoundOff" } };
		gc.sldDarkness = Add<Slider> ("sldDarkness");
		gc.multiplikator = 1;
		var reloader = Add<LevelReloader> ("LevelReloader");
		reloader.scoreCounter = reloader.gameObject.AddComponent<ScoreCounter> ();
		reloader.scoreCounter.txtScore = Add<Text> ("txtScore");
		ShopItem ("MonkeyBrown", Item.ItemType.Monkey, 0, 0);
		ShopItem ("MonkeyGold", Item.ItemType.Monkey, 1, 500);
		ShopItem ("Jungle", Item.ItemType.Environment, 1, 1000);
	}

	static void BuildLevel1 ()
	{
		var gc = Scene<GameController1> ();
		// Prefabs are assets: out of the scene, they are only copied by Instantiate.
		gc.PrefabTreeTrunk = Trunk (null, 0);
		gc.PrefabBough = Bough (null, false, 0);
		Object.Destroy (gc.PrefabTreeTrunk);
		Object.Destroy (gc.PrefabBough);
		gc.goBough = Bough (gc.MoveObject, false, 296);
		gc.nextBoughAnkorLeft = gc.goBough.transform.GetChild (1);
		gc.nextBoughAnkorRight = gc.goBough.transform.GetChild (2);
	}

	/// <summary>
	/// Builds what both scenes hold, the monkey first so that its taps are read before the
	/// controller's, and fills the fields that both controllers have.
	/// </summary>
	static T Scene<T> () where T : Component, new()
	{
		var monkey = Make ("Monkey", null, -345.45f, 291);
		monkey.AddComponent<SpriteRenderer> ();
		dynamic gc = Add<T> (typeof (T).Name);
		gc.MonkusAnim = monkey.AddComponent<SpriteAnim> ();
		gc.MonkusAnim.frames = new [] { new Sprite { name = "MonkeyClimb_1" }, new Sprite { name = "MonkeyClimb_2" } };
		gc.MonkusAnim.gameOverSprite = new Sprite { name = "MonkeyXBig" };
		gc.MenuAnims = Add<Animator> ("MenuAnims");
		gc.MoveObject = Make ("goMove").transform;
		gc.LastTreeTrunk = Trunk (gc.MoveObject, 280);
		gc.nextTreeTrunk = Trunk (gc.MoveObject, 300);
		gc.lastAnkor = gc.LastTreeTrunk.transform.GetChild (0);
		gc.nextAnkor = gc.nextTreeTrunk.transform.GetChild (0);
		gc.txtPoints = Add<Text> ("txtPoints");
		gc.txtHighscore = Add<Text> ("txtHighscore");
		gc.txtCurrentScore = Add<Text> ("txtCurrentScore");
		gc.txtNewHS = Add<Text> ("txtNewHS");
		gc.txtNewHS.text = "new";
		gc.txtNewHS.gameObject.SetActive (false);
		gc.goStart = Make ("goStart");
		gc.goGameOver = Make ("goGameOver");
		gc.Speed = new Vector3 (0, -3, 0);
		return gc;
	}

	/// <summary>
	/// A trunk 20 high with its anchor at its top as child 0.
	/// </summary>
	static GameObject Trunk (Transform parent, float y)
	{
		var trunk = Make ("Trunk", parent, -346.99f, y);
		trunk.AddComponent<SpriteRenderer> ();
		Make ("Ankor", trunk.transform, 0, 20);
		return trunk;
	}

	/// <summary>
	/// A bough on the left column turned to face it, or on the right column; children 1 and 2 are
	/// the anchors of the next bough.
	/// </summary>
	static GameObject Bough (Transform parent, bool left, float y)
	{
		var bough = Make ("Bough", parent, left ? -349.32f : -344.66f, y);
		bough.transform.rotation = new Quaternion { eulerAngles = new Vector3 (0, left ? 180 : 0, 0) };
		bough.AddComponent<SpriteRenderer> ();
		// Wide enough to reach the monkey on its own column only.
		bough.AddComponent<Collider2D> ().size = new Vector2 (1.6f, 0.4f);
		foreach (var child in new [] { "Leaves", "AnkorLeft", "AnkorRight" }) {
			Make (child, bough.transform, 0, 3.06f);
		}
		return bough;
	}

	static void ShopItem (string name, Item.ItemType type, int id, int cost)
	{
		var item = Add<Item> (name);
		item.Type = type;
		item.id = id;
		item.cost = cost;
	}

	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject (name);
		go.transform.SetParent (parent);
		go.transform.localPosition = new Vector3 (x, y, 0);
		return go;
	}

	static T Add<T> (string name) where T : Component, new() => Make (name).AddComponent<T> ();
}
