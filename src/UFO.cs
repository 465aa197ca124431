/*
 * Moves the object toward a target point each physics step and, on arrival, picks a new target 30
 * to 59 units from x=0 on the opposite side, at a random height. After 15 seconds Fly picks an
 * exit point above height_max, shrinks the object and destroys it.
 */
using UnityEngine;
using System.Collections;

public class UFO : MonoBehaviour 
{
	public float speed; // скорость сближения с позицией назначения

	public float height_min, height_max; // минимальный и максимальный уровень на котором будет находится НЛО во время полета

	Vector3 speed_vector;

	Vector3 point; // позиция назначения
	
	Transform _transform;

	bool wait;

	void Start()
	{
		_transform = transform;

		point = _transform.position;

		// Converts speed to a per-step value, used both as the Lerp fraction and as the arrival
		// distance.
		speed *= Time.fixedDeltaTime;

		StartCoroutine(Timer());
	}

	void FixedUpdate()
	{
		if(Vector3.Distance(point, _transform.position) > speed)
			_transform.position = Vector3.Lerp(_transform.position, point, speed);
		else
		{
			// The int overload gives 30 to 59. At x=10, for example, the next target x lies
			// between -59 and -30.
			point = new Vector3(Random.Range(30, 60) * -Mathf.Sign(_transform.position.x), 
								Random.Range(height_min, height_max),
								_transform.position.z);
		}
	}

	void Fly()
	{
		point = new Vector3(Random.Range(30, 60) * Mathf.Sign(Random.Range(-1f, 1f)),
		                    Random.Range(height_max, height_max+10),
		                    _transform.position.z);

		StartCoroutine(GetOut ());
	}
	IEnumerator GetOut()
	{
		// Shrinks half a unit of scale per second, so from scale 1 the object is destroyed after
		// about two seconds.
		Vector3 speed_scale = new Vector3(0.5f, 0.5f, 0) * Time.fixedDeltaTime;

		while(_transform.localScale.x>speed_scale.x)
		{
			_transform.localScale-=speed_scale;
			yield return new WaitForFixedUpdate();
		}

		Destroy(gameObject);
	}
	IEnumerator Timer()
	{
		yield return new WaitForSeconds(15);

		Fly ();
	}
}
