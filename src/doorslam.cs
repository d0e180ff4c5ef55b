/*
 * Plays the attached audio on start, delayed by time samples.
 */
using UnityEngine;

public class doorslam : MonoBehaviour {

	public int time;
	
	public void Start () {
		audio.Play((ulong)time);
	}
	
	public void Main () {
	}

}
