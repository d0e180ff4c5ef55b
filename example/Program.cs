// The start: plays the engine's part. It makes the objects that the scene would hold (blank
// placeholders for art and sound), then walks the player down the staircase a frame at a time.
using UnityEngine;

public class Program {

	public static GameObject Prefab (string name) {
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}

	public static GameObject Sound (string name) {
		GameObject sound = Prefab(name);
		sound.AddComponent<AudioSource>().clip = new AudioClip();
		return sound;
	}

	public static GameObject Shadow (Vector3 position) {
		GameObject shadow = Prefab("shadow");
		shadow.transform.position = position;
		shadowfade fade = shadow.AddComponent<shadowfade>();
		fade.seendist = 10;
		fade.speed = 4;
		return shadow;
	}

	// Makes the scene: the player, the camera and the object holding z_instantiate with its prefabs.
	public static z_instantiate Build () {
		GameObject player = new GameObject("player");
		CharacterController controller = player.AddComponent<CharacterController>();
		controller.height = 2.4f;
		Footsteps footsteps = player.AddComponent<Footsteps>();
		footsteps.Steps = new AudioClip[] { new AudioClip(), new AudioClip(), new AudioClip() };
		footsteps.stepdistance = 0.5f;

		GameObject view = new GameObject("camera");
		Camera camera = view.AddComponent<Camera>();
		camera.fieldOfView = 55;
		view.AddComponent<AudioSource>();
		view.AddComponent<whitenoise>().coeff = 0.02f;

		GameObject staircase = Prefab("staircase");
		staircase.AddComponent<TextMesh>();
		staircase.AddComponent<text>();

		GameObject dim = Sound("dimming sound");
		dim.AddComponent<sounddim>();
		GameObject baby = Sound("baby");
		baby.AddComponent<babysine>();
		GameObject door = Sound("door slam");
		door.AddComponent<doorslam>().time = 22050;

		GameObject rising = Shadow(new Vector3(-2, 0, 3));
		rising.AddComponent<Moveup>();

		// The face runs first, so that the body's turn about the vertical axis is the one that stays.
		GameObject death = Prefab("death");
		death.transform.position = new Vector3(2, 0, 0);
		death.AddComponent<deathface>().target = player.transform;
		deathbody body = death.AddComponent<deathbody>();
		body.target = player.transform;
		body.hand1 = Prefab("left hand");
		body.hand2 = Prefab("right hand");
		body.hand1.transform.position = new Vector3(3, 0, 1);
		body.hand2.transform.position = new Vector3(3, 0, -1);

		z_instantiate game = new GameObject("staircase spawner").AddComponent<z_instantiate>();
		game.staircase = staircase.transform;
		game.player = player.transform;
		game.playercamera = camera;
		game.controller = controller;
		game.walls = new Material();
		game.stairs = new Material();
		game.railings = new Material();
		game.scarysounds = new GameObject[] { dim, baby, door };
		game.scaryshadows = new GameObject[] { Shadow(new Vector3(1, 0, 2)), rising };
		game.death = death;
		return game;
	}

	public static void Main (string[] args) {
		int floors = args.Length > 0 ? int.Parse(args[0]) : 30;
		Random.InitState(args.Length > 1 ? int.Parse(args[1]) : 1);
		z_instantiate game = Build();
		float frame = 1 / 30f;
		// The player walks down at 2 units a second; from the given floor on, Escape is held.
		while (!Application.quit) {
			if (z_instantiate.currentfloor >= floors) Input.down = "escape";
			Scene.Frame(frame);
			game.controller.Move(new Vector3(0, -2 * frame, 0));
		}
		System.Console.WriteLine("Quit on floor {0}: field of view {1:0.#}, height {2:0.##}, fog density {3:0.##}", z_instantiate.currentfloor, game.playercamera.fieldOfView, game.controller.height, RenderSettings.fogDensity);
	}
}
