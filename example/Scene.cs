// Builds in code the scene that the engine would load from its scene file (../shared/scene.md): the
// objects, names, components, tags and inspector fields that the scripts look up, with blank
// placeholder art. The start and the tests build the game with it.
using UnityEngine;

public static class Scene
{
	public static void Build ()
	{
		GameObject camera = Make ("Main Camera", null, 0, 0, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		camera.AddComponent<AudioSource> ();
		camera.AddComponent<Gears> ().speed = 90;

		GameObject menu = Make ("Menu", null, 0, 0, -5);
		// Every screen but the menu starts inactive, so its scripts wake only when it is shown.
		GameObject results = Make ("MenuResults", null, 0, 0, -5, false);
		foreach (string name in new[] {"Distance", "Score", "BestDistance", "BestScore"})
			Make (name, results).AddComponent<TextMesh> ();
		Button ("Play", results);
		Button ("Back", results).activate = menu;
		GameObject settings = Make ("Settings", null, 0, 0, -5, false);
		Button ("Back", settings);
		// The Enabled child marks the setting as on; the tests expect it gone once sounds are off.
		Make ("Enabled", Button ("Sounds", settings).gameObject);
		Make ("Enabled", Button ("Effects", settings).gameObject);
		GameObject help = Make ("Help", null, 0, 0, -5, false);
		Button ("Back", help);
		GameObject panel = Make ("Panel", help);
		for (int i = 1; i <= 3; i++)
		{
			// All three tabs share the function "Tab"; each tab activates its own Data child.
			MenuButton tab = Button ("Tab" + i, panel, "Tab");
			// The tests expect a pushed tab to show this sprite.
			tab.pushing_sprite = new Sprite ();
			tab.activate = Make ("Data", tab.gameObject);
		}
		GameObject about = Make ("About", null, 0, 0, -5, false);
		Button ("Back", about);
		Make ("Gears", about, 3, 2).AddComponent<SpriteRenderer> ();
		Button ("Play", menu);
		Button ("Settings", menu).activate = settings;
		Button ("About", menu).activate = about;
		Button ("Help", menu).activate = help;
		foreach (string name in new[] {"VK", "Facebook", "Twitter", "Google", "Liderboard", "Achievements"})
			Button (name, menu);
		GameObject banner = Make ("Banner"), interstitial = Make ("Interstitial");
		banner.AddComponent<AdmobVNTIS> ();
		interstitial.AddComponent<AdmobVNTIS_Interstitial> ();

		GameObject location = Make ("Location");
		location.AddComponent<AudioSource> ();
		Make ("Flash", location, 0, 0, 0, false);
		Make ("SpeedUp", location, 0, 0, -1, false).AddComponent<Renderer> ();
		Make ("MenuBackground", location, 0, 0, -2, false);
		Make ("Combo", location, 0, 25).AddComponent<TextMesh> ();
		// The two terrains start one terrain_width (200) apart.
		Terrain ("Terrain1", location, 0);
		Terrain ("Terrain2", location, -200);
		Clouds clouds = Make ("Clouds", location, 0, 22, 1).AddComponent<Clouds> ();
		// The cloud prefab stays inactive and outside the scene tree.
		clouds.cloud = Make ("Cloud", null, 0, 0, 0, false);
		clouds.cloud.AddComponent<Renderer> ();
		clouds.size_min_x = 4; clouds.size_max_x = 8; clouds.size_min_y = 2; clouds.size_max_y = 4;
		clouds.move_max_x = 15; clouds.move_max_y = 3; clouds.move_max_z = 1;
		clouds.speed_min = 1; clouds.speed_max = 3;
		GameObject cloud_dark = Make ("CloudDark", location, 0, 20);
		Make ("Rain", cloud_dark).AddComponent<ParticleSystem> ();
		Make ("Energy", cloud_dark, 0, 2).AddComponent<TextMesh> ();
		GameObject gui_lightning = Make ("GUILightning", cloud_dark, 6, 0);
		gui_lightning.AddComponent<Renderer> ();
		gui_lightning.transform.localScale = new Vector3 (1, 3, 1);
		// Its box at Start sets the strip that the tornado sweeps: from the terrain up to the cloud.
		GameObject tornado = Make ("Tornado", location, 0, -5);
		// Box at Start: x from -4 to 4, y from -25 (terrain_min_height) to 15.
		tornado.transform.localScale = new Vector3 (8, 40, 1);
		tornado.AddComponent<Renderer> ();
		tornado.AddComponent<Tornado> ();
		GameObject indicator = Make ("TornadoIndicator", Make ("TornadoBorder", location, 0, 28));
		indicator.AddComponent<Renderer> ();
		indicator.transform.localScale = new Vector3 (20, 1, 1);
		// The sun turns about a centre below the horizon, so that a day and a night take about 80 s.
		Day day = Make ("Day", location).AddComponent<Day> ();
		day.speed_rotate = 4; day.max_sun_height = 30; day.sunset_height_koef = 0.5f; day.nightfall_height_koef = 0.25f; day.day = true;
		Make ("Sun", day.gameObject, 0, 0, 0, false).AddComponent<Renderer> ().transform.localScale = new Vector3 (4, 4, 1);
		Make ("Moon", day.gameObject, 0, 0, 0, false).AddComponent<Renderer> ().transform.localScale = new Vector3 (3, 3, 1);
		Make ("Light", day.gameObject).AddComponent<Light> ();
		Make ("RotateCenter", day.gameObject, 0, -10, 20);
		foreach (string name in new[] {"HeavenDay", "HeavenEvening", "HeavenStars"})
			Make (name, day.gameObject, 0, 0, 30).AddComponent<Renderer> ();

		Lightning game = location.AddComponent<Lightning> ();
		game.menu = menu;
		game.menu_results = results;
		game.banner = banner;
		game.interstitial_banner = interstitial;
		// Terrain heights range from -25 to -15; the tests take -25 as the floor for placed
		// objects.
		game.speed_terrain = 10; game.terrain_width = 200; game.terrain_min_height = -25; game.terrain_max_height = -15;
		// A combo ends 3 s after its last hit and a tornado lasts 5 s, as the tests time them.
		game.start_contact_size = 30; game.combo_timeout = 3; game.energy_decrease_time = 1; game.tornado_time = 5;
		game.energy_decrease_value = 2;
		game.score_style = new GUIStyle ();
		game.meters_style = new GUIStyle ();
		game.pause_style = new GUIStyle { name = "pause" };
		game.button_style = new GUIStyle ();
		game.gui_text = new GUIStyle ();
		game.gui_pause = new GUIStyle { name = "Paused" };
		game.material_grass = new Material ();
		game.material_road = new Material ();
		game.material_stone = new Material ();
		// One clip each, so any pick from these arrays gives that clip.
		game.sounds_lightning = new[] {new AudioClip ()};
		game.sounds_lightning_low = new[] {new AudioClip ()};

		// Prefabs: inactive roots, which never run themselves.
		game.Lightning_segment = Make ("Lightning_segment", null, 0, 0, 0, false);
		game.Lightning_segment.AddComponent<Renderer> ();
		game.Rain = Hittable ("Rain", "Rain", null);
		game.Rain.transform.localScale = new Vector3 (3, 3, 1);
		// The drops already play; the tests expect a strike on the rain to stop them.
		Make ("Drops", game.Rain).AddComponent<ParticleSystem> ().Play ();
		game.Plane_big = Plane ("Plane_big", "PlaneBig", 4);
		game.Plane_small = Plane ("Plane_small", "PlaneSmall", 6);
		game.Gangnam_style = Hittable ("Gangnam_style", "GangnamStyle", "GangnamStyle", "Sparks");
		game.Gangnam_style.AddComponent<Animator> ();
		game.UFO = Hittable ("UFO", "UFO", "UFO", "Sparks");
		game.UFO.transform.localPosition = new Vector3 (60, 10);
		UFO ufo = game.UFO.AddComponent<UFO> ();
		ufo.speed = 1; ufo.height_min = 5; ufo.height_max = 15;
		game.Tesla = Hittable ("Tesla", "Tesla", "Tesla");
		Make ("Flash", game.Tesla, 0, 0, 0, false);
		game.Dinosaur = Hittable ("Dinosaur", "Dinosaur", "Dinosaur", "Fire");
		// Scenery tags hold points: a tree 10, a car 15, a house 20, an air ball 30.
		game.objects_forest = new[] {Hittable ("Tree", "10", "Burn", "Sparks", "Fire")};
		GameObject air_ball = Hittable ("AirBall", "30", "AirBall", "Fire");
		Make ("Top", air_ball, 0, 1);
		game.objects_city = new[] {Hittable ("House", "20", "House", "Sparks"), air_ball};
		game.objects_road = new[] {Hittable ("Car", "15", "Car", "Sparks", "Fire")};
		game.objects_background = new[] {Make ("Mountain", null, 0, 0, 0, false)};
		game.objects_background [0].AddComponent<Renderer> ();
		game.game_help = Make ("game_help", null, 0, 0, -3, false);
		// Names and texts alternate, so the length must stay even: the loop reads helps [i + 1].
		string[] helps = {
			"Control", "Tap to strike what passes under the dark cloud.",
			"Cloud", "Strike a rain cloud to gain energy.",
			"Tesla", "A Tesla tower charges your energy.",
			"Meters500", "500 m: the world speeds up!",
			"Meters3000", "3000 m: faster still!",
			"Score500", "500 points: the world speeds up!",
			"Score3000", "3000 points: faster still!",
			"Combo5", "Combo x5: the world speeds up!",
			"Tornado", "Combo x10 raises a tornado!"};
		for (int i = 0; i < helps.Length; i += 2)
			Make ("Text", Make (helps [i], game.game_help, 0, 0, 0, false)).AddComponent<TextMesh> ().text = helps [i + 1];
	}

	static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3 (x, y, z);
		// Made inactive before any component is added, so their Awake waits until the object is
		// activated.
		go.SetActive (active);
		return go;
	}
	// A button's sprite is set before its MenuButton, whose Awake reads it.
	static MenuButton Button (string name, GameObject parent, string function = null)
	{
		GameObject go = Make (name, parent);
		go.AddComponent<SpriteRenderer> ().sprite = new Sprite ();
		MenuButton button = go.AddComponent<MenuButton> ();
		// Without a function the button's name is its function.
		button.button_function = function ?? name;
		return button;
	}
	static void Terrain (string name, GameObject location, float x)
	{
		GameObject terrain = Make (name, location, x);
		terrain.AddComponent<MeshFilter> ();
		terrain.AddComponent<Renderer> ();
		GameObject ground = Make ("Ground", terrain);
		ground.AddComponent<MeshFilter> ();
		ground.AddComponent<Renderer> ();
		Make ("Objects", terrain);
	}
	// A prefab that a strike can hit, tagged with its kind or its score, with its animation's children.
	static GameObject Hittable (string name, string tag, string action, params string[] emitters)
	{
		GameObject go = Make (name, null, 0, 0, 0, false);
		go.tag = tag;
		go.AddComponent<Renderer> ();
		// The collider makes it hittable; the tests disable colliders to clear the field.
		go.AddComponent<Collider2D> ();
		if (action != null)
			go.AddComponent<Animate> ().action = action;
		foreach (string emitter in emitters)
			Make (emitter, go).AddComponent<ParticleEmitter> ();
		return go;
	}
	static GameObject Plane (string name, string tag, float speed)
	{
		GameObject go = Hittable (name, tag, "Airplane", "Sparks");
		go.AddComponent<Airplane> ().speed = speed;
		go.GetComponent<Animate> ().height_max = 12;
		return go;
	}
}
