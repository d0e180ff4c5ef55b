/*
 * Plays a random step clip every stepdistance seconds while the character controller moves. Update
 * sets the walking flag from velocity, and the repeating timer that Awake starts through Main
 * reads that flag.
 */
using UnityEngine;

	public class Footsteps : MonoBehaviour {
	
		public AudioClip[] Steps;
		public float stepdistance;
		private bool isWalking;
		private CharacterController controller;
		
		public void Awake(){
			controller = (CharacterController)GetComponent(typeof(CharacterController));
			Main();
		}
			
		public void Update () {
			// Squared speed avoids a square root; 0.15 is the square of roughly 0.39 units per
			// second.
			if(controller.velocity.sqrMagnitude > 0.15f){
				isWalking = true;
			}else{
				isWalking = false;
			}
		}
		
		public void Walking () {
			if(isWalking){
				// Integer Random.Range excludes its upper bound, so every clip index can be
				// picked; the sound plays five units below the object.
				AudioSource.PlayClipAtPoint(Steps[Random.Range(0, Steps.Length)], new Vector3 (transform.position.x, transform.position.y-5, transform.position.z));
			}else{
				return;
			}
		}
	
		public void Main () {
			InvokeRepeating("Walking", stepdistance, stepdistance);
		}
		
	}
