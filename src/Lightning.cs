/*
 * Runs a side-scrolling tap game: terrain pieces scroll past under a cloud, and each mouse release
 * strikes lightning at whatever lies in a fixed rectangle below the cloud, scoring points and
 * spending or regaining an energy value. Start caches child transforms, loads settings from
 * PlayerPrefs, builds the first terrain piece and shows the menu. StartLevel resets round state
 * and starts the energy drain and the recharge animation. FixedUpdate scrolls and leapfrogs two
 * terrain pieces, regenerating each mesh and its objects, while Update turns taps into score,
 * combo and energy changes. The flags game and control gate movement and input. When energy
 * reaches zero, Energy_update stops every coroutine and runs Stop, which reports results through
 * Social and returns to a menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lightning : MonoBehaviour
{
	/// <summary>
	/// Prefabs and scene objects set in the Inspector; Lightning_segment is instantiated once per
	/// bolt piece, and the single-object prefabs are spawned by Generate_bonuses.
	/// </summary>
	public GameObject Lightning_segment, Rain, Plane_big, Plane_small, Gangnam_style, UFO, Tesla, Dinosaur, menu, menu_results, game_help, banner, interstitial_banner;
	/// <summary>
	/// speed_terrain is in units per second and becomes a per-fixed-step offset in StartLevel;
	/// terrain_width is both a piece's length and the leapfrog offset; start_contact_size is the
	/// width of the hit rectangle; combo_timeout, energy_decrease_time and tornado_time are in
	/// seconds.
	/// </summary>
	public float speed_terrain, terrain_width, terrain_min_height, terrain_max_height, start_contact_size, combo_timeout, energy_decrease_time, tornado_time;
	/// <summary>
	/// Subtracted from energy on each tick of Energy_decrease.
	/// </summary>
	public int energy_decrease_value;
	/// <summary>
	/// Generate_terrain picks one of the first three arrays for each piece; objects_background is
	/// used only once, in Start.
	/// </summary>
	public GameObject[] objects_forest, objects_city, objects_road, objects_background;
	public GUIStyle score_style, meters_style, pause_style, button_style, gui_text, gui_pause;
	public Material material_grass, material_road, material_stone;
	/// <summary>
	/// sounds_lightning plays on a hit, sounds_lightning_low on a miss.
	/// </summary>
	public AudioClip[] sounds_lightning, sounds_lightning_low;
	private Transform _transform;
	private Transform lightning;
	/// <summary>
	/// Found by child name in Start; a missing child leaves null here and fails on first use.
	/// </summary>
	private Transform terrain1, terrain2, flash, cloud_main, tornado, speedup, help;
	private Transform tornado_indicator;
	private Transform gui_lightning;
	/// <summary>
	/// speed_move is the terrain offset applied every FixedUpdate, scaled by each SpeedUp;
	/// tornado_indicator_scale is the full bar size captured in Start and treated as 100%.
	/// </summary>
	private Vector3 speed_move, tornado_indicator_scale;
	private AudioSource sound;
	/// <summary>
	/// Rest size and position of the recharge icon, restored at the end of GUI_Lightning.
	/// </summary>
	private Vector3 gui_lightning_scale, gui_lightning_position;
	/// <summary>
	/// Corners of the hit rectangle passed to Physics2D.OverlapAreaAll. With the cloud at (0, 20)
	/// and start_contact_size 6, it spans (-3, 20) to (3, terrain_min_height).
	/// </summary>
	private Vector2 contact_left_top, contact_right_bottom;
	/// <summary>
	/// meters grows by half the scroll distance; terrain_last_height carries the right-edge height
	/// of the last piece so the next one joins it; objects_frequency is the chance of a decoration
	/// per column.
	/// </summary>
	private float meters, terrain_last_height = -20, objects_frequency = 0.8f, last_hit;
	/// <summary>
	/// game means a round is running; control means taps are accepted; exit and restart mark a
	/// pending confirmation in the pause menu; show_help and show_rate mean those panels are open;
	/// is_tornado suspends the combo timeout and indicator updates.
	/// </summary>
	private bool game, control, exit, restart, sound_enable, effects_enable, show_help, show_rate, is_tornado;
	/// <summary>
	/// Each fires its speed-up once per round and is cleared in StartLevel.
	/// </summary>
	private bool speed_increase_500_meters, speed_increase_3000_meters, speed_increase_500_score, speed_increase_3000_score;
	/// <summary>
	/// energy is kept within 0..100 by Energy_update; speed_level counts speed-ups and gates rarer
	/// spawns in Generate_bonuses.
	/// </summary>
	private int energy, score, combo, speed_level, days, destroyed_objects, max_combo;
	/// <summary>
	/// Per-round tallies sent by Score; rounds counts started rounds and is reset by Stop once it
	/// reaches two.
	/// </summary>
	private int planes, dancers, dinosaurs, UFOs, rounds, tornados;
	private TextMesh energy_text, combo_text;
	private MeshFilter terrain_mesh1, terrain_mesh2, ground_mesh1, ground_mesh2;
	private Clouds clouds;
	private GameObject menu_background;
	private Renderer tornado_indicator_renderer, gui_lightning_renderer;
	/// <summary>
	/// Working list for Generate_lightning. Generate_terrain assigns a fresh list on every call,
	/// and Start calls it before any strike can happen.
	/// </summary>
	private List <Segment> segments;
	/// <summary>
	/// One straight piece of a bolt and the alpha it is drawn with.
	/// </summary>
	private struct Segment
	{
		public Vector3 start, end;
		public float brightness;
		public Segment (Vector3 Start, Vector3 End, float Brightness)
		{
			start = Start;
			end = End;
			brightness = Brightness;
		}
	}
 
	/// <summary>
	/// Caches children, reads or initialises saved settings, builds terrain1 and shows the menu;
	/// gameplay waits for StartLevel.
	/// </summary>
	void Start ()
	{
		_transform = transform;
		sound = audio;
		flash = _transform.FindChild ("Flash");
		terrain1 = _transform.FindChild ("Terrain1");
		terrain2 = _transform.FindChild ("Terrain2");
		clouds = _transform.FindChild ("Clouds").GetComponent <Clouds> ();
		// energy is still 0 here, so no extra clouds show until StartLevel raises it to 100.
		clouds.Clouds_count = energy / 20;
		cloud_main = _transform.FindChild ("CloudDark");
		// The rain child's width is matched to the hit rectangle's width.
		cloud_main.FindChild ("Rain").localScale = new Vector3 (start_contact_size, 1, 1);
		speedup = _transform.FindChild ("SpeedUp");
		energy_text = cloud_main.FindChild ("Energy").GetComponent <TextMesh> ();
		combo_text = _transform.FindChild ("Combo").GetComponent <TextMesh> ();
		tornado = _transform.FindChild ("Tornado");
		tornado_indicator = _transform.FindChild ("TornadoBorder").FindChild("TornadoIndicator");
		tornado_indicator_renderer = tornado_indicator.renderer;
		tornado_indicator_scale = tornado_indicator.localScale;
		gui_lightning = cloud_main.FindChild ("GUILightning");
		gui_lightning_scale = gui_lightning.localScale;
		gui_lightning_position = gui_lightning.position;
		gui_lightning_renderer = gui_lightning.renderer;
		menu_background = _transform.FindChild ("MenuBackground").gameObject;
		terrain_mesh1 = terrain1.GetComponent <MeshFilter> ();
		terrain_mesh2 = terrain2.GetComponent <MeshFilter> ();
		ground_mesh1 = terrain1.FindChild ("Ground").GetComponent <MeshFilter> ();
		ground_mesh2 = terrain2.FindChild ("Ground").GetComponent <MeshFilter> ();
		// Computed once from the cloud's starting position, so the hit area does not follow later
		// cloud movement.
		contact_left_top = cloud_main.position - new Vector3(start_contact_size / 2 , 0);
		contact_right_bottom = new Vector3(cloud_main.position.x + start_contact_size / 2, terrain_min_height);
		last_hit = Time.time;
		//Background
		int background_count = Random.Range (1, 5);
		Transform item, background = new GameObject ("Background").transform;
		background.parent = transform;
		background.position = new Vector3 (0, 0, 7);
		for (int i = 0; i < background_count; i++)
		{
			item = ((GameObject) Instantiate (objects_background [Random.Range (0, objects_background.Length)])).transform;
			item.parent = background;
			// x runs from -90 to 89 (integer overload); z is a small local offset in front of the
			// parent placed at z 7.
			item.localPosition = new Vector3 (Random.Range (-90, 90), Random.Range (terrain_min_height, terrain_max_height), Random.value);
		}
		//PlayerPrefs
		if (PlayerPrefs.HasKey ("Sounds"))
		{
			if (PlayerPrefs.GetInt ("Sounds") == 1)
				sound_enable = true;
			else
				sound_enable = false;
		}
		else
		{
			PlayerPrefs.SetInt ("Sounds", 1);
			sound_enable = true;
		}
		if (PlayerPrefs.HasKey ("Effects"))
		{
			if (PlayerPrefs.GetInt ("Effects") == 1)
				effects_enable = true;
			else
				effects_enable = false;
		}
		else
		{
			PlayerPrefs.SetInt ("Effects", 1);
			effects_enable = true;
		}
		// Help flags use 0 for not yet shown; Show_help stores 1 under "Help" plus the panel name
		// once it has been shown.
		if (! PlayerPrefs.HasKey ("HelpControl"))
			PlayerPrefs.SetInt ("HelpControl", 0);
		if (! PlayerPrefs.HasKey ("HelpCloud"))
			PlayerPrefs.SetInt ("HelpCloud", 0);
		if (! PlayerPrefs.HasKey ("HelpTesla"))
			PlayerPrefs.SetInt ("HelpTesla", 0);
		if (! PlayerPrefs.HasKey ("HelpMeters500"))
			PlayerPrefs.SetInt ("HelpMeters500", 0);
		if (! PlayerPrefs.HasKey ("HelpMeters3000"))
			PlayerPrefs.SetInt ("HelpMeters3000", 0);
		if (! PlayerPrefs.HasKey ("HelpScore500"))
			PlayerPrefs.SetInt ("HelpScore500", 0);
		if (! PlayerPrefs.HasKey ("HelpScore3000"))
			PlayerPrefs.SetInt ("HelpScore3000", 0);
		if (! PlayerPrefs.HasKey ("HelpCombo5"))
			PlayerPrefs.SetInt ("HelpCombo5", 0);
		if (! PlayerPrefs.HasKey ("HelpTornado"))
			PlayerPrefs.SetInt ("HelpTornado", 0);
		// Countdown of finished rounds before the rate prompt; Stop decrements it, and the
		// prompt's OK and Later buttons reset it to 50 and 10.
		if (! PlayerPrefs.HasKey ("Rate"))
			PlayerPrefs.SetInt ("Rate", 10);
		if (sound_enable)
			Camera.main.audio.Play ();
		// Only terrain1 is generated here; terrain2 is rebuilt by FixedUpdate when it falls
		// behind.
		Generate_terrain (terrain_mesh1, ground_mesh1);
		MenuShow ();
		// Makes the Play Games platform the active Social implementation and signs in; Stop later
		// checks the sign-in state before reporting scores.
		GooglePlayGames.PlayGamesPlatform.Activate();
		Social.localUser.Authenticate ((bool success) => {});
		banner.GetComponent <AdmobVNTIS> ().hideBanner ();
	}
	/// <summary>
	/// Starts a round, re-reading the Sounds and Effects prefs so that values saved since Start
	/// take effect.
	/// </summary>
	void StartLevel ()
	{
		if (PlayerPrefs.GetInt ("Sounds") == 1)
			sound_enable = true;
		else
			sound_enable = false;
		if (PlayerPrefs.GetInt ("Effects") == 1)
			effects_enable = true;
		else
			effects_enable = false;
		rounds++;
		MenuHide ();
		// Energy_update then shows 100% in green and sets five clouds.
		energy = 100;
		Energy_update ();
		speed_increase_3000_score = speed_increase_3000_meters = speed_increase_500_meters = speed_increase_500_score = false;
		meters = days = score = speed_level = destroyed_objects = 0;
		planes = dancers = dinosaurs = UFOs = 0;
		max_combo = tornados = combo = 0;
		Tornado_indicator_update ();
		// Per-step scroll offset, which also discards speed-ups from the previous round. Example:
		// speed_terrain 10 at a 0.02 s fixed step gives 0.2 units per step.
		speed_move = new Vector3 (speed_terrain * Time.fixedDeltaTime, 0);
		game = true;
		cloud_main.FindChild ("Rain").particleSystem.Play ();
		_transform.FindChild ("Day").SendMessage ("Start_day");
		tornado_indicator.parent.gameObject.SetActive (true);
		// control stays false until this recharge animation finishes, so the first tap is accepted
		// only after about 0.6 s.
		StartCoroutine (GUI_Lightning ());
		// Drains energy on a timer until the round ends.
		StartCoroutine (Energy_decrease ());
		banner.GetComponent <AdmobVNTIS> ().showBanner ();
		if (PlayerPrefs.GetInt ("HelpControl") == 0)
			StartCoroutine (Show_help ("Control"));
	}
	void MenuShow ()
	{
		control = game = false;
		menu.SetActive (true);
	}
	/// <summary>
	/// Waits for any open help panel to close, then counts distance and score up in 50 steps of
	/// 0.02 s before updating the best records. Example: 250 m shows 0, 5, 10 … 245, then 250.
	/// </summary>
	IEnumerator MenuResultsShow ()
	{
		while (show_help) yield return new WaitForFixedUpdate ();
		control = game = false;
		menu_results.SetActive (true);
		// steps is a float, so score / steps does not truncate as integer division.
		float steps = 50, step_meters = meters / steps, step_score = score / steps;
		TextMesh text_meters = menu_results.transform.FindChild ("Distance").GetComponent <TextMesh> (), text_score = menu_results.transform.FindChild ("Score").GetComponent <TextMesh> ();
		menu_results.transform.FindChild ("BestDistance").gameObject.SetActive (false);
		menu_results.transform.FindChild ("BestScore").gameObject.SetActive (false);
		for (int i = 0; i < steps; i++)
		{
			text_meters.text = (step_meters * i).ToString("0.0 m");
			text_score.text = (step_score * i).ToString ("0");
			yield return new WaitForSeconds (0.02f);
		}
		text_meters.text = meters.ToString ("0.0 m");
		text_score.text = score.ToString ();
		menu_results.transform.FindChild ("BestDistance").gameObject.SetActive (true);
		menu_results.transform.FindChild ("BestScore").gameObject.SetActive (true);
		// Records are stored as floats, including the integer score.
		if (! PlayerPrefs.HasKey ("BestDistance"))
			PlayerPrefs.SetFloat("BestDistance", meters);
		else
		{
			if (PlayerPrefs.GetFloat ("BestDistance") < meters)
				PlayerPrefs.SetFloat("BestDistance", meters);
		}
		if (! PlayerPrefs.HasKey ("BestScore"))
			PlayerPrefs.SetFloat("BestScore", score);
		else
		{
			if (PlayerPrefs.GetFloat ("BestScore") < score)
				PlayerPrefs.SetFloat("BestScore", score);
		}
		menu_results.transform.FindChild ("BestDistance").GetComponent <TextMesh> ().text = PlayerPrefs.GetFloat("BestDistance").ToString("0.0 m");
		menu_results.transform.FindChild ("BestScore").GetComponent <TextMesh> ().text = PlayerPrefs.GetFloat("BestScore").ToString();
	}
	/// <summary>
	/// Sets game but not control; input resumes only when GUI_Lightning finishes.
	/// </summary>
	void MenuHide ()
	{
		game = true;
		menu.SetActive (false);
		menu_results.SetActive (false);
	}
	/// <summary>
	/// Waits while another panel is open, so several triggers queue up; it does nothing if the
	/// round ended meanwhile. Clearing game stops scrolling and Energy_decrease skips its drain
	/// while show_help is set. The panel then grows, types out its text and finally freezes time
	/// until OnGUI's Continue.
	/// </summary>
	IEnumerator Show_help (string obj)
	{
		while (show_help) yield return new WaitForFixedUpdate ();
		if (game)
		{
			show_help = true;
			game = control = false;
			menu_background.SetActive (true);
			// help is a child of this instance, so destroying help.parent removes the whole panel.
			Transform t = ((GameObject) Instantiate (game_help)).transform;
			help = t.FindChild (obj);
			help.gameObject.SetActive (true);
			TextMesh text = help.FindChild ("Text").GetComponent <TextMesh> ();
			string annotation = text.text;
			text.text = string.Empty;
			// The scale grows by one fixed step each step, so it reaches 1 after 1 /
			// fixedDeltaTime steps, for example 50 steps or 1 s at 0.02; the last step may
			// overshoot slightly past 1.
			Vector3 speed = Vector3.one * Time.fixedDeltaTime / 1;
			t.localScale = Vector3.zero;
			while (t.localScale.x < 1)
			{
				t.localScale += speed;
				yield return new WaitForFixedUpdate ();
			}
			yield return new WaitForSeconds (0.5f);
			for (int i = 0; i < annotation.Length; i++)
			{
				text.text += annotation [i];
				// Holding any key or mouse button shows the remaining text at once.
				if (Input.anyKey)
				{
					text.text = annotation;
					break;
				}
				if (annotation [i] == ' ')
					yield return new WaitForSeconds (0.05f);
				else if (annotation [i] == '\n')
					yield return new WaitForSeconds (0.1f);
				else
					yield return new WaitForSeconds (Random.Range (0.01f, 0.03f));
			}
			PlayerPrefs.SetInt ("Help" + obj, 1);
			// Freezing time halts FixedUpdate and the other timed coroutines; OnGUI's help branch
			// needs both show_help and a zero timeScale.
			Time.timeScale = 0;
		}
	}
	/// <summary>
	/// Strikes on mouse release during play. The Escape branch runs whenever game or control is
	/// false, including during a recharge, and saves prefs before quitting.
	/// </summary>
	void Update ()
	{
		if (game && control)
		{
			if (Input.GetMouseButtonUp (0))
			{
				Collider2D[] contacts = Physics2D.OverlapAreaAll (contact_left_top, contact_right_bottom);
				if (contacts.Length > 0)
				{
					for (int i = 0; i < contacts.Length; i++)
					{
						// Disabling the collider keeps the same object from being hit again.
						contacts [i].enabled = false;
						// combo rises once per contact, so later objects in the same strike get a
						// higher multiplier. Example: two objects tagged 20 from combo 0 give +20
						// score and -13 energy (3 + 20/2), then +40 and -8 (3 + 20/4).
						combo++;
						Tornado_indicator_update ();
						int value = 0;
						// A numeric tag is the object's point value; any other tag is handled by
						// Bonus_apply, where combo is already at least 1, so its divisions by
						// combo are defined.
						if (int.TryParse (contacts [i].tag, out value))
						{
							//Destroyable object
							destroyed_objects++;
							score += (value * combo);
							energy -= 3 + value / (2 * combo);
						}
						else
							//Bonus
							Bonus_apply (contacts [i]);
						if (effects_enable)
							contacts [i].SendMessage ("Animation", SendMessageOptions.DontRequireReceiver);
					}
					// The 3000 check runs only after the 500 speed-up has fired; each threshold
					// fires once per round.
					if (! speed_increase_500_score)
					{
						if (score > 500)
						{
							StartCoroutine (SpeedUp (1.2f));
							speed_increase_500_score = true;
							if (PlayerPrefs.GetInt ("HelpScore500") == 0)
								StartCoroutine (Show_help ("Score500"));
						}
					}
					else if (! speed_increase_3000_score)
					{
						if (score > 3000)
						{
							StartCoroutine (SpeedUp (1.1f));
							speed_increase_3000_score = true;
							if (PlayerPrefs.GetInt ("HelpScore3000") == 0)
								StartCoroutine (Show_help ("Score3000"));
						}
					}
					// max_combo is updated only after all contacts are handled, so the 1.3
					// speed-up fires only when a strike ends with combo exactly 5; a single strike
					// going from 4 to 6 skips it.
					if (combo > 1 && max_combo < combo)
					{
						max_combo = combo;
						if (max_combo == 5)
						{
							StartCoroutine (SpeedUp (1.3f));
							if (PlayerPrefs.GetInt ("HelpCombo5") == 0)
								StartCoroutine (Show_help ("Combo5"));
						}
					}
					// The bolt runs from the top of the recharge icon to the top of the first
					// contact's renderer bounds, which assumes that object has a renderer.
					last_hit = Time.time;
					Generate_lightning (new Vector3 (gui_lightning.position.x, gui_lightning_renderer.bounds.max.y, cloud_main.position.z),
					                    new Vector3 (contacts [0].transform.position.x, contacts [0].renderer.bounds.max.y, cloud_main.position.z), 0.5f);
				}
				else
				{
					//Missed
					energy -= 10; 
					combo = 0;
					is_tornado = false;
					Tornado_indicator_update ();
					StartCoroutine (Flash_animation ());
				}
				// Runs after a hit or a miss and may end the round.
				Energy_update ();
			}
		}
		else if (Input.GetKeyDown (KeyCode.Escape))
		{
			PlayerPrefs.Save ();
			Application.Quit ();
		}
	}
	void FixedUpdate ()
	{
		if (game)
		{
			terrain1.position -= speed_move;
			terrain2.position -= speed_move;
			// Distance is half the scroll distance. Example: 0.2 units per step adds 0.1 m, or 5 m
			// per second at 50 steps per second.
			meters += speed_move.x / 2;
			if (! speed_increase_500_meters)
			{
				if (meters > 500)
				{
					StartCoroutine (SpeedUp (1.2f));
					speed_increase_500_meters = true;
					if (PlayerPrefs.GetInt ("HelpMeters500") == 0)
						StartCoroutine (Show_help ("Meters500"));
				}
			}
			else if (! speed_increase_3000_meters)
			{
				if (meters > 3000)
				{
					StartCoroutine (SpeedUp (1.1f));
					speed_increase_3000_meters = true;
					if (PlayerPrefs.GetInt ("HelpMeters3000") == 0)
						StartCoroutine (Show_help ("Meters3000"));
				}
			}
			// The piece further left is rebuilt and moved terrain_width ahead of the other once
			// the other crosses x 0. Example: width 200 and terrain2 at -0.1 moves terrain1 to
			// 199.9.
			if (terrain1.position.x < terrain2.position.x)
			{
				if (terrain2.position.x <  0)
				{
					Generate_terrain (terrain_mesh1, ground_mesh1);
					terrain1.position = terrain2.position + new Vector3 (terrain_width, 0, 0);
				}
			}
			else
			{
				if (terrain1.position.x <  0)
				{
					Generate_terrain (terrain_mesh2, ground_mesh2);
					terrain2.position = terrain1.position + new Vector3 (terrain_width, 0, 0);
				}
			}
			//Leave by timeout
			if (combo > 0 && ! is_tornado)
			{
				if (Time.time - last_hit > combo_timeout)
				{
					combo = 0;
					Tornado_indicator_update ();
				}
			}
		}
	}
	/// <summary>
	/// Builds a bolt by midpoint displacement: four passes each split every segment at an offset
	/// midpoint, with the offset range halving from 10 to 1.25. The main path ends with 16 pieces
	/// plus branches. Branch chance starts at 0.5 and grows along the list by (power - 0.3), for
	/// example up to about 0.7 at power 0.5.
	/// </summary>
	void Generate_lightning (Vector3 start, Vector3 end, float power)
	{
		segments.Clear ();
		segments.Add (new Segment (start, end, 0.95f));
		Vector3 sub, next;
		float deviation = 10;
		int count;
		for (int n = 0; n < 4; n++)
		{
			count = segments.Count;
			for (int i = 0; i < count; i++)
			{
				sub = segments [i].end - segments [i].start;
				next = segments [i].start + sub / 2;
				// The midpoint moves along (-y, -x) of the segment direction; for a near-vertical
				// bolt this is sideways.
				next += new Vector3 (-sub.normalized.y, -sub.normalized.x, 0) * Random.Range (-deviation, deviation);
				segments.Add (new Segment (segments [i].start, next, segments [i].brightness));
				segments.Add (new Segment (next, segments [i].end, segments [i].brightness));
				if (Random.value < 0.5f + i * (power - 0.3f) / count)
				{
					// A branch heads downward with a random horizontal lean and is 0.3 to 0.6
					// times the parent segment's length.
					Vector3 third = next + new Vector3 (sub.normalized.x + Random.Range (-1f, 1f), - 1, 0).normalized * sub.magnitude * Random.Range (0.3f, 0.6f);
					segments.Add (new Segment (next, third, 0.8f));
				}
			}
			// Keeps only the pieces added in this pass and drops their parents, the first count
			// entries.
			segments = segments.GetRange (count, segments.Count - count);
			deviation /= 2;
		}
		// The field holds the latest bolt so Lightning_animation and Stop can destroy it.
		lightning = new GameObject ("Lightning").transform;
		for (int i = 0; i < segments.Count; i++)
		{
			Transform t = ((GameObject) Instantiate (Lightning_segment)).transform;
			t.parent = lightning;
			sub = segments [i].end - segments [i].start;
			// Width tapers from 0.5 at the first piece toward 0.2 at the last; the extra 0.1 of
			// length overlaps neighbours so no gaps show.
			t.localScale = new Vector3 (0.3f * (1f - 1f * i / segments.Count) + 0.2f, sub.magnitude + 0.1f, 1);
			t.position = segments [i].start + sub / 2;
			t.rotation = Quaternion.LookRotation (Vector3.forward, sub);
			// Alpha fades by up to 0.2 along the list, from 0.95 for main pieces and 0.8 for
			// branches.
			t.renderer.material.color = new Color (1, 1, 1, segments [i].brightness - 0.2f * i / segments.Count);
		}
		StartCoroutine (Lightning_animation ());
	}
	/// <summary>
	/// Flickers the bolt and screen flash 3 or 4 times (upper bound excluded), 0.02 to 0.05 s per
	/// phase, then destroys the bolt; the recharge it starts blocks input meanwhile.
	/// </summary>
	IEnumerator Lightning_animation ()
	{
		StartCoroutine (GUI_Lightning ());
		int count = Random.Range (3, 5);
		if (sound_enable)
			sound.PlayOneShot (sounds_lightning [Random.Range (0, sounds_lightning.Length)]);
		for (int i = 0; i < count; i++)
		{
			lightning.gameObject.SetActive (true);
			flash.gameObject.SetActive (true);
			yield return new WaitForSeconds (Random.Range (0.02f, 0.05f));
			lightning.gameObject.SetActive (false);
			flash.gameObject.SetActive (false);
			yield return new WaitForSeconds (Random.Range (0.02f, 0.05f));
		}
		Destroy (lightning.gameObject);
	}
	/// <summary>
	/// Clears control and regrows the icon from zero height over 0.6 s. The texture scale f and
	/// offset 1 - f reveal the top part, and the centre moves from the top edge down to rest, so
	/// the top edge stays fixed. Example: at f 0.5 the centre sits a quarter height above rest. It
	/// ends white with control restored.
	/// </summary>
	IEnumerator GUI_Lightning ()
	{
		control = false;
		Vector3 speed_scale = new Vector3 (0, gui_lightning_scale.y * Time.fixedDeltaTime / 0.6f, 0);
		gui_lightning.localScale = new Vector3 (gui_lightning_scale.x, 0, gui_lightning_scale.z);
		gui_lightning.position = new Vector3 (gui_lightning.position.x, gui_lightning_position.y + gui_lightning_scale.y * 0.5f, gui_lightning.position.z);
		gui_lightning_renderer.material.SetTextureScale ("_MainTex", new Vector2 (1, 0));
		gui_lightning_renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 1));
		gui_lightning_renderer.material.color = new Color (0.5f, 0.5f, 0.5f, 1);
		while (gui_lightning.localScale.y < gui_lightning_scale.y)
		{
			gui_lightning.localScale += speed_scale;
			gui_lightning.position = new Vector3 (gui_lightning.position.x, gui_lightning_position.y + gui_lightning_scale.y * 0.5f * 
			                                       (1 - gui_lightning.localScale.y / gui_lightning_scale.y), gui_lightning.position.z);
			gui_lightning_renderer.material.SetTextureScale ("_MainTex", new Vector2 (1, gui_lightning.localScale.y / gui_lightning_scale.y));
			gui_lightning_renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 1 - gui_lightning.localScale.y / gui_lightning_scale.y));
			yield return new WaitForFixedUpdate ();
		}
		gui_lightning.localScale = gui_lightning_scale;
		gui_lightning.position = gui_lightning_position;
		gui_lightning_renderer.material.SetTextureScale ("_MainTex", new Vector2 (1, 1));
		gui_lightning_renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 0));
		gui_lightning_renderer.material.color = new Color (1, 1, 1, 1);
		control = true;
	}
	/// <summary>
	/// Miss feedback: flash and low sound, with the same recharge lockout.
	/// </summary>
	IEnumerator Flash_animation ()
	{
		StartCoroutine (GUI_Lightning ());
		int count = Random.Range (3, 5);
		if (sound_enable)
			sound.PlayOneShot (sounds_lightning_low [Random.Range (0, sounds_lightning_low.Length)]);
		for (int i = 0; i < count; i++)
		{
			flash.gameObject.SetActive (true);
			yield return new WaitForSeconds (Random.Range (0.02f, 0.05f));
			flash.gameObject.SetActive (false);
			yield return new WaitForSeconds (Random.Range (0.02f, 0.05f));
		}
	}
	/// <summary>
	/// Waits for any earlier speed-up display to finish, then raises speed at once and blinks the
	/// overlay five times. Each fade takes 10 steps at a 0.02 s step. Multipliers compound: 1.2
	/// from distance and 1.2 from score give 1.44.
	/// </summary>
	IEnumerator SpeedUp (float multiplier)
	{
		while (speedup.gameObject.activeSelf) yield return new WaitForFixedUpdate ();
		speed_level++;
		speed_move *= multiplier;
		speedup.gameObject.SetActive (true);
		Material mat = speedup.renderer.material;
		mat.color = new Color (1, 1, 1, 0);
		float speed = Time.fixedDeltaTime / 0.2f;
		for (int i = 0; i < 5; i++)
		{
			// If the round ends mid-display, the remaining blinks are skipped.
			if (game)
			{
				while (1 - mat.color.a > speed)
				{
					mat.color = new Color (1, 1, 1, mat.color.a + speed);
					yield return new WaitForFixedUpdate ();
				}
				mat.color = new Color (1, 1, 1, 1);
				yield return new WaitForSeconds (0.1f);
				while (mat.color.a > speed)
				{
					mat.color = new Color (1, 1, 1, mat.color.a - speed);
					yield return new WaitForFixedUpdate ();
				}
				mat.color = new Color (1, 1, 1, 0);
				yield return new WaitForSeconds (0.1f);
			}
		}
		speedup.gameObject.SetActive (false);
	}
	/// <summary>
	/// Rebuilds one terrain piece: a strip of columns with random surface heights, a thin ground
	/// band in front of it, decorations and bonuses.
	/// </summary>
	void Generate_terrain (MeshFilter mesh_filter, MeshFilter mesh_filter_ground)
	{
		float terrain_depth = -55, terrain_curve = terrain_max_height - terrain_depth;
		segments = new List<Segment> ();
		Mesh mesh, mesh_ground;
		// An existing mesh is cleared and reused; otherwise both meshes are created, which assumes
		// the ground filter has a mesh whenever the main one does.
		if (mesh_filter.sharedMesh != null)
		{
			mesh = mesh_filter.sharedMesh;
			mesh.Clear ();
			mesh_ground = mesh_filter_ground.sharedMesh;
			mesh_ground.Clear ();
		}
		else
		{
			mesh = new Mesh();
			mesh_ground = new Mesh ();
			mesh_filter.sharedMesh = mesh;
			mesh_filter_ground.sharedMesh = mesh_ground;
		}
		GameObject[] objects;
		// The integer range yields 0 to 2, and the choice sets both the object set and the ground
		// material.
		switch (Random.Range (0, 3))
		{
			case 0: objects = objects_forest; mesh_filter_ground.renderer.material = material_grass; break;
			case 1: objects = objects_city; mesh_filter_ground.renderer.material = material_stone; break;
			case 2: objects = objects_road; mesh_filter_ground.renderer.material = material_road; break;
			default: objects = objects_forest; break;
		}
		List <float> widths = new List <float> ();
		float width_left = terrain_width;
		// Column widths of 30 to 50 are drawn until they cover terrain_width, then the last one
		// absorbs the overshoot. Example: width 100 gives 40, 35, 45 and leaves -20, so the last
		// becomes 25; a remainder under 5 is merged into the previous column.
		while (width_left > 0)
		{
			float step_meters = Random.Range (30f, 50f);
			widths.Add (step_meters);
			width_left -= step_meters;
		}
		widths [widths.Count - 1] += width_left;
		if (widths [widths.Count - 1] < 5)
		{
			widths [widths.Count - 2] += widths [widths.Count - 1];
			widths.RemoveAt (widths.Count - 1);
		}
		// Removes the previous decorations and bonuses immediately, so the new Objects child is
		// the only one found next time. The object must exist on every call.
		DestroyImmediate (mesh_filter.transform.FindChild ("Objects").gameObject);
		Transform ts, parent = new GameObject ("Objects").transform;
		parent.parent = mesh_filter.transform;
		parent.localPosition = new Vector3 (0, 0, 1);
		
		int k = 0;
		
		// Vertices come in pairs for each column edge: even indices on the surface, odd ones at
		// terrain_depth; each column adds two triangles.
		Vector3[] vertices = new Vector3[widths.Count * 2 + 2];
		Vector3[] normals = new Vector3[vertices.Length];
		Vector3[] vertices_ground = new Vector3[vertices.Length];
		Vector2[] uv = new Vector2[vertices.Length];
		Vector2[] uv_ground = new Vector2[vertices.Length];
		int[] triangles = new int[widths.Count * 6];
		
		// The left edge starts at the previous piece's last height so the two pieces join.
		vertices [0] = new Vector3 (-100, terrain_last_height);
		vertices [1] = new Vector3 (-100, terrain_depth);
		// The ground band sits at z -1, in front of the terrain, hugging the surface.
		vertices_ground [0] = vertices [0] + new Vector3 (0, 1, -1);
		vertices_ground [1] = vertices [0] + new Vector3 (0, -1, -1);
		normals [0] = normals [1] = new Vector3 (0, 0, -1).normalized;
		// v is the height fraction between terrain_depth and the maximum height. Example: max 10
		// and y 0 give 55/65, about 0.85.
		uv [0] = new Vector2 (0, (vertices [0].y - terrain_depth) / terrain_curve);
		uv [1] = new Vector2 (0, 0);
		uv_ground [0] = new Vector2 (0, 1);
		uv_ground [1] = new Vector2 (0, 0);
		
		for (int i = 2; i < vertices.Length; i+=2)
		{
			// vertices[i - 1] is the previous bottom vertex, which shares the previous column's x.
			vertices [i] = new Vector3 (vertices [i - 1].x + widths [(i - 2) / 2], Random.Range (terrain_min_height, terrain_max_height));
			vertices [i + 1] = new Vector3 (vertices [i].x, terrain_depth);
			vertices_ground [i] = vertices [i] + new Vector3 (0, 1.5f, -1);
			vertices_ground [i + 1] = vertices [i] + new Vector3 (0, -0.5f, -1);
			triangles [k] = i - 2;
			triangles [k + 1] = i;
			triangles [k + 2] = i - 1;
			triangles [k + 3] = i - 1;
			triangles [k + 4] = i;
			triangles [k + 5] = i + 1;
			k += 6;
			normals [i] = normals [i + 1] = normals [0];
			uv [i] = new Vector2 ((vertices [i].x - vertices [0].x) / terrain_width, (vertices [i].y - terrain_depth) / terrain_curve);
			uv [i + 1] = new Vector2 (uv [i].x, 0);
			// Integer i % 4 / 2 alternates u between 1 and 0 (i = 2 gives 1, i = 4 gives 0), so
			// the ground texture repeats once per column.
			uv_ground [i] = new Vector2 (i % 4 / 2, 1);
			uv_ground [i + 1] = new Vector2 (i % 4 / 2, 0);
			if (Random.value < objects_frequency)
			{
				ts = ((GameObject) Instantiate (objects [Random.Range (0, objects.Length)])).transform;
				ts.parent = parent;
				// The object sits at a random point on the surface edge between the previous and
				// current top vertices; half are mirrored by a negative x scale.
				ts.localPosition = vertices [i] + (vertices [i - 2] - vertices [i]).normalized * Random.Range (0, (vertices [i - 2] - vertices [i]).magnitude);
				if (Random.value < 0.5f)
					ts.localScale = new Vector3 (-1, 1, 1);
			}
		}
		// The last surface vertex becomes the next piece's starting height.
		terrain_last_height = vertices [vertices.Length - 2].y;
		mesh.vertices = vertices;
		mesh_ground.vertices = vertices_ground;
		mesh.triangles = triangles;
		mesh_ground.triangles = triangles;
		mesh.normals = normals;
		mesh_ground.normals = normals;
		mesh.uv = uv;
		mesh_ground.uv = uv_ground;
		mesh.RecalculateNormals ();
		mesh.RecalculateBounds ();
		mesh.Optimize ();
		mesh_ground.RecalculateNormals ();
		mesh_ground.RecalculateBounds ();
		mesh_ground.Optimize ();
		Generate_bonuses (vertices, parent);
	}
	/// <summary>
	/// Rain spawns on 80% of pieces; everything else needs speed_level above 2.
	/// </summary>
	void Generate_bonuses (Vector3[] vertices, Transform parent)
	{
		Transform t;
		int index = 0;
		Vector3 pos;
		if (Random.value < 0.8f)
		{
			t = ((GameObject) Instantiate (Rain)).transform;
			t.parent = parent;
			// The index can be any vertex from 2 up, top or bottom, but y is forced to 0
			// afterwards.
			index = Random.Range (2, vertices.Length);
			pos = vertices [index] + (vertices [index - 2] - vertices [index]).normalized * Random.Range (0, (vertices [index - 2] - vertices [index]).magnitude);
			pos.y = 0;
			t.localPosition = pos; 
		}
		if (speed_level > 2)
		{
			if (Random.value < 0.1f)
			{
				t = ((GameObject) Instantiate (Tesla)).transform;
				t.parent = parent;
				// Always an even index of at least 2, a surface vertex. Example: 8 vertices give
				// Range(1, 4), so 2, 4 or 6.
				index = Random.Range (1, vertices.Length / 2) * 2;
				pos = vertices [index] + (vertices [index - 2] - vertices [index]).normalized * Random.Range (0, (vertices [index - 2] - vertices [index]).magnitude);
				t.localPosition = pos; 
			}
			// One branch at most: planes 20% (30% of them big), else dancer 10%, else dinosaur
			// 10%, else UFO at 10% once speed_level exceeds 3.
			if (Random.value < 0.2f)
			{
				if (Random.value < 0.3f)
					t = ((GameObject) Instantiate (Plane_big)).transform;
				else
					t = ((GameObject) Instantiate (Plane_small)).transform;
				t.parent = parent;
				index = Random.Range (2, vertices.Length);
				pos = vertices [index] + (vertices [index - 2] - vertices [index]).normalized * Random.Range (0, (vertices [index - 2] - vertices [index]).magnitude);
				pos.y = 0;
				t.localPosition = pos; 
			}
			else if (Random.value < 0.1f)
			{
				t = ((GameObject) Instantiate (Gangnam_style)).transform;
				t.parent = parent;
				index = Random.Range (1, vertices.Length / 2) * 2;
				t.localPosition = vertices [index] + (vertices [index - 2] - vertices [index]).normalized * Random.Range (0, (vertices [index - 2] - vertices [index]).magnitude);
				t.GetComponent <Animator> ().Play ("GangnamStyle1");
			}
			else if (Random.value < 0.1f)
			{
				t = ((GameObject) Instantiate (Dinosaur)).transform;
				t.parent = parent;
				index = Random.Range (1, vertices.Length / 2) * 2;
				t.localPosition = vertices [index] + (vertices [index - 2] - vertices [index]).normalized * Random.Range (0, (vertices [index - 2] - vertices [index]).magnitude);
			}
			else if (speed_level > 3 && Random.value < 0.1f)
			{
				// The UFO is not parented under the terrain's Objects child, so rebuilding terrain
				// does not remove it.
				t = ((GameObject) Instantiate (UFO)).transform;
				index = Random.Range (2, vertices.Length);
			}
		}
	}
	/// <summary>
	/// Applies a non-numeric tag. Example: PlaneBig at combo 2 gives +200 score and -30 energy (10
	/// + 40/2). The energy &gt; 0 checks matter because earlier contacts in the same strike may
	/// already have drained energy before Update calls Energy_update.
	/// </summary>
	void Bonus_apply (Collider2D bonus)
	{
		switch (bonus.tag)
		{
			case "Rain":
				if (energy > 0)
				{
					if (PlayerPrefs.GetInt ("HelpCloud") == 0)
						StartCoroutine (Show_help ("Cloud"));
					// Detaching keeps the rain from scrolling away or being destroyed by a terrain
					// rebuild while Magnet pulls it in.
					bonus.transform.parent = null;
					energy += 14 + combo;
					Energy_update ();
					bonus.renderer.material.color = new Color (1, 1, 1, 1);
					bonus.GetComponentInChildren <ParticleSystem> ().Stop ();
					StartCoroutine (Magnet (bonus.transform, cloud_main.position + new Vector3 (0, 0, 1)));
				}
					break;
			case "PlaneBig":
					planes++;
					destroyed_objects++;
					score += 100 * combo;
					energy -= 10 + (int) (40f / combo);
					Energy_update ();
					break;
			case "PlaneSmall":
					planes++;
					destroyed_objects++;
					score += 70 * combo;
					energy -= 10 + (int) (28f / combo);
					Energy_update ();
					break;
			case "Dinosaur":
					dinosaurs++;
					destroyed_objects++;
					score += 100 * combo;
					energy -= 10 + (int) (40f / combo);
					Energy_update ();
					break;
			case "GangnamStyle":
					dancers++;
					score += 100 * combo;
					energy -= 10 + (int) (40f / combo);
					Energy_update ();
					break;
			case "UFO":
					UFOs++;
					score += 150 * combo;
					if (energy > 0)
					{
						energy = 100;
						Energy_update ();
					}
					break;
			case "Tesla":
				if (energy > 0)
				{
					if (PlayerPrefs.GetInt ("HelpTesla") == 0)
						StartCoroutine (Show_help ("Tesla"));
					energy += 40 + 2 * (combo - 1);
					Energy_update ();
				}
					break;
		}
	}
	/// <summary>
	/// Ends or restarts a round. With slow set, the scroll decelerates by half of speed_move per
	/// second, about 2 s, while game stays true. A restart starts the next round directly.
	/// Otherwise it shows an interstitial after every second round, counts down or shows the rate
	/// prompt, reports scores if signed in, then opens results or the menu.
	/// </summary>
	IEnumerator Stop (bool slow, bool restart)
	{
		control = false;
		menu_background.SetActive (false);
		Vector3 speed = speed_move * Time.fixedDeltaTime / 2;
		cloud_main.FindChild ("Rain").particleSystem.Stop ();
		combo = 0;
		is_tornado = false;
		Tornado_indicator_update ();
		tornado_indicator.parent.gameObject.SetActive (false);
		flash.gameObject.SetActive (false);
		speedup.gameObject.SetActive (false);
		banner.GetComponent <AdmobVNTIS> ().hideBanner ();
		if (lightning != null)
			Destroy (lightning.gameObject);
		if (slow)
		{
			while (speed_move.x > speed.x)
			{
				speed_move -= speed;
				yield return new WaitForFixedUpdate ();
			}
		}
		if (restart)
			StartLevel ();
		else
		{
			game = false;
			if (rounds >= 2)
			{
				rounds = 0;
				interstitial_banner.GetComponent <AdmobVNTIS_Interstitial> ().showInterstitial ();
			}
			int rate = PlayerPrefs.GetInt ("Rate");
			if (Social.localUser.authenticated == true)
			{
				if (rate == 0)
				{
					// Parks this coroutine until OnGUI's rate buttons clear show_rate; the rate
					// branch can run because game is already false.
					show_rate = true;
					while (show_rate) yield return new WaitForFixedUpdate ();
				}
				else
					PlayerPrefs.SetInt ("Rate", rate - 1);
				Score ();
			}
			else if (rate > 0)
					PlayerPrefs.SetInt ("Rate", rate - 1);
			if (slow)
				StartCoroutine (MenuResultsShow ());
			else
				MenuShow ();
		}
	}
	/// <summary>
	/// Each tick is skipped while a help panel is open; the loop ends once energy reaches 0.
	/// </summary>
	IEnumerator Energy_decrease ()
	{
		while (energy > 0)
		{
			yield return new WaitForSeconds (energy_decrease_time);
			if (energy > 0 && !show_help)
			{
				energy -= energy_decrease_value;
				Energy_update ();
			}
		}
	}
	/// <summary>
	/// Clamps energy to 100 and colours the text: 50+ green, 20 to 49 yellow, 1 to 19 red. At 0 or
	/// below it stops every coroutine, including the caller's, closes any help panel and starts the
	/// slow Stop. Clouds are energy / 20, so 39 gives 1.
	/// </summary>
	void Energy_update ()
	{
		if (energy > 100)
			energy = 100;
		if (energy < 50)
		{
			if (energy < 20)
			{
				if (energy <= 0)
				{
					energy = 0;
					energy_text.color = Color.grey;
					StopAllCoroutines ();
					if (show_help)
					{
						show_help = false;
						Destroy (help.parent.gameObject);
					}
					StartCoroutine (Stop (true, false));
				}
				else
					energy_text.color = Color.red;
			}
			else
				energy_text.color = Color.yellow;
		}
		else
			energy_text.color = Color.green;
		clouds.Clouds_count = energy / 20;
		energy_text.text = energy.ToString () + "%";
	}
	/// <summary>
	/// Shrinks t and moves it toward pos in 1/3-second-rate steps for about 3 s; the 5-second timed
	/// destroy still removes it if this coroutine is stopped. The local speed_move hides the field.
	/// </summary>
	IEnumerator Magnet (Transform t, Vector3 pos)
	{
		float time = 3;
		Vector3 speed_scale = t.localScale * Time.fixedDeltaTime / time;
		Vector3 speed_move = (pos - t.position) * Time.fixedDeltaTime / time;
		Destroy (t.gameObject, 5);
		while (t.localScale.x > speed_scale.x)
		{
			t.localScale -= speed_scale;
			t.position += speed_move;
			yield return new WaitForFixedUpdate ();
		}
	}
	/// <summary>
	/// Outside a tornado, the bar's width is combo / 10 of full size. Because Update calls this
	/// once per contact, combo passes through 10 exactly and starts the tornado; above 10 the bar
	/// is left alone. x = (width - full) / 2 keeps the left edge fixed. Example: full 4 and combo 5
	/// give width 2 at x -1.
	/// </summary>
	void Tornado_indicator_update ()
	{
		if (! is_tornado)
		{
			if (combo <= 10)
			{
				if (combo == 10)
				{
					if (PlayerPrefs.GetInt ("HelpTornado") == 0)
						StartCoroutine (Show_help ("Tornado"));
					StartCoroutine (Tornado_time ());
				}
				tornado_indicator.localScale = new Vector3 (tornado_indicator_scale.x * combo / 10f, tornado_indicator_scale.y, 1);
				if (combo > 0)
				{
					tornado_indicator.position = new Vector3 ((tornado_indicator.localScale.x - tornado_indicator_scale.x) * 0.5f,
					                                           tornado_indicator.position.y, tornado_indicator.position.z);
					// Scaling the texture by the same fraction crops it rather than squashing it.
					tornado_indicator_renderer.material.SetTextureScale ("_MainTex", new Vector2 (tornado_indicator.localScale.x / tornado_indicator_scale.x, 1));
				}
				else
					tornado.SendMessage ("Squeeze", SendMessageOptions.DontRequireReceiver);
			}
		}
		// The label shows from x2 upward.
		if (combo > 1)
			combo_text.text = "COMBO x" + combo.ToString ();
		else
			combo_text.text = string.Empty;
	}
	/// <summary>
	/// Drains the bar from its current width over tornado_time seconds. is_tornado blocks both the
	/// combo timeout and indicator updates meanwhile.
	/// </summary>
	IEnumerator Tornado_time ()
	{
		tornados++;
		tornado.gameObject.SetActive (true);
		tornado.SendMessage ("Stretch", SendMessageOptions.DontRequireReceiver);
		is_tornado = true;
		Vector3 speed_scale = new Vector3 (tornado_indicator_scale.x * Time.fixedDeltaTime / tornado_time, 0, 0);
		while (tornado_indicator.localScale.x > 0)
		{
			tornado_indicator.localScale -= speed_scale;
			tornado_indicator.position = new Vector3 ((tornado_indicator.localScale.x - tornado_indicator_scale.x) * 0.5f,
			                                          tornado_indicator.position.y, tornado_indicator.position.z);
			tornado_indicator_renderer.material.SetTextureScale ("_MainTex", new Vector2 (tornado_indicator.localScale.x / tornado_indicator_scale.x, 1));
			yield return new WaitForFixedUpdate ();
		}
		tornado_indicator.localScale = new Vector3 (0, tornado_indicator_scale.y, 1);
		tornado.SendMessage ("Squeeze", SendMessageOptions.DontRequireReceiver);
		is_tornado = false;
	}
	/// <summary>
	/// Tornado hits score twice the numeric tag with no combo or energy effect; non-numeric tags
	/// are ignored.
	/// </summary>
	public void Tornado_enter (Collider2D col)
	{
		int value = 0;
		if (int.TryParse (col.tag, out value))
		{
			score += value * 2;
			col.SendMessage ("Animation", SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Counts days only during a round.
	/// </summary>
	void Day ()
	{
		if (game)
			days++;
	}
	/// <summary>
	/// Sends leaderboard scores and achievement progress. The captured local show_achivments lets
	/// only the first successful unlock callback open the achievements UI.
	/// </summary>
	void Score ()
	{
		bool show_achivments = false;
		//Score
		Social.ReportScore (score, "LEADERBOARD_SCORE_ID", (bool success) => {});
		//Distance
		Social.ReportScore ((long) meters * 10, "LEADERBOARD_DISTANCE_ID", (bool success) => {});
		//Score 30000
		if (score >= 30000)
			Social.ReportProgress ("ACHIEVEMENT_SCORE_30000_ID", 100, (bool success) => {if (success) 
			{if (! show_achivments){show_achivments = true; ((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowAchievementsUI ();}}});
		//Score another
		((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement ("ACHIEVEMENT_SCORE_TOTAL_ID", score / 20, (bool success) => {});

		//Destroyed 100
		if (destroyed_objects >= 100)
			Social.ReportProgress ("ACHIEVEMENT_DESTROYED_100_ID", 100, (bool success) => {if (success) 
			{if (! show_achivments){show_achivments = true; ((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowAchievementsUI ();}}});
		//Destroyed another
		((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement ("ACHIEVEMENT_DESTROYED_TOTAL_ID", destroyed_objects, (bool success) => {});

		//Days 3
		if (days >= 3)
			Social.ReportProgress ("ACHIEVEMENT_DAYS_3_ID", 100, (bool success) => {if (success) 
			{if (! show_achivments){show_achivments = true; ((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowAchievementsUI ();}}});
		//Days another
		((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement ("ACHIEVEMENT_DAYS_TOTAL_ID", days, (bool success) => {});

		//Distance 5000
		if (meters >= 5000)
			Social.ReportProgress ("ACHIEVEMENT_DISTANCE_5000_ID", 100, (bool success) => {if (success) 
			{if (! show_achivments){show_achivments = true; ((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowAchievementsUI ();}}});
		//Distance another
		((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement ("ACHIEVEMENT_DISTANCE_TOTAL_ID", (int) meters / 10, (bool success) => {});

		//MaxCombo 30
		if (max_combo >= 30)
			Social.ReportProgress ("ACHIEVEMENT_COMBO_30_ID", 100, (bool success) => {if (success) 
			{if (! show_achivments){show_achivments = true; ((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowAchievementsUI ();}}});
		
		//Skills another
		((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement ("ACHIEVEMENT_PLANES_ID", planes, (bool success) => {});
		((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement ("ACHIEVEMENT_DANCERS_ID", dancers, (bool success) => {});
		((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement ("ACHIEVEMENT_DINOSAURS_ID", dinosaurs, (bool success) => {});
		((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement ("ACHIEVEMENT_UFOS_ID", UFOs, (bool success) => {});
		((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement ("ACHIEVEMENT_TORNADOS_ID", tornados, (bool success) => {});
	}
	/// <summary>
	/// During a running round it draws the pause button, score and distance; while paused it draws
	/// the pause menu or a confirmation. Outside a round it serves the frozen help panel or the
	/// rate prompt.
	/// </summary>
	void OnGUI ()
	{
		if (game)
		{
			// A zero timeScale during a round means the pause button was pressed.
			if (Time.timeScale > 0)
			{
				if (GUI.Button (new Rect (Screen.width * 0.01f, Screen.height * 0.01f, Screen.width * 0.09f, Screen.width * 0.09f), string.Empty, pause_style))
				{
					menu_background.SetActive (true);
					Time.timeScale = 0;
					control = false;
				}
				GUI.Label	(new Rect (Screen.width * 0.89f, Screen.height * 0.005f, Screen.width * 0.1f, Screen.width * 0.1f),
				             score.ToString (), score_style);
				GUI.Label	(new Rect (Screen.width * 0.15f, Screen.height * 0.005f, Screen.width * 0.1f, Screen.width * 0.1f),
				             (meters).ToString ("0.0 m"), meters_style);
			}
			else
			{
				GUI.Label (new Rect (Screen.width * 0.25f, Screen.height * 0.05f, Screen.width * 0.5f, Screen.width * 0.1f), string.Empty, gui_pause);
				if (restart || exit)
				{
					GUI.Label (new Rect (Screen.width * 0.3f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.width * 0.05f), "Are you sure?", gui_text);
					if (GUI.Button (new Rect (Screen.width * 0.15f, Screen.height * 0.5f, Screen.width * 0.3f, Screen.width * 0.1f), "Yes", button_style))
					{
						if (restart)
						{
							restart = false;
							Time.timeScale = 1;
							// Stops the drain, speed-up and animations before Stop(false, true)
							// goes straight to StartLevel; time is restored first so the new
							// round's fixed steps run.
							StopAllCoroutines ();
							StartCoroutine (Stop (false, true));
						}
						else if (exit)
						{
							exit = false;
							Time.timeScale = 1;
							StopAllCoroutines ();
							// Exiting skips the slowdown and results screen but still reports
							// scores if signed in.
							StartCoroutine (Stop (false, false));
						}
					}
					if (GUI.Button (new Rect (Screen.width * 0.55f, Screen.height * 0.5f, Screen.width * 0.3f, Screen.width * 0.1f), "No", button_style))
						restart = exit = false;
				}
				else
				{
					if (GUI.Button (new Rect (Screen.width * 0.35f, Screen.height * 0.3f, Screen.width * 0.3f, Screen.width * 0.07f), "Resume", button_style))
					{
						Time.timeScale = 1;
						menu_background.SetActive (false);
						// Input returns only when the recharge animation finishes.
						StartCoroutine (GUI_Lightning ());
					}
					if (GUI.Button (new Rect (Screen.width * 0.35f, Screen.height * 0.5f, Screen.width * 0.3f, Screen.width * 0.07f), "Restart", button_style))
					{
						// The next OnGUI shows the confirmation instead of the menu.
						restart = true;
						control = false;
					}
					if (GUI.Button (new Rect (Screen.width * 0.35f, Screen.height * 0.7f, Screen.width * 0.3f, Screen.width * 0.07f), "Exit", button_style))
					{
						exit = true;
						control = false;
					}
				}
			}
		}
		else if (show_help && Time.timeScale == 0)
		{
			if (GUI.Button (new Rect (Screen.width * 0.35f, Screen.height * 0.55f, Screen.width * 0.3f, Screen.width * 0.07f), "Continue", button_style))
			{
				// Restores time and play, destroying the whole help instance through help's
				// parent.
				Time.timeScale = 1;
				control = game = true;
				Destroy (help.parent.gameObject);
				menu_background.SetActive (false);
				show_help = false;
			}
		}
		else if (show_rate)
		{
			GUI.Label (new Rect (Screen.width * 0.3f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.width * 0.05f), "Please, rate our game.", gui_text);
			if (GUI.Button (new Rect (Screen.width * 0.15f, Screen.height * 0.5f, Screen.width * 0.3f, Screen.width * 0.1f), "OK", button_style))
			{
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.Torlania.GodsEnergy");
				// The OK button resets the countdown to 50 rounds.
				PlayerPrefs.SetInt ("Rate", 50);
				show_rate = false;
			}
			if (GUI.Button (new Rect (Screen.width * 0.55f, Screen.height * 0.5f, Screen.width * 0.3f, Screen.width * 0.1f), "Later", button_style))
			{
				PlayerPrefs.SetInt ("Rate", 10);
				show_rate = false;
			}
		}
	}
}
