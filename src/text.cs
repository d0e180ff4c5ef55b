/*
 * Writes the shared floor counter into the attached text mesh at start.
 */
using UnityEngine;

	public class text : MonoBehaviour {
		public void Start () {
		((TextMesh)GetComponent(typeof(TextMesh))).text = z_instantiate.currentfloor.ToString();
		}
	
		public void Update () {
		
		}
		
		public void Main () {
		}
		
	}
