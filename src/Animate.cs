/*
 * Runs the effect named in action: Animation sends that name as a message to this object, and the
 * matching handler combines particle bursts from the Fire and Sparks children, material colour
 * changes, an Animator clip and coroutines that drop, shrink or flash parts. Start may place the
 * object at a random height and keeps the original height as the level where falling stops.
 */
using UnityEngine;
using System.Collections;

public class Animate : MonoBehaviour {
	public string action;

	public float height_min;
	public float height_max;

	private Transform _transform;
	private float terrain_height;



	// =================================================
	// ================= PRIVATE =======================
	// =================================================

	void Start()
	{
		_transform = transform;

		// Randomizes only when a bound is nonzero; otherwise terrain_height stays 0, so Fall sinks
		// the object to world y 0.
		if (height_max != 0 || height_min != 0) {
			terrain_height = transform.position.y;
			_transform.position = new Vector3 (_transform.position.x, Random.Range(height_min, height_max), _transform.position.z);
		}
	}

	/// <summary>
	/// Nothing fails if no component on this object has a method with the name held in action.
	/// </summary>
	void Animation()
	{
		SendMessage (action, SendMessageOptions.DontRequireReceiver);
	}

	void Burn()
	{
		Sparks ();
		Fire ();
	}

	void Fire()
	{
		renderer.material.color = new Color(0, 0, 0, 1);
		transform.FindChild ("Fire").GetComponent<ParticleEmitter>().Emit(10); 
	}

	void Sparks()
	{
		transform.FindChild ("Sparks").GetComponent<ParticleEmitter>().Emit(10); 
	}


	void AirBall()
	{
		Fire ();
		StartCoroutine (Fall (_transform.FindChild ("Top")));
		StartCoroutine (AirballSqueeze ());
	}

	void Airplane()
	{
		// Overrides the stopping level so Fall keeps sinking the object until it reaches y -60.
		terrain_height = -60;
		Sparks();
		StartCoroutine (Fall (_transform));
	}

	/// <summary>
	/// Moves this whole object down 5 units per second but tests t's height, so AirBall stops
	/// falling once its Top child reaches terrain_height.
	/// </summary>
	IEnumerator Fall(Transform t)
	{
		Vector3 speed = new Vector3 (0, -5 * Time.fixedDeltaTime, 0);

		while (t.position.y > terrain_height) {
			_transform.position += speed;
			yield return new WaitForFixedUpdate();
		}
	}

	IEnumerator AirballSqueeze()
	{
		Transform top = _transform.FindChild ("Top");

		// Shrinks x and y by 0.5 per second; with fixedDeltaTime 0.02 a Top of scale 1 loses 0.01
		// per step and stops after about 99 steps, never reaching zero or negative scale.
		Vector3 speed = new Vector3 (Time.fixedDeltaTime / 2,
		                             Time.fixedDeltaTime / 2,
		                             0);

		while (top.localScale.x > speed.x) {
			top.localScale -= speed;
			yield return new WaitForFixedUpdate();
		}
	}

	void House()
	{
		renderer.material.color = new Color(1, 1, 1, 1);
		Sparks ();
	}

	void Car()
	{
		Burn ();
	}

	void GangnamStyle()
	{
		Sparks ();
		GetComponent<Animator> ().Play ("GangnamStyle2");
	}

	void UFO()
	{
		Sparks ();
		SendMessage ("Fly");
	}

	void Tesla()
	{
		StartCoroutine (Tesla_animation());
	}

	void Dinosaur()
	{
		renderer.material.color = new Color(0, 0, 0, 1);
		transform.FindChild ("Fire").gameObject.SetActive (false);
	}





	// =================================================
	// ================== COUROUTINE ===================
	// =================================================




	IEnumerator Tesla_animation()
	{
		// The integer overload excludes the upper bound, so the flash turns on 8 or 9 times, each
		// on and off phase lasting 0.03 to 0.07 seconds.
		int count = Random.Range (8, 10);
		Transform flash = _transform.FindChild ("Flash");
		
		for (int i = 0; i < count; i++) {
			flash.gameObject.SetActive (true);
			yield return new WaitForSeconds (Random.Range (0.03f, 0.07f));

			flash.gameObject.SetActive (false);
			yield return new WaitForSeconds (Random.Range (0.03f, 0.07f));
		}
		
		Destroy (flash.gameObject);
	}
}
