/*
 * Lifts the object three units per second along its local up axis.
 */
using UnityEngine;

	public class Moveup : MonoBehaviour {
	
		public void Start () {
		
		}
	
		public void Update () {
			transform.Translate(Vector3.up * Time.deltaTime*3);
		}
		
		public void Main () {
		}
		
	}
