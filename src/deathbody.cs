/*
 * Turns a figure toward the target on the horizontal plane. Once the target comes within a
 * jittered range, it sweeps both hands onto the target over half a second while the fog thickens,
 * and quits the application when the first hand arrives.
 */
using UnityEngine;

public class deathbody : MonoBehaviour {

	public Transform target;
	public GameObject hand1;
	public GameObject hand2;
	public GameObject player;
	public AudioSource deathsound;
	public AudioSource deathfoundyou;
	
	private bool grabplayer;
	private bool seeplayer;
	private float dist;
	
	private float startTime1;
	private float startTime2;
	private Vector3 startpoint1;
	private Vector3 startpoint2;
	private Vector3 startpoint3;
	
	public void Start () {
		grabplayer = false;
		seeplayer = false;
	}
	
	public void Update () {
		transform.LookAt(target);
		// Zeroing pitch and roll keeps the figure upright, turning only about the vertical axis.
		Vector3 angles = transform.eulerAngles;
		angles.x = 0;
		angles.z = 0;
		transform.eulerAngles = angles;
		
		dist = Vector3.Distance(target.transform.position, transform.position);
		
		// The threshold is redrawn each frame between 3.5 and 5.5 units; the flag makes the start
		// points get captured once.
		if(dist < 4.5f+(Random.value*2-1) && !grabplayer){
			grabplayer = true;
			startTime2 = Time.time;
			startpoint1 = hand1.transform.position;
			startpoint2 = hand2.transform.position;
			startpoint3 = transform.position;
		}
		
		if(grabplayer){
		
			RenderSettings.fogDensity += 0.01f;
			
			// Lerp clamps its fraction at 1, so after 0.5 seconds the hands rest on the target and
			// the check below passes.
			hand1.transform.position = Vector3.Lerp(startpoint1, target.transform.position, (Time.time-startTime2)/0.5f);
			hand2.transform.position = Vector3.Lerp(startpoint2, target.transform.position, (Time.time-startTime2)/0.5f);
			if(hand1.transform.position == target.transform.position){
				Application.Quit();
			}
			
		}
	}
	
	public void Main () {
	}
	
}
