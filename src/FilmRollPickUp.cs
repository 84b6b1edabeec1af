/*
 * Pickup for the film roll. It spins about its local x axis at 80 degrees per second, backward
 * after a rewind event and forward after the play-film event, until a stop-rewind or
 * projector-stop event arrives. Dropping it makes it a physics body that cannot be interacted with
 * for resetTimeOnDrop seconds; after that it turns kinematic again and FilmRollView puts it back
 * at its starting transform. Pointing at it sets a faint emission glow.
 */
using UnityEngine;

public class FilmRollPickUp : BasePickup {

	Material material;
	bool rotateFilm;
	float rotateSpeed = 80f;
	int rotateDirection = 1;
	public float resetTimeOnDrop = 2f;

	void Start() {
		useIndicator = "Pickup";
		material = GetComponent<MeshRenderer>().material;
		EventManager.StartListening ("CHESS_PUZZLE_REWIND_FILM", OnRewindFilm);
		EventManager.StartListening ("CHESS_PUZZLE_STOP_REWIND", OnStopFilmRotation);
		EventManager.StartListening ("CHESS_PUZZLE_PLAY_FILM_PRESSED", OnPlayFilm);
		EventManager.StartListening ("CHESS_PUZZLE_STOP_FILM_PROJECTOR", OnStopFilmRotation);
	}

	void OnDestroy() {
		EventManager.StopListening ("CHESS_PUZZLE_REWIND_FILM", OnRewindFilm);
		EventManager.StopListening ("CHESS_PUZZLE_STOP_REWIND", OnStopFilmRotation);
		EventManager.StopListening ("CHESS_PUZZLE_PLAY_FILM_PRESSED", OnPlayFilm);
		EventManager.StopListening ("CHESS_PUZZLE_STOP_FILM_PROJECTOR", OnStopFilmRotation);
	}

	void OnStopFilmRotation(object[] arg0) {
		rotateFilm = false;
	}

	void OnRewindFilm(object[] arg0) {
		rotateDirection = -1;
		rotateFilm = true;
	}

	void OnPlayFilm(object[] arg0) {
		rotateDirection = 1;
		rotateFilm = true;
	}

	void Update() {
		if (rotateFilm) {
			// rotateDirection is 1 or -1, so it only flips the spin and leaves its speed
			// unchanged.
			transform.Rotate(new Vector3(Time.deltaTime * rotateSpeed * rotateDirection, 0, 0), Space.Self);
		}
	}

	public override void OnItemDropped() {
		GetComponent<Rigidbody>().isKinematic = false;
		isInteractable = false;
		// The reset is looked up by method name and needs a FilmRollView on the same object.
		Invoke ("ResetFilmRoll", resetTimeOnDrop);
	}

	void ResetFilmRoll() {
		isInteractable = true;
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<FilmRollView> ().ResetFilmRoll ();
	}

	public override void OnPointedAt() {
		material.SetColor("_EmissionColor", new Color(0.075f, 0.075f, 0.075f));
	}
	
	public override void OnPointedAtLeave() {
		material.SetColor("_EmissionColor", new Color(0, 0, 0));
	}

	public override void OnInteraction(int playerPhotonId) {
		base.OnInteraction(playerPhotonId);
	}

	protected override void OnPickedUp() {
		OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.PICKUP_ITEM, transform.position);
	}
}
