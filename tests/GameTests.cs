/*
 * Tests that drive the whole game through the Engine class. The constructor sends console output
 * to a StringWriter and opens the game. Each test then feeds clicks, GUI button presses, taps and
 * keys, and moves time on with Engine.Frame and Engine.Run. Dispose puts the console back and
 * fails the test if Engine.errors holds anything. Values the game keeps in fields, such as energy,
 * score and meters, are read through reflection, and each test starts from Engine.Reset and a
 * newly built scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Each test builds the scene with the start's own builder and drives it as the start does.
public class GameTests : IDisposable
{
	/// <summary>
	/// Tests search this text for the ad, URL and platform messages that the game prints.
	/// </summary>
	readonly StringWriter output = new StringWriter ();
	readonly TextWriter console = Console.Out;
	Lightning game;

	public GameTests ()
	{
		// The redirect comes before Open so that messages printed while the scene is built, such
		// as the hidden-banner line checked in the first test, are captured.
		Console.SetOut (output);
		Open ();
	}
	public void Dispose ()
	{
		// The console is restored before the assertion, so a failing test still leaves Console.Out
		// as it found it.
		Console.SetOut (console);
		Assert.Empty (Engine.errors);
	}

	// Opens the game anew, with these prefs set to the value first.
	void Open (int value = 1, params string[] prefs)
	{
		Engine.Reset ();
		// A fixed seed makes every run spawn the same way.
		UnityEngine.Random.InitState (1);
		// Prefs are written before Scene.Build so the game reads them when it starts; for example,
		// Open (0, "Sounds") starts with the music off.
		foreach (string key in prefs)
			PlayerPrefs.SetInt (key, value);
		Scene.Build ();
		game = GameObject.Find ("Location").GetComponent<Lightning> ();
		Engine.Frame ();
	}
	T Field<T> (object owner, string name)
	{
		// GetField gives null for an unknown name, so a misspelt field fails with a
		// NullReferenceException. With these flags, private fields declared on a base class are
		// not found.
		return (T) owner.GetType ().GetField (name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue (owner);
	}
	void Click (string path)
	{
		// Each input is followed by one frame so that its effect can be seen by the next
		// assertion.
		Engine.Click (GameObject.Find (path));
		Engine.Frame ();
	}
	void Press (string text)
	{
		Engine.Press (text);
		Engine.Frame ();
		// The check after the frame makes a press on a label that no button shows fail the test at
		// once.
		Assert.Contains ("[" + text + "]", Engine.gui_drawn);
	}
	void Tap ()
	{
		Engine.Tap ();
		Engine.Frame ();
	}
	// Starts a round and closes the first help, if it shows.
	void Play ()
	{
		Click ("Menu/Play");
		// Five seconds lets the round start and, in a first round, its help appear; the help stops
		// time until Continue is pressed.
		Engine.Run (5);
		if (Engine.gui_drawn.Contains ("[Continue]"))
			Press ("Continue");
		Engine.Run (1);
	}
	// Takes every object out of a strike's reach, so that a test decides what lies under the cloud.
	void Clear_field ()
	{
		// Only active objects with a Collider2D on the object itself are switched off. Objects
		// made after this call, such as those from Under_cloud, keep their colliders and can still
		// be hit.
		foreach (GameObject go in Engine.objects)
			if (go.activeInHierarchy && go.GetComponent<Collider2D> () is Collider2D c)
				c.enabled = false;
	}
	GameObject Under_cloud (GameObject prefab)
	{
		GameObject copy = (GameObject) UnityEngine.Object.Instantiate (prefab);
		// The tests treat x 0, y -20 in world space as the spot under the dark cloud.
		copy.transform.position = new Vector3 (0, -20, 0);
		return copy;
	}
	string Text (string path)
	{
		return GameObject.Find (path).GetComponent<TextMesh> ().text;
	}
	int Energy { get { return Field<int> (game, "energy"); } }
	int Score { get { return Field<int> (game, "score"); } }
	float Meters { get { return Field<float> (game, "meters"); } }

	[Fact]
	public void The_game_opens_on_the_menu ()
	{
		Assert.NotNull (GameObject.Find ("Menu/Play"));
		Assert.NotNull (GameObject.Find ("Location/Terrain1").GetComponent<MeshFilter> ().sharedMesh.vertices);
		Assert.Equal (1, PlayerPrefs.GetInt ("Sounds"));
		Assert.Equal (10, PlayerPrefs.GetInt ("Rate"));
		Assert.True (PlayerPrefs.HasKey ("HelpTornado"));
		Assert.True (Camera.main.audio.isPlaying);
		Assert.True (Social.localUser.authenticated);
		Assert.Contains ("Ad: banner hidden", output.ToString ());

		// Reopening with Sounds set to 0 checks that the menu music stays silent from the start.
		Open (0, "Sounds");
		Assert.False (Camera.main.audio.isPlaying);
	}

	[Fact]
	public void Play_starts_a_round_with_the_control_help ()
	{
		Click ("Menu/Play");
		Assert.Null (GameObject.Find ("Menu"));
		Assert.Equal ("100%", Text ("Location/CloudDark/Energy"));
		Assert.True (GameObject.Find ("Location/CloudDark/Rain").GetComponent<ParticleSystem> ().isPlaying);
		Assert.Contains ("Ad: banner shown", output.ToString ());
		Assert.NotNull (GameObject.Find ("game_help/Control"));
	}

	[Fact]
	public void A_help_pauses_the_game_until_continue ()
	{
		Click ("Menu/Play");
		Engine.Run (5);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("Tap to strike what passes under the dark cloud.", Text ("game_help/Control/Text"));
		// With the time scale at 0, a second of Run must leave the distance unchanged.
		float meters = Meters;
		Engine.Run (1);
		Assert.Equal (meters, Meters);

		Press ("Continue");
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (1, PlayerPrefs.GetInt ("HelpControl"));
		Assert.Null (GameObject.Find ("game_help"));
		Engine.Run (1);
		Assert.True (Meters > meters);
	}

	[Fact]
	public void A_strike_scores_what_it_hits_and_a_miss_costs_energy ()
	{
		// This is set high so that the exact energy sums below come from the taps alone.
		game.energy_decrease_time = 1000;
		Play ();
		Clear_field ();
		Under_cloud (game.objects_forest [0]);
		Tap ();
		Assert.Equal (10, Score);
		// With integer division, 100 - 3 - 10 / 2 gives 92 after the hit on a tree worth 10.
		Assert.Equal (100 - 3 - 10 / 2, Energy);
		Assert.Contains ("10", Engine.gui_drawn);
		// This tap comes with no time run since the last strike, and the energy is expected to
		// stay at 92.
		Tap ();
		Assert.Equal (92, Energy);

		Engine.Run (0.7f);
		Under_cloud (game.objects_city [0]);
		Tap ();
		// A city object worth 20 scores double at combo 2, giving 10 + 40 = 50, and the energy
		// drops to 92 - 3 - 5 = 84.
		Assert.Equal (10 + 20 * 2, Score);
		Assert.Equal (92 - 3 - 20 / 4, Energy);
		Assert.Equal ("COMBO x2", Text ("Location/Combo"));

		Engine.Run (0.7f);
		Tap ();
		// A tap with nothing below takes the energy from 84 to 74, clears the combo label and
		// updates the cloud's percentage.
		Assert.Equal (74, Energy);
		Assert.Equal ("", Text ("Location/Combo"));
		Assert.Equal ("74%", Text ("Location/CloudDark/Energy"));
	}

	[Fact]
	public void Bonuses_give_energy_or_score_and_speed_the_game_up ()
	{
		// Marking these helps as already shown keeps any help from pausing the run of strikes.
		Open (1, "HelpCloud", "HelpTesla", "HelpScore500", "HelpCombo5");
		game.energy_decrease_time = 1000;
		Play ();
		Clear_field ();
		Tap ();
		Engine.Run (0.7f);
		Tap ();
		// Two taps with the field cleared are misses and take the energy from 100 to 80.
		Assert.Equal (80, Energy);
		// Each step gives a bonus prefab with the energy and score expected after hitting it. In
		// order: 95 and 0, then 65 and 200, then 100 and 200, then 80 and 600, then 62 and 1100,
		// then 100 and 2000.
		var steps = new[] {
			(game.Rain, 80 + 14 + 1, 0),
			(game.Plane_big, 95 - 10 - 40 / 2, 100 * 2),
			(game.Tesla, 100, 200),
			(game.Dinosaur, 100 - 10 - 40 / 4, 200 + 100 * 4),
			(game.Gangnam_style, 80 - 10 - 40 / 5, 600 + 100 * 5),
			(game.UFO, 100, 1100 + 150 * 6)};
		foreach (var (prefab, energy, score) in steps)
		{
			Engine.Run (0.7f);
			GameObject bonus = Under_cloud (prefab);
			Tap ();
			// The prefab's name is placed in both tuples so that a failing step names its bonus.
			Assert.Equal ((prefab.name, energy, score), (prefab.name, Energy, Score));
			if (prefab == game.Rain)
				Assert.False (bonus.transform.GetComponentInChildren<ParticleSystem> ().isPlaying);
		}
		// Eight more seconds must bring the speed level to 2.
		Engine.Run (8);
		Assert.Equal (2, Field<int> (game, "speed_level"));
	}

	[Fact]
	public void The_terrain_scrolls_and_renews_and_the_game_speeds_up_at_500_meters ()
	{
		Open (1, "HelpMeters3000", "HelpCombo5", "HelpScore500", "HelpTornado");
		// The faster terrain makes it renew within the 1.2 seconds run below.
		game.speed_terrain = 100;
		game.energy_decrease_time = 1000;
		Play ();
		Transform terrain1 = GameObject.Find ("Location/Terrain1").transform, terrain2 = GameObject.Find ("Location/Terrain2").transform;
		Assert.Equal (terrain1.position.x + 200, terrain2.position.x, 3);
		Transform objects = terrain1.FindChild ("Objects");
		float meters = Meters;
		Engine.Run (1.2f);
		// At this speed, 1.2 seconds adds 60 meters, give or take 0.1.
		Assert.Equal (meters + 60, Meters, 1);
		// The overloaded == treats a destroyed object as null; Assert.Null would see the live
		// reference and fail.
		Assert.True (objects == null);
		Assert.Equal (terrain2.position.x + 200, terrain1.position.x, 3);
		// After the terrain renews, a new Objects child exists and holds spawned objects.
		Assert.Contains (Engine.objects, go => go.transform.parent == terrain1.FindChild ("Objects"));

		Engine.Run (10);
		Assert.True (Meters > 500);
		Assert.Equal (1, Field<int> (game, "speed_level"));
		Assert.NotNull (GameObject.Find ("game_help/Meters500"));

		// Past speed level 2, a Tesla, a dancer or a dinosaur stands on the ground, not at the terrain's depth.
		Engine.Run (3);
		// This closes the Meters500 help that paused the game.
		Press ("Continue");
		for (int i = 0; i < 2; i++)
		{
			Engine.Run (0.7f);
			Clear_field ();
			// Five trees under the cloud let one strike hit several objects at once.
			for (int j = 0; j < 5; j++)
				Under_cloud (game.objects_forest [0]);
			Tap ();
		}
		Engine.Run (8);
		Assert.Equal (3, Field<int> (game, "speed_level"));
		int placed = 0;
		// For a minute of play, each active Tesla, dancer or dinosaur is checked against the
		// lowest terrain height less one unit.
		for (int i = 0; i < 60; i++)
		{
			Engine.Run (1);
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && (go.tag == "Tesla" || go.tag == "GangnamStyle" || go.tag == "Dinosaur"))
				{
					placed++;
					Assert.True (go.transform.position.y > game.terrain_min_height - 1, go.name + " at " + go.transform.position.y);
				}
		}
		// This guards against the loop passing only because nothing of those kinds was spawned.
		Assert.True (placed > 0);
	}

	[Fact]
	public void The_combo_times_out ()
	{
		game.energy_decrease_time = 1000;
		Play ();
		Clear_field ();
		Under_cloud (game.objects_forest [0]);
		Tap ();
		Engine.Run (0.7f);
		Under_cloud (game.objects_forest [0]);
		Tap ();
		Assert.Equal ("COMBO x2", Text ("Location/Combo"));
		// After 3.5 seconds without a hit, the combo label is empty again.
		Engine.Run (3.5f);
		Assert.Equal ("", Text ("Location/Combo"));
	}

	[Fact]
	public void A_combo_of_ten_raises_the_tornado_which_scores_its_strip ()
	{
		Open (1, "HelpScore500", "HelpCombo5", "HelpTornado");
		game.energy_decrease_time = 1000;
		Play ();
		Clear_field ();
		for (int i = 0; i < 10; i++)
		{
			Engine.Run (0.7f);
			Under_cloud (game.objects_forest [0]);
			Tap ();
		}
		Assert.NotNull (GameObject.Find ("Location/Tornado"));
		int score = Score;
		// Without any tap, the tornado must score the new tree within 0.1 seconds, in steps of 20.
		Under_cloud (game.objects_forest [0]);
		Engine.Run (0.1f);
		Assert.True (Score > score && (Score - score) % 20 == 0);

		// The tornado is still present at 4 seconds and gone by 7, and the combo label clears with
		// it.
		Engine.Run (4);
		Assert.NotNull (GameObject.Find ("Location/Tornado"));
		Assert.Equal ("COMBO x10", Text ("Location/Combo"));
		Engine.Run (3);
		Assert.Null (GameObject.Find ("Location/Tornado"));
		Assert.Equal ("", Text ("Location/Combo"));
	}

	[Fact]
	public void An_empty_cloud_ends_the_round_with_the_results ()
	{
		// A fast drain empties the cloud within ten seconds without any tap.
		game.energy_decrease_value = 20;
		Play ();
		Engine.Run (10);
		Assert.NotNull (GameObject.Find ("MenuResults/Play"));
		float meters = Meters;
		Assert.Equal (meters.ToString ("0.0 m"), Text ("MenuResults/Distance"));
		Assert.Equal (meters.ToString ("0.0 m"), Text ("MenuResults/BestDistance"));
		PlayGamesPlatform platform = (PlayGamesPlatform) Social.Active;
		// The cast comes before the multiplication: for 123.7 meters the leaderboard gets 123 * 10
		// = 1230 and the achievement gets 123 / 10 = 12 steps.
		Assert.Equal ((long) meters * 10, platform.scores ["LEADERBOARD_DISTANCE_ID"]);
		Assert.Equal ((int) meters / 10, platform.steps ["ACHIEVEMENT_DISTANCE_TOTAL_ID"]);
		Assert.DoesNotContain ("interstitial", output.ToString ());
		// One finished round lowers Rate from 10 to 9.
		Assert.Equal (9, PlayerPrefs.GetInt ("Rate"));

		game.energy_decrease_value = 50;
		Click ("MenuResults/Play");
		Engine.Run (6);
		// The second, shorter round must leave the best distance at the first round's value.
		Assert.True (Meters < meters);
		Assert.Equal (Meters.ToString ("0.0 m"), Text ("MenuResults/Distance"));
		Assert.Equal (meters.ToString ("0.0 m"), Text ("MenuResults/BestDistance"));
		Assert.Contains ("Ad: interstitial shown", output.ToString ());

		// A strike that brings a help and a speed-up and empties the cloud still ends on the results, banners gone.
		game.energy_decrease_time = 1000;
		Click ("MenuResults/Play");
		// Eight taps with the field cleared are misses; the ninth hits five trees at once.
		for (int i = 0; i < 8; i++)
		{
			Engine.Run (0.7f);
			Clear_field ();
			Tap ();
		}
		Engine.Run (0.7f);
		Clear_field ();
		for (int i = 0; i < 5; i++)
			Under_cloud (game.objects_forest [0]);
		Tap ();
		Engine.Run (5);
		Assert.Equal ("150", Text ("MenuResults/Score"));
		Assert.Null (GameObject.Find ("game_help"));
		Assert.Null (GameObject.Find ("Location/SpeedUp"));
	}

	[Fact]
	public void The_rate_prompt_opens_the_store_or_asks_later ()
	{
		game.energy_decrease_value = 50;
		// A Rate of 0 makes the rate prompt show at the end of this round.
		PlayerPrefs.SetInt ("Rate", 0);
		Play ();
		Engine.Run (4);
		Assert.Contains ("Please, rate our game.", Engine.gui_drawn);
		Press ("OK");
		Assert.Contains ("Open URL: https://play.google.com/store/apps/details?id=", output.ToString ());
		Engine.Run (2);
		Assert.NotNull (GameObject.Find ("MenuResults/Play"));
		// OK sets Rate to 50, while Later sets it to 10, as the second half checks.
		Assert.Equal (50, PlayerPrefs.GetInt ("Rate"));

		PlayerPrefs.SetInt ("Rate", 0);
		Click ("MenuResults/Play");
		Engine.Run (5);
		Press ("Later");
		Engine.Run (2);
		Assert.Equal (10, PlayerPrefs.GetInt ("Rate"));
	}

	[Fact]
	public void Pause_resumes_restarts_or_exits_after_asking ()
	{
		game.energy_decrease_time = 1000;
		Play ();
		Press ("pause");
		// A short run lets the pause take effect before the time scale is checked.
		Engine.Run (0.1f);
		Assert.Equal (0, Time.timeScale);
		float meters = Meters;
		Engine.Run (1);
		Assert.Equal (meters, Meters);
		Press ("Resume");
		Engine.Run (1);
		Assert.True (Meters > meters);

		Press ("pause");
		Press ("Restart");
		Press ("No");
		Assert.Contains ("Are you sure?", Engine.gui_drawn);
		Press ("Restart");
		Press ("Yes");
		Engine.Run (1);
		// A confirmed restart starts a new round, so the distance is below the one reached before.
		Assert.True (Meters < meters);
		Assert.Equal (1, Time.timeScale);
		Assert.Contains ("[pause]", Engine.gui_drawn);

		Press ("pause");
		Press ("Exit");
		Press ("Yes");
		Engine.Run (1);
		Assert.NotNull (GameObject.Find ("Menu/Play"));
		Assert.Null (GameObject.Find ("MenuResults"));
	}

	[Fact]
	public void A_day_turns_to_night_and_back_and_is_counted ()
	{
		game.energy_decrease_time = 1000;
		Play ();
		Day day = GameObject.Find ("Location/Day").GetComponent<Day> ();
		// Thirty seconds brings night with the moon, and no day is counted yet. At 85 seconds it
		// is day again and one day is counted.
		Engine.Run (30);
		Assert.False (day.day);
		Assert.NotNull (GameObject.Find ("Location/Day/Moon"));
		Assert.Null (GameObject.Find ("Location/Day/Sun"));
		Assert.Equal (0, Field<int> (game, "days"));
		Engine.Run (55);
		Assert.True (day.day);
		Assert.Equal (1, Field<int> (game, "days"));
	}

	[Fact]
	public void The_clouds_follow_the_energy ()
	{
		Transform clouds = GameObject.Find ("Location/Clouds").transform;
		Func<int> count = () => Engine.objects.Count (go => go.transform.parent == clouds);
		Assert.Equal (0, count ());
		game.energy_decrease_time = 1000;
		Play ();
		// A new round shows five clouds, and a miss followed by 4.5 seconds leaves four.
		Assert.Equal (5, count ());
		Clear_field ();
		Tap ();
		Engine.Run (4.5f);
		Assert.Equal (4, count ());
	}

	[Fact]
	public void A_hit_object_plays_its_animation ()
	{
		game.energy_decrease_time = 1000;
		Play ();
		Clear_field ();
		GameObject tree = Under_cloud (game.objects_forest [0]), plane = Under_cloud (game.Plane_small), ufo = Under_cloud (game.UFO);
		// One frame runs before the plane's height is recorded, so the fall below is measured from
		// there.
		Engine.Frame ();
		float plane_y = plane.transform.position.y;
		Tap ();
		// The copy's red channel goes to 0 while the prefab's stays 1, so the change must reach
		// only the copy's material.
		Assert.Equal (0, tree.GetComponent<Renderer> ().material.color.r);
		Assert.Equal (10, tree.transform.FindChild ("Fire").GetComponent<ParticleEmitter> ().emitted);
		Assert.Equal (1, game.objects_forest [0].GetComponent<Renderer> ().material.color.r);
		Engine.Run (1);
		Assert.True (plane.transform.position.y < plane_y - 4);
		Assert.True (ufo != null);
		Engine.Run (2.5f);
		// The UFO is destroyed 3.5 seconds after the hit, which the overloaded == reports as null.
		Assert.True (ufo == null);
	}

	[Fact]
	public void Settings_toggle_sounds_and_effects ()
	{
		Click ("Menu/Settings");
		Assert.Null (GameObject.Find ("Menu"));
		Assert.NotNull (GameObject.Find ("Settings/Sounds/Enabled"));
		Click ("Settings/Sounds");
		Assert.False (Camera.main.audio.isPlaying);
		Assert.Equal (0, PlayerPrefs.GetInt ("Sounds"));
		Assert.Null (GameObject.Find ("Settings/Sounds/Enabled"));
		Click ("Settings/Sounds");
		Assert.True (Camera.main.audio.isPlaying);
		Click ("Settings/Effects");
		Assert.Equal (0, PlayerPrefs.GetInt ("Effects"));
		Click ("Settings/Back");

		game.energy_decrease_time = 1000;
		Play ();
		Clear_field ();
		GameObject tree = Under_cloud (game.objects_forest [0]);
		Tap ();
		Assert.Equal (10, Score);
		// With effects off, the hit still scores but the fire emits nothing.
		Assert.Equal (0, tree.transform.FindChild ("Fire").GetComponent<ParticleEmitter> ().emitted);
	}

	[Fact]
	public void Help_opens_on_the_first_tab_and_about_turns_its_gears ()
	{
		Click ("Menu/Help");
		Assert.NotNull (GameObject.Find ("Help/Panel/Tab1/Data"));
		Assert.Null (GameObject.Find ("Help/Panel/Tab2/Data"));
		MenuButton tab2 = GameObject.Find ("Help/Panel/Tab2").GetComponent<MenuButton> ();
		Click ("Help/Panel/Tab2");
		Assert.Null (GameObject.Find ("Help/Panel/Tab1/Data"));
		Assert.NotNull (GameObject.Find ("Help/Panel/Tab2/Data"));
		// The selected tab shows its pushing sprite.
		Assert.Same (tab2.pushing_sprite, tab2.GetComponent<SpriteRenderer> ().sprite);
		Click ("Help/Back");

		Click ("Menu/About");
		Transform gears = GameObject.Find ("About/Gears").transform;
		Quaternion turn = gears.rotation;
		Vector3 position = gears.position;
		Engine.Run (1);
		Assert.NotEqual (turn.w, gears.rotation.w);
		// The gears turn in place: their rotation changes while x stays within three decimals.
		Assert.Equal (position.x, gears.position.x, 3);
		Click ("About/Back");
		Assert.NotNull (GameObject.Find ("Menu/Play"));
		Assert.Null (GameObject.Find ("About/Back"));
	}

	[Fact]
	public void The_share_buttons_open_their_addresses ()
	{
		foreach (string button in new[] {"VK", "Facebook", "Twitter", "Google"})
			Click ("Menu/" + button);
		string opened = output.ToString ();
		Assert.Contains ("Open URL: http://m.vk.com/share.php?url=", opened);
		Assert.Contains ("Open URL: https://www.facebook.com/sharer.php?u=", opened);
		Assert.Contains ("Open URL: https://twitter.com/intent/tweet?text=", opened);
		Assert.Contains ("Open URL: https://plusone.google.com/_/+1/confirm?url=", opened);
	}

	[Fact]
	public void Leaderboard_and_achievements_show_after_sign_in ()
	{
		Click ("Menu/Liderboard");
		Assert.Contains ("Play Games leaderboards:", output.ToString ());
		// Achievements are opened only after the platform is activated, and the user is signed in
		// by then.
		PlayGamesPlatform.Activate ();
		Click ("Menu/Achievements");
		Assert.True (Social.localUser.authenticated);
		Assert.Contains ("Play Games achievements:", output.ToString ());
	}

	[Fact]
	public void Escape_in_the_menu_saves_and_quits ()
	{
		game.energy_decrease_time = 1000;
		Play ();
		Engine.Key (KeyCode.Escape);
		Engine.Frame ();
		// Escape during a round does not quit. Back in the menu it does, and by then the prefs
		// have been saved with Sounds at 1.
		Assert.False (Engine.quit_called);
		Press ("pause");
		Press ("Exit");
		Press ("Yes");
		Engine.Run (0.1f);
		Engine.Key (KeyCode.Escape);
		Engine.Frame ();
		Assert.True (Engine.quit_called);
		Assert.Equal (1, PlayerPrefs.saved ["Sounds"]);
	}
}
