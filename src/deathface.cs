/*
 * Keeps the object turned toward the target every frame.
 */
using UnityEngine;

public class deathface : MonoBehaviour {

	public Transform target;
	
	public void Update () {
		transform.LookAt(target);
	}
	
	public void Main () {
	}
	
}
