using UnityEngine;

/// <summary>
/// Sits on the main camera and receives MenuButton.About: opens the About screen and turns its gears
/// while it shows.
/// </summary>
public class Gears : MonoBehaviour
{
	public float speed;

	private Transform gears;

	void Gears_rotate (MenuButton button)
	{
		button.activate.SetActive (true);
		button.transform.parent.gameObject.SetActive (false);
		// Points the About screen's Back button at the screen it was opened from.
		button.activate.transform.FindChild ("Back").GetComponent <MenuButton> ().activate = button.transform.parent.gameObject;
		gears = button.activate.transform.FindChild ("Gears");
	}
	void FixedUpdate ()
	{
		if (gears != null && gears.gameObject.activeInHierarchy)
			gears.RotateAround (gears.position, Vector3.forward, speed * Time.deltaTime);
	}
}
