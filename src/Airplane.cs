/*
 * Moves this object along world X, toward negative X, by a fixed amount on each physics step.
 */
using UnityEngine;

public class Airplane : MonoBehaviour {
	public float speed;

	private Vector3 _speed;
	private Transform _transform;

	void Start()
	{
		_transform = transform;
		_speed = new Vector3 (-speed * Time.fixedDeltaTime, 0, 0);
	}



	void FixedUpdate () 
	{
		_transform.position += _speed;
	}
}
