/*
 * A tornado hitbox under a Lightning parent. Start caches a rectangle one quarter of the sprite's
 * width and its full height, centred on the starting x, and then hides the object. While the
 * object is active, each physics step passes every collider overlapping that rectangle to the
 * parent's Tornado_enter. Squeeze shrinks the object to zero and hides it, and Stretch grows it
 * from zero to one.
 */
using UnityEngine;
using System.Collections;

public class Tornado : MonoBehaviour
{
	Lightning lightning;

	Vector2 left_top, right_bottom;

	Transform _transform;

	void Start()
	{
		_transform = transform;
		lightning = transform.parent.GetComponent<Lightning>();

		// The rectangle is fixed in world space at Start. For a sprite 4 units wide it spans x-0.5
		// to x+0.5 and does not follow later movement.
		left_top = new Vector3(_transform.position.x - renderer.bounds.size.x/8,
		                       renderer.bounds.max.y);
		right_bottom = new Vector3(_transform.position.x + renderer.bounds.size.x/8,
		                           renderer.bounds.min.y);

		// Something must reactivate the object before Stretch, because coroutines cannot start on
		// an inactive object.
		gameObject.SetActive(false);
	}

	void FixedUpdate()
	{
		Collider2D[] colliders = Physics2D.OverlapAreaAll(left_top, right_bottom);
		foreach(Collider2D col in colliders)
			lightning.Tornado_enter(col);
	}

	void Squeeze()
	{
		// Cancels a running Stretch so the two scale animations never run at once.
		StopAllCoroutines();
		
		StartCoroutine(_Squeeze());
	}
	void Stretch()
	{
		StopAllCoroutines();

		StartCoroutine(_Stretch());
	}

	IEnumerator _Squeeze()
	{
		// The scale changes by one unit per second; at a fixedDeltaTime of 0.02 it takes about 50
		// steps to go from 1 to 0.
		Vector3 speed = new Vector3(Time.fixedDeltaTime/1f, 
									Time.fixedDeltaTime/1f,
									0);

		while(_transform.localScale.x>speed.x)
		{
			_transform.localScale-=speed;
			yield return new WaitForFixedUpdate();
		}

		// Once less than one step remains, the scale snaps to exactly zero instead of going
		// negative.
		_transform.localScale = new Vector3(0, 0, 1);
		gameObject.SetActive(false);
		
		yield break;
	}
	IEnumerator _Stretch()
	{
		_transform.localScale = new Vector3(0, 0, 1);
		
		Vector3 speed = new Vector3(Time.fixedDeltaTime/1f, 
									Time.fixedDeltaTime/1f,
									0);

		// Grows until within one step of 1, then snaps to exactly one.
		while(1-_transform.localScale.x>speed.x)
		{
			_transform.localScale+=speed;
			yield return new WaitForFixedUpdate();
		}

		transform.localScale = Vector3.one;
		
		yield break;
	}

}
