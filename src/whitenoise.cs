/*
 * Sets the audio volume to the floor count times coeff each frame, so deeper floors play louder.
 */
using UnityEngine;

	public class whitenoise : MonoBehaviour {
	public float coeff;

		public void Start () {
		
		}
	
		public void Update () {
		audio.volume = z_instantiate.currentfloor*coeff;
		}
		
		public void Main () {
		}
		
	}
