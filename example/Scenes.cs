using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as Unity would load them: every field is set before Awake.
/// Each object is named after the field that holds it. Art is left out: nothing is drawn or heard.
/// </summary>
public static class Scenes {

	public static void Register() {
		Engine.Register("Main", MainScene);
		Engine.Register("Game", GameScene);
	}

	private static void MainScene() {
		new GameObject("AllAds").AddComponent<AllAds>();
		new GameObject("GoogleAnalyticsV4").AddComponent<GoogleAnalyticsV4>();
		GameObject canvas = Child("Canvas", null);
		GameController controller = Header(canvas);
		controller.Menues = Panels(controller.gameObject, "MainMenu", "SeasonSelection", "LevelSelection", "Tasks", "GunStore",
			"GameStore", "HealthPacks", "Settings", "DailySpin", "MoreGames");
		controller.Tasks = Panels(controller.gameObject, "Task1", "Task2", "Task3");
		controller.GameUp = Results("GameUp");
		controller.GameOver = Results("GameOver");
		controller.GameOver.AddComponent<GameOver>();
		Child("ExitBtn", canvas);
		new GameObject("StoreManager").AddComponent<StoreManager>();
	}

	/// <summary>A level: the GamePlayController, its prefabs and UI, the player, and the header.</summary>
	private static void GameScene() {
		new GameObject("GoogleAnalyticsV4").AddComponent<GoogleAnalyticsV4>();
		GameObject canvas = Child("Canvas", null);
		GameController header = Header(canvas);
		GameObject level = new GameObject("GamePlayController", typeof(NavMeshAgent), typeof(AudioSource));
		GamePlayController play = level.AddComponent<GamePlayController>();
		play.Musics = Child("Musics", level).AddComponent<AudioSource>();
		play.click = new AudioClip { name = "click" };
		play.CanvasObj = canvas;
		play.PopObj = header.popup;
		play.LoadingObj = Engine.Prefab(Child("LoadingObj", null, typeof(Loading)));
		play.pauseMenu = Engine.Prefab(Child("pauseMenu", null, typeof(CanvasGroup)));
		play.RabitObj = Animal("RabitObj");
		play.DeerObj = Animal("DeerObj");
		play.BearObj = Animal("BearObj");
		play.BoarObj = Animal("BoarObj");
		play.ContinueObj = Child("ContinueObj", canvas);
		play.ContinueBar = Child("ContinueBar", play.ContinueObj, typeof(Image)).GetComponent<Image>();
		play.ContinueObj.SetActive(false);
		play.ControllerObj = Child("ControllerObj", canvas);
		Fill(play);
		new GameObject("Player").tag = "Player";
		// A shot in flight along +x, as the player's gun would fire it.
		new GameObject("Bullet", typeof(Rigidbody), typeof(Bullet)).transform.forward = new Vector3(1f, 0f, 0f);
	}

	/// <summary>The GameController with its header, the popup prefab, and no menus or tasks.</summary>
	private static GameController Header(GameObject canvas) {
		GameController controller = Child("GameController", canvas, typeof(GameController)).GetComponent<GameController>();
		Fill(controller);
		controller.Claim = Child("Claim", controller.gameObject);
		controller.LiveDeerObj = Child("LiveDeerObj", controller.gameObject);
		controller.Menues = controller.Tasks = new GameObject[0];
		PopUp popUp = Child("popup", null, typeof(PopUp)).GetComponent<PopUp>();
		Fill(popUp);
		controller.popup = Engine.Prefab(popUp.gameObject);
		return controller;
	}

	private static GameObject Results(string name) {
		GameUp gameUp = Child(name, null, typeof(GameUp)).GetComponent<GameUp>();
		Fill(gameUp);
		gameUp.CollectButtton = Child("CollectButtton", gameUp.gameObject);
		return Engine.Prefab(gameUp.gameObject);
	}

	private static GameObject Animal(string name) {
		GameObject animal = new GameObject(name, typeof(Enemy_Controller));
		animal.tag = "EnemyBody";
		return Engine.Prefab(animal);
	}

	private static GameObject[] Panels(GameObject parent, params string[] names) {
		return names.Select(name => Child(name, parent, typeof(CanvasGroup))).ToArray();
	}

	private static GameObject Child(string name, GameObject parent, params Type[] components) {
		GameObject go = new GameObject(name, components.Append(typeof(RectTransform)).ToArray());
		go.transform.SetParent(parent == null ? null : parent.transform, false);
		return go;
	}

	/// <summary>Each empty Text, Image and ParticleSystem field gets a child named after the field.</summary>
	private static void Fill(Component owner) {
		foreach (FieldInfo field in owner.GetType().GetFields()) {
			Type type = field.FieldType;
			if (field.GetValue(owner) == null && (type == typeof(Text) || type == typeof(Image) || type == typeof(ParticleSystem))) {
				field.SetValue(owner, Child(field.Name, owner.gameObject).AddComponent(type));
			}
		}
	}
}
