/*
 * Destroys its own game object the first time the object named player comes within eight units.
 */
using UnityEngine;

public class sounddim : MonoBehaviour {

	private float dist;
	private GameObject player;
	
	public void Start () {
		player = GameObject.Find("player");
	}
	
	public void Update () {
	
		dist = Vector3.Distance(player.transform.position, transform.position);
		if(dist < 8){
		Destroy(gameObject);
		}
	}
	
	public void Main () {
	}

}
