/*
 * Once the player object comes within seendist, the object moves forward at speed units per
 * second. The seen flag latches, so moving away never stops it.
 */
using UnityEngine;

public class shadowfade : MonoBehaviour {

	private float dist;
	public float seendist;
	public float speed;
	private GameObject player;
	private bool seen;
	
	public void Start () {
		player = GameObject.Find("player");
		seen = false;
	}
	
	public void Update () {
	
		dist = Vector3.Distance(player.transform.position, transform.position);
		if(dist < seendist){
			seen = true;
		}
		
		if(seen){
			transform.Translate(Vector3.forward * Time.deltaTime*speed);
		}
		
	}
	
	public void Main () {
	}

}
