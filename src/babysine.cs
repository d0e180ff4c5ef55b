using UnityEngine;

	public class babysine : MonoBehaviour {
		public void Start () {
		
		}
	
		public void Update () {
		// Pitch swings between 0.8 and 1.2 about 1.3 times a second; the clamp cuts the top half
		// at 1.
		audio.pitch = Mathf.Clamp(1-0.2f*Mathf.Sin(Time.time*8),0,1);
		}
		
		public void Main () {
		}
		
	}
