/*
 * Builds an endless descending staircase. Each time the player drops below the current floor's
 * level, the static floor counter grows, a new staircase copy is placed one floor lower, and a
 * random roll may start a gradual change or spawn an object. The three change coroutines measure
 * progress in floors rather than time, so an effect only advances while the player descends and
 * ends after a random number of floors. Other scripts read the static counter for display and
 * volume.
 */
using UnityEngine;
using System.Collections;

public class z_instantiate : MonoBehaviour {

	public Transform staircase;
	
	/// <summary>
	/// Negative, so currentfloor times this value gives the y of the current floor level.
	/// </summary>
	private float floorheight = -7.025447f;
	
	public Transform player;
	public Camera playercamera;
	public CharacterController controller;
	
	public static int currentfloor;
	
	public Material walls;
	public Material stairs;
	public Material railings;
	
	public GameObject[] scarysounds;
	public GameObject[] scaryshadows;
	
	public GameObject death;

	public void Start () {
	}
	
	public void Update () {
		
		if (Input.GetKey("escape"))
            Application.Quit();
		
		// At floor 2 the player must drop below about -14.05 before floor 3 is created at about
		// -21.08.
		if(player.position.y < currentfloor*floorheight){
			currentfloor += 1;
			Instantiate(staircase, new Vector3(0,currentfloor*floorheight,0), Quaternion.identity);
			
			// Rolls 1, 0, 5 and 7 each pick one effect, while both 9 and 4 pick the field of view
			// change, making it twice as likely; other values do nothing.
			var random = (int)(Random.value * 10);
			
			if(random == 1) StartCoroutine(ChangeHeight());
			if(random == 9 || random == 4) StartCoroutine(ChangeFOV());
			if(random == 0) StartCoroutine(ChangeNormals());
			
			if(random == 5) SpawnSound();
			if(random == 7) SpawnShadow();
			print(random);
			
			// Past floor 20, each new floor gets a second roll out of 60, and only a 1 spawns the
			// death figure.
			if(currentfloor>20){
				var randomdeath = (int)(Random.value * 60);
				print(randomdeath);
				if(randomdeath == 1) SpawnDeath(); //odds
			}
		}
		
	}
	
	public IEnumerator ChangeHeight () {
		print("change height started");
		var startfloor = currentfloor;
		int positive = (int)Mathf.Round(Random.value);
		// At the 2.4 maximum, any growth would be clamped away, so shrinking is forced.
		if(controller.height == 2.4f) positive = 0; //makes sure only makes it smaller if at full height, since original height
		print(positive);
		var changecoeff = Random.value * 0.1f;
		var duration = (int)(Random.value * 20);
		// Height moves from the fixed 2.4 baseline by changecoeff per floor descended; at 0.05 it
		// reaches 2.25 after three floors.
		while((currentfloor - startfloor) < duration){
			
			if(positive == 1){
				controller.height = 2.4f + (currentfloor - startfloor) * changecoeff;
			}else{
				controller.height = 2.4f - (currentfloor - startfloor) * changecoeff;
			}
			controller.height = Mathf.Clamp(controller.height, 0, 2.4f);
			
			yield return null;
		}
	}
	
	public IEnumerator ChangeFOV () {
		print("change fov started");
		var startfloor = currentfloor;
		int positive = (int)Mathf.Round(Random.value);
		// At 55, the lower clamp would cancel any decrease, so the direction is forced upward.
		if(playercamera.fieldOfView == 55) positive = 1; //makes sure only makes it bigger if at smallest, since original fov
		print(positive);
		var changecoeff = Random.value * 0.1f;
		var duration = (int)(Random.value * 300);
		while((currentfloor - startfloor) < duration){
			
			if(positive == 1){
				// This adds to the current value on every frame, so the change keeps compounding
				// for as long as floors have passed; the clamp keeps it between 55 and 85.
				playercamera.fieldOfView = playercamera.fieldOfView + (currentfloor - startfloor) * changecoeff;
			}else{
				playercamera.fieldOfView = playercamera.fieldOfView - (currentfloor - startfloor) * changecoeff;
			}
			playercamera.fieldOfView = Mathf.Clamp(playercamera.fieldOfView, 55, 85);
			
			yield return null;
		}
	}
	
	public IEnumerator ChangeNormals () {
		print("change normals started");
		var startfloor = currentfloor;
		int positive = (int)Mathf.Round(Random.value);
		print(positive);
		var changecoeff = Random.value * 0.1f;
		var duration = (int)(Random.value * 30);
		// The walls value, read once, serves as the baseline for all three materials.
		var normalvalue = walls.GetFloat("_NormalStrength");
		while((currentfloor - startfloor) < duration){
			
			if(positive == 1){
				// All three materials get the same value, clamped between -1 and 1.
				walls.SetFloat("_NormalStrength", Mathf.Clamp(normalvalue + (currentfloor - startfloor) * changecoeff, -1, 1));
				stairs.SetFloat("_NormalStrength", Mathf.Clamp(normalvalue + (currentfloor - startfloor) * changecoeff, -1, 1));
				railings.SetFloat("_NormalStrength", Mathf.Clamp(normalvalue + (currentfloor - startfloor) * changecoeff, -1, 1));
			}else{
				walls.SetFloat("_NormalStrength", Mathf.Clamp(normalvalue - (currentfloor - startfloor) * changecoeff, -1, 1));
				stairs.SetFloat("_NormalStrength", Mathf.Clamp(normalvalue - (currentfloor - startfloor) * changecoeff, -1, 1));
				railings.SetFloat("_NormalStrength", Mathf.Clamp(normalvalue - (currentfloor - startfloor) * changecoeff, -1, 1));
			}
			
			yield return null;
		}
	}
	
	public void SpawnSound () {
		print("spawn sound started");
		var randomobject = (int)(Random.value * scarysounds.Length);
		// Rounding gives a whole number from 0 to 10 floors, so the sound appears up to ten floors
		// below the current one, at the player's horizontal position.
		var randomstep = Mathf.Round(Random.value*10)*floorheight;
		Instantiate(scarysounds[randomobject], new Vector3(player.position.x,currentfloor*floorheight+randomstep,player.position.z), Quaternion.identity);
	}
	
	public void SpawnShadow () {
		// Below floor 13 a roll of 7 spawns nothing.
		if(currentfloor > 12){
			print("spawn shadow started");
			var randomobject = (int)(Random.value * scaryshadows.Length);
			var randomstep = Mathf.Round(Random.value*10)*floorheight;
			// The prefab's own position acts as an offset and is shifted down to the chosen floor.
			Instantiate(scaryshadows[randomobject], new Vector3(scaryshadows[randomobject].transform.position.x,scaryshadows[randomobject].transform.position.y+currentfloor*floorheight+randomstep,scaryshadows[randomobject].transform.position.z), Quaternion.identity);
		}
	}
	
	public void SpawnDeath () {
		print("spawn death started");
		var randomstep = Mathf.Round(Random.value*10)*floorheight;
		// As with shadows, the prefab position is kept as an offset and lowered by the current
		// floor plus up to ten more.
		Instantiate(death, new Vector3(death.transform.position.x,death.transform.position.y+currentfloor*floorheight+randomstep,death.transform.position.z), Quaternion.identity);
	}
	
	public void Main () {
	}

}
