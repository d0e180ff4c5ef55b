using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share the engine's static state, run one after another.
public class StaircaseTests {
	/// <summary>
	/// The drop from one floor to the next. Test one expects the first staircase clone at exactly
	/// this y, and AssertFloorsBelow divides by it to count floors.
	/// </summary>
	const float floorheight = -7.025447f;
	z_instantiate game;

	/// <summary>
	/// Clear must come before Build, because every new GameObject adds itself to Scene.objects, and
	/// objects from an earlier test would otherwise keep running.
	/// </summary>
	void Begin (int seed) {
		Scene.Clear();
		z_instantiate.currentfloor = 0;
		Random.InitState(seed);
		game = Program.Build();
	}

	/// <summary>
	/// The floor counter rises before each frame, so whatever runs in that frame already sees the
	/// new floor.
	/// </summary>
	void Floors (int count) {
		for (int i = 0; i < count; i++) {
			z_instantiate.currentfloor += 1;
			Scene.Frame(0.25f);
		}
	}

	GameObject Place (GameObject prefab, float x, float y, float z) {
		return Object.Instantiate(prefab, new Vector3(x, y, z), Quaternion.identity);
	}

	GameObject[] Clones (string name) {
		return Scene.objects.Where(g => g.name == name + "(Clone)").ToArray();
	}

	// y lies a whole number of floors, 0 to 10, below the given floor.
	static void AssertFloorsBelow (float y, int floor) {
		// With floor 3 and y equal to 5 times floorheight, below is 5 minus 3, which is 2. That
		// lies in range and is whole to three places.
		float below = y / floorheight - floor;
		Assert.InRange(below, -0.001f, 10.001f);
		Assert.Equal(System.MathF.Round(below), below, 3);
	}

	[Fact]
	public void DescentAddsAFloorAndFromFloor21MayBringDeath () {
		Begin(28);
		Scene.Frame(0.25f);
		// The first frame runs Start; the second sees the player one unit lower.
		game.controller.Move(new Vector3(0, -1, 0));
		Scene.Frame(0.25f);
		Assert.Equal(1, z_instantiate.currentfloor);
		Assert.Equal(new Vector3(0, floorheight, 0), Clones("staircase").Single().transform.position);
		Assert.Empty(Clones("death"));

		Begin(28);
		z_instantiate.currentfloor = 20;
		// This puts the player one unit below twenty floors down, so the next frame should count
		// floor 21.
		game.controller.Move(new Vector3(0, 20 * floorheight - 1, 0));
		Scene.Frame(0.25f);
		Assert.Equal(21, z_instantiate.currentfloor);
		Assert.Single(Clones("death"));
	}

	[Fact]
	public void EscapeQuits () {
		Begin(1);
		Input.down = "escape";
		Scene.Frame(0.25f);
		Assert.True(Application.quit);
	}

	[Fact]
	public void ChangeHeightShrinksFromFullHeightAndGrowsBackWhenShrunk () {
		Begin(3);
		game.StartCoroutine(game.ChangeHeight());
		Floors(1);
		// One floor's shrink. The next check expects sixteen equal steps after sixteen floors.
		float step = 2.4f - game.controller.height;
		Assert.True(step > 0);
		Floors(15);
		Assert.Equal(2.4f - 16 * step, game.controller.height, 4);

		Begin(0);
		// A height below 2.4 counts as shrunk; the loop checks that every floor restores 2.4.
		game.controller.height = 1;
		game.StartCoroutine(game.ChangeHeight());
		for (int i = 0; i < 10; i++) {
			Floors(1);
			Assert.Equal(2.4f, game.controller.height);
		}
	}

	[Fact]
	public void ChangeFOVAtFiftyFiveOnlyWidensUpToEightyFive () {
		Begin(3);
		game.StartCoroutine(game.ChangeFOV());
		Floors(1);
		Assert.True(game.playercamera.fieldOfView > 55);
		Floors(40);
		Assert.Equal(85, game.playercamera.fieldOfView);
	}

	[Fact]
	public void ChangeNormalsSetsAllFromTheWallsValue () {
		Begin(7);
		game.walls.SetFloat("_NormalStrength", 0.5f);
		game.stairs.SetFloat("_NormalStrength", 0.2f);
		game.StartCoroutine(game.ChangeNormals());
		Floors(1);
		// The drop after one floor. After the second, all three materials should equal the walls'
		// value minus two drops, so the stairs' own 0.2 is overwritten.
		float step = 0.5f - game.walls.GetFloat("_NormalStrength");
		Floors(1);
		Assert.True(step > 0);
		foreach (Material m in new Material[] { game.walls, game.stairs, game.railings }) {
			Assert.Equal(0.5f - 2 * step, m.GetFloat("_NormalStrength"), 4);
		}
	}

	[Fact]
	public void TheClampsHoldFOVAndNormalsInRange () {
		Begin(7);
		// Starting at 85, thirty floors must bring the view back down to 55 and no further.
		game.playercamera.fieldOfView = 85;
		game.StartCoroutine(game.ChangeFOV());
		Floors(30);
		Assert.Equal(55, game.playercamera.fieldOfView);

		Begin(6);
		game.walls.SetFloat("_NormalStrength", 0.5f);
		game.StartCoroutine(game.ChangeNormals());
		Floors(10);
		Assert.Equal(1, game.railings.GetFloat("_NormalStrength"));
	}

	[Fact]
	public void SpawnSoundPlacesASoundUnderThePlayer () {
		Begin(1);
		game.controller.Move(new Vector3(1, 0, 2));
		z_instantiate.currentfloor = 3;
		game.SpawnSound();
		// Build makes no clones, so the spawned sound is the only name ending in "(Clone)".
		Vector3 at = Scene.objects.Single(g => g.name.EndsWith("(Clone)")).transform.position;
		Assert.Equal(1, at.x);
		Assert.Equal(2, at.z);
		AssertFloorsBelow(at.y, 3);
	}

	[Fact]
	public void SpawnShadowOnlyAfterFloorTwelve () {
		Begin(1);
		z_instantiate.currentfloor = 12;
		game.SpawnShadow();
		Assert.Empty(Clones("shadow"));
		z_instantiate.currentfloor = 13;
		game.SpawnShadow();
		Vector3 at = Clones("shadow").Single().transform.position;
		// The two shadow prefabs differ in x (1 and -2), so x tells which one was copied.
		Vector3 own = game.scaryshadows.Single(s => s.transform.position.x == at.x).transform.position;
		Assert.Equal(own.z, at.z);
		AssertFloorsBelow(at.y - own.y, 13);
	}

	[Fact]
	public void SpawnDeathShiftsDeathDownByTheFloor () {
		Begin(1);
		z_instantiate.currentfloor = 21;
		game.SpawnDeath();
		Vector3 at = Clones("death").Single().transform.position;
		Assert.Equal(2, at.x);
		AssertFloorsBelow(at.y, 21);
	}

	[Fact]
	public void TheSignShowsTheFloor () {
		Begin(1);
		game.controller.Move(new Vector3(0, -1, 0));
		Scene.Frame(0.25f);
		Scene.Frame(0.25f);
		Assert.Equal("1", ((TextMesh)Clones("staircase").Single().GetComponent(typeof(TextMesh))).text);
	}

	[Fact]
	public void FootstepsPlayBelowAWalkingPlayerOnly () {
		Begin(1);
		// Eight frames standing still must produce no footstep sounds.
		for (int i = 0; i < 8; i++) Scene.Frame(0.25f);
		Assert.DoesNotContain(Scene.objects, g => g.name == "One shot audio");
		for (int i = 0; i < 8; i++) {
			Scene.Frame(0.25f);
			// The move comes after each frame, so the next frame sees 0.25 units covered in 0.25
			// s. Spawned steps are 0.5 apart, matching stepdistance.
			game.controller.Move(new Vector3(0.25f, 0, 0));
		}
		GameObject[] steps = Scene.objects.Where(g => g.name == "One shot audio").ToArray();
		Assert.Equal(3, steps.Length);
		Assert.Equal(0.5f, steps[1].transform.position.x - steps[0].transform.position.x, 4);
		Footsteps footsteps = (Footsteps)game.player.GetComponent(typeof(Footsteps));
		Assert.Equal(-5, steps[2].transform.position.y);
		Assert.Contains(steps[2].transform.audio.clip, footsteps.Steps);
	}

	[Fact]
	public void MoveupRises () {
		Begin(1);
		GameObject shadow = Place(game.scaryshadows[1], 0, 100, 0);
		// Four frames of 0.25 s make one second, over which the shadow is expected to rise 3
		// units.
		for (int i = 0; i < 4; i++) Scene.Frame(0.25f);
		Assert.Equal(103, shadow.transform.position.y, 3);
	}

	[Fact]
	public void BabysinePitchFollowsTheSineBelowOne () {
		Begin(1);
		// Placed 100 units below the player.
		AudioSource baby = Place(game.scarysounds[1], 0, -100, 0).transform.audio;
		Scene.Frame(0.25f);
		Assert.Equal(1 - 0.2f * System.MathF.Sin(2), baby.pitch, 4);
		Scene.Frame(0.25f);
		Assert.Equal(1, baby.pitch);
	}

	[Fact]
	public void DoorslamPlaysAfterItsDelay () {
		Begin(1);
		AudioSource door = Place(game.scarysounds[2], 0, -100, 0).transform.audio;
		Scene.Frame(0.25f);
		Assert.True(door.isPlaying);
		// 0.25 s of clock plus a 22050-sample delay at 44100 per second gives 0.75 s.
		Assert.Equal(0.25f + 22050 / 44100f, door.playsAt);
	}

	[Fact]
	public void WhitenoiseGrowsWithTheFloor () {
		Begin(1);
		z_instantiate.currentfloor = 10;
		Scene.Frame(0.25f);
		// With coeff 0.02, floor 10 gives 0.2. Floor 60 would give 1.2, which the volume setter
		// clamps to 1.
		Assert.Equal(0.2f, game.playercamera.audio.volume, 4);
		z_instantiate.currentfloor = 60;
		Scene.Frame(0.25f);
		Assert.Equal(1, game.playercamera.audio.volume);
	}

	[Fact]
	public void SounddimRemovesTheSoundNearThePlayer () {
		Begin(1);
		Place(game.scarysounds[0], 0, -10, 0);
		Scene.Frame(0.25f);
		Assert.Single(Clones("dimming sound"));
		// The sound starts 10 below the player. After this move the gap is 7, close enough for it
		// to be destroyed.
		game.controller.Move(new Vector3(0, -3, 0));
		Scene.Frame(0.25f);
		Assert.Empty(Clones("dimming sound"));
	}

	[Fact]
	public void ShadowfadeMovesForGoodOnceSeen () {
		Begin(1);
		GameObject shadow = Place(game.scaryshadows[0], 0, 15, 0);
		// At 15 units away the shadow is beyond seendist 10 and stays put.
		Scene.Frame(0.25f);
		Assert.Equal(0, shadow.transform.position.z);
		game.controller.Move(new Vector3(0, 6, 0));
		Scene.Frame(0.25f);
		// At 9 units away it is seen and moves speed 4 times 0.25 s, which is 1.
		Assert.Equal(1, shadow.transform.position.z, 4);
		game.controller.Move(new Vector3(0, -6, 0));
		Scene.Frame(0.25f);
		// Back out of range, it keeps moving once it has been seen.
		Assert.Equal(2, shadow.transform.position.z, 4);
	}

	[Fact]
	public void DeathbodyTurnsByYawThenGrabsAndQuits () {
		Begin(1);
		GameObject death = Place(game.death, 6, 3, 0);
		deathbody body = (deathbody)death.GetComponent(typeof(deathbody));
		Scene.Frame(0.25f);
		// From (6, 3, 0) the player at the origin lies along minus x, giving yaw 270. The pitch
		// toward the player is dropped because the body keeps only the vertical-axis turn.
		Assert.Equal(new Vector3(0, 270, 0), death.transform.eulerAngles);
		game.controller.Move(new Vector3(5, 0, 0));
		Vector3 start = body.hand1.transform.position;
		Scene.Frame(0.25f);
		Scene.Frame(0.25f);
		Assert.Equal((start + game.player.position) * 0.5f, body.hand1.transform.position);
		Assert.False(Application.quit);
		Scene.Frame(0.25f);
		Assert.Equal(game.player.position, body.hand2.transform.position);
		Assert.True(Application.quit);
		Assert.Equal(0.03f, RenderSettings.fogDensity, 4);
	}

	[Fact]
	public void DeathbodyGrabsOnlyWithinItsRange () {
		Begin(1);
		// 5.6 units away on x, the body is out of reach; fog staying 0 shows no grab ever
		// happened.
		Place(game.death, 5.6f, 0, 0);
		for (int i = 0; i < 50; i++) Scene.Frame(0.25f);
		Assert.Equal(0, RenderSettings.fogDensity);
	}

	[Fact]
	public void DeathfaceFacesItsTargetOnEveryAxis () {
		Begin(1);
		GameObject face = new GameObject("face");
		face.transform.position = new Vector3(0, 5, 5);
		face.AddComponent<deathface>().target = game.player;
		Scene.Frame(0.25f);
		// The offset is (0, -5, -5). Pitch is minus atan2 of -5 and 5, which is 45; yaw is atan2
		// of 0 and -5, which is 180.
		Assert.Equal(new Vector3(45, 180, 0), face.transform.eulerAngles);
	}
}
