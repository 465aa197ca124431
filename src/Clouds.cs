/*
 * Keeps a set of cloud instances under this object and moves each one toward random points inside
 * a box of plus or minus move_max on each axis. Setting Clouds_count either spawns clouds that
 * grow from zero scale or removes the newest ones and shrinks them away. FixedUpdate walks the
 * list on each physics step, and because Cloud is a struct it copies each entry out, changes it
 * and writes it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Clouds : MonoBehaviour {
	public GameObject cloud;

	public float size_min_x;
	public float size_min_y;
	public float size_max_x;
	public float size_max_y;

	public float move_max_x;
	public float move_max_y;
	public float move_max_z;

	public float speed_min;
	public float speed_max;

	/// <summary>
	/// Scratch copy reused by FixedUpdate for each list entry.
	/// </summary>
	private Cloud temp;

	private int clouds_count;
	public int Clouds_count{
		set{ Set_clouds_count (value);}
		get{ return clouds_count;}
	}
	private List<Cloud> clouds = new List<Cloud> ();
	private struct Cloud{
		public Transform transform;
		public Vector3 new_position;
		public Vector3 speed;
		/// <summary>
		/// The target equals the start position and speed has a length of about 1.73, so the first
		/// FixedUpdate picks a new target at once.
		/// </summary>
		public Cloud(Transform cl)
		{
			transform = cl;
			new_position = transform.localPosition;
			speed = Vector3.one;
		}
	}


	void Start () 
	{
		
	}



	void FixedUpdate () 
	{
		for (int a = 0; a < clouds.Count; a ++) {
			temp = clouds[a];

			// A cloud within one step of its target counts as arrived, so it gets a new target and
			// a speed of speed_min to speed_max units per second toward it.
			if(Vector3.Distance(temp.new_position, temp.transform.localPosition) < temp.speed.magnitude){
				temp.new_position = new Vector3 (Random.Range (-move_max_x, move_max_x),
				                                      Random.Range (-move_max_y, move_max_y),
				                                      Random.Range (-move_max_z, move_max_z));
				temp.speed = (temp.new_position - temp.transform.localPosition).normalized * Random.Range (speed_min, speed_max) * Time.fixedDeltaTime;
			} 
			else {
				temp.transform.localPosition += temp.speed;
			}

			// Needed because temp is a copy; without this line the new target and speed would be
			// lost, although movement of the transform would still apply.
			clouds[a] = temp;
		}
	}



	// =================================================
	// ================= COUROUTINE ====================
	// =================================================



	void Set_clouds_count(int count)
	{
		// Removes entries from the end of the list right away; the coroutine only handles the
		// visual shrink.
		while (count < clouds.Count) {
			StartCoroutine (Destroy_cloud(clouds[clouds.Count - 1].transform));
			clouds.RemoveAt(clouds.Count - 1);
		}
		
		// Respawn_cloud adds its entry before its first yield, so clouds.Count rises inside the
		// inner loop and its bound shrinks; going from 0 to 4, the passes spawn 2, then 1, then 1,
		// ending at exactly 4.
		while (count > clouds.Count) {
			for (int a = 0; a < count - clouds.Count; a++) {
				StartCoroutine(Respawn_cloud());
			}
		}

		clouds_count = count;
	}
	
	IEnumerator Respawn_cloud()
	{
		Transform t = ((GameObject)Instantiate (cloud)).transform;
		t.parent = transform;
		t.localPosition = new Vector3 (Random.Range (-move_max_x, move_max_x),
		                                Random.Range (-move_max_y, move_max_y),
		                                Random.Range (-move_max_z, move_max_z));
		t.localScale = Vector3.zero;
		
		clouds.Add (new Cloud (t));
		
		Vector3 size = new Vector3 (Random.Range (size_min_x, size_max_x),
		                            Random.Range (size_min_y, size_max_y), 
		                            1);
		// Grows the cloud to its target size over about 1.5 seconds; z also grows from 0 toward 1.
		Vector3 speed = size * Time.fixedDeltaTime/ 1.5f;
		
		// Stops once the remaining gap is within one step, so the final scale ends slightly under
		// size.
		while (size.x - t.localScale.x > speed.x) {
			t.localScale += speed;
			yield return new WaitForFixedUpdate ();
		}
	}
	
	IEnumerator Destroy_cloud(Transform t)
	{
		// Destruction is scheduled for 4 seconds later while the shrink takes about 3 seconds; the
		// null check ends the loop if the object is gone first.
		Destroy (t.gameObject, 4);
		Vector3 speed = t.localScale * Time.fixedDeltaTime / 3;
		
		while (t != null) {
			if(t.localScale.x < speed.x) break;
			
			t.localScale -= speed;
			yield return new WaitForFixedUpdate ();
		}
	}

}
