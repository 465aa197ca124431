/*
 * Drives a day-night cycle by turning either the sun or the moon around the RotateCenter child,
 * with only one of them shown at a time. When the active body drops fully below the light's level,
 * it is hidden and the other body appears at the horizon point on the rising side, and day flips.
 * On each physics step the code also eases light intensity toward a target based on height and
 * fades the day, evening and star sky materials. Start_day records which body is up and its x
 * position; once the other body has set and the starting body passes that x again, the parent
 * receives a Day message.
 */
using UnityEngine;

public class Day : MonoBehaviour {
	public float speed_rotate;
	public float max_sun_height;
	public float sunset_height_koef;
	public float nightfall_height_koef;
	public bool day;
	
	private Transform _transform;
	
	private Transform sun;
	private Transform moon;
	private Transform rotate_center;
	private Transform day_light_transform;
	
	private Renderer sun_mesh;
	private Renderer moon_mesh;

	private Material heaven_day;
	private Material heaven_evening;
	private Material heaven_stars;

	private Light day_light;
	private float sun_rotate_radius;

	/// <summary>
	/// Heights below which the day sky starts fading, and below which the evening sky fades; both
	/// are fractions of max_sun_height.
	/// </summary>
	private float sunset_top;
	private float sunset_step;

	private float nightfall_top;
	private float nightfall_step;

	private float stars_step;

	private float start_position_x;
	/// <summary>
	/// Set by Start_day; start_count is armed only when the cycle comes back around to the starting
	/// body.
	/// </summary>
	private bool start_is_day = false;
	private bool start_count = false;

	void Start()
	{
		_transform = transform;
		sun = transform.FindChild ("Sun");
		day_light = transform.FindChild ("Light").light;
		day_light_transform = day_light.transform;
		moon = transform.FindChild ("Moon");
		rotate_center = transform.FindChild ("RotateCenter");

		sun_mesh = sun.renderer;
		moon_mesh = moon.renderer;
		if (day) {
			sun.gameObject.SetActive(true);
			// Places the body's top edge max_sun_height above the light, so the height measured in
			// FixedUpdate starts at max_sun_height.
			sun.localPosition = new Vector3(0,
			day_light_transform.localPosition.y + max_sun_height - sun_mesh.bounds.size.y / 2,
			rotate_center.localPosition.z);
		}
		else{
			moon.gameObject.SetActive(true);
			moon.localPosition = new Vector3(0,
			                  day_light_transform.localPosition.y + max_sun_height - moon_mesh.bounds.size.y / 2,
			                  rotate_center.localPosition.z);
		}

		// Radius of the circular path, used to find where that path crosses the light's level.
		sun_rotate_radius = max_sun_height+ day_light_transform.localPosition.y - rotate_center.localPosition.y;

		sunset_top = max_sun_height * sunset_height_koef;

		nightfall_top = max_sun_height * nightfall_height_koef;

		heaven_day = transform.FindChild ("HeavenDay").renderer.material;
		heaven_evening = transform.FindChild ("HeavenEvening").renderer.material;
		heaven_stars = transform.FindChild ("HeavenStars").renderer.material;
		// Stars start fully transparent and only appear during the night branch.
		heaven_stars.color = new Color (0, 0, 0, 0);
	}

	void FixedUpdate () 
	{
		float height;

		if (day) {
			// Inside FixedUpdate deltaTime equals the fixed step, so the body turns speed_rotate
			// degrees per second.
			sun.RotateAround(rotate_center.position, rotate_center.forward, -speed_rotate * Time.deltaTime);
			// Height of the body's top edge above the light; a value below 0 means the body is
			// fully under the horizon.
			height = sun.localPosition.y - day_light_transform.localPosition.y + sun_mesh.bounds.size.y / 2;

			// Eases 1% per step toward a target of 0.5 at the top of the path and 0.1 at the
			// horizon.
			day_light.intensity = Mathf.Lerp (day_light.intensity, 0.4f * height / max_sun_height + 0.1f, 0.01f);

			if(height < 0 && sun.localPosition.x > day_light_transform.position.y){
				sun.gameObject.SetActive(false);
				moon.gameObject.SetActive(true);
				// x is -sqrt(R² - d²) with d = R - max_sun_height, the point where the circle
				// crosses the light's level; R 10 and max 6 give about -9.17. The y value puts the
				// top edge on the horizon, so height restarts at 0.
				moon.localPosition = new Vector3(-Mathf.Sqrt(Mathf.Pow(sun_rotate_radius, 2) - Mathf.Pow (Mathf.Abs(sun_rotate_radius - max_sun_height), 2)),
				day_light_transform.localPosition.y - moon_mesh.bounds.size.y / 2,
				                                 sun.localPosition.z);
				day = false;
				// A cycle that began at night arms its counter when the sun sets, and the moon's
				// return past its starting x then sends the message.
				if (!start_is_day)
					start_count = true;
			}


		else if(height < sunset_top){			
				if(height < nightfall_top){
					// Below nightfall_top the evening sky fades out linearly, reaching alpha 0 at
					// the horizon.
					heaven_evening.color = new Color(1,1,1, (height / nightfall_top));
				}
				else{
					// Between the two levels the day sky fades from 1 to 0; max 10 with factors
					// 0.5 and 0.25 gives levels 5 and 2.5, and height 3.75 gives alpha 0.5.
					heaven_day.color = new Color(1,1,1, (height - nightfall_top) / (sunset_top-nightfall_top));
				}
			}
		
		if(start_is_day && start_count)
			{
				if(sun.position.x > start_position_x)
				{
					start_count = false;
					transform.parent.SendMessage("Day");
				}
			}
		}
		else{
			moon.RotateAround(rotate_center.position, rotate_center.forward, -speed_rotate * Time.deltaTime);
			height = moon.localPosition.y - day_light_transform.localPosition.y + moon_mesh.bounds.size.y / 2;

			// Night light stays dimmer, moving from 0.2 at the top down to 0.1 at the horizon.
			day_light.intensity = Mathf.Lerp (day_light.intensity, 0.1f * height / max_sun_height + 0.1f, 0.01f);

			if(height < 0 && moon.localPosition.x > day_light_transform.position.y){
				sun.gameObject.SetActive(true);
				moon.gameObject.SetActive(false);
				sun.localPosition = new Vector3(-Mathf.Sqrt(Mathf.Pow(sun_rotate_radius, 2) - Mathf.Pow (Mathf.Abs(sun_rotate_radius - max_sun_height), 2)),
				                                   day_light_transform.localPosition.y - sun_mesh.bounds.size.y / 2,
				                                   moon.localPosition.z);
				day = true;
				if (start_is_day)
					start_count = true;
			}

			else if(height < sunset_top){
				// Stars are fully visible above sunset_top and fade out as the moon sinks toward
				// the horizon.
				heaven_stars.color = new Color(1,1,1, (height / sunset_top));
			}
			if(!start_is_day && start_count)
			{
				if(moon.position.x > start_position_x)
				{
					start_count = false;
					transform.parent.SendMessage("Day");
				}
			}
		}
	}

	/// <summary>
	/// Reads sun and moon, so it must run after Start; it clears start_count so the message waits
	/// for a full turn of the cycle.
	/// </summary>
	void Start_day()
	{
		start_is_day = day;
		start_count = false;
		if (start_is_day)
			start_position_x = sun.position.x;
		else
			start_position_x = moon.position.x;
	}
	
}
