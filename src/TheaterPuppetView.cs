/*
 * Steps a puppet through a series of placed positions over a time span given by an activation
 * event. At each position it shows one pose and plays a random movement clip, and at the last
 * position it plays a final audio clip. OnPuppetActivated splits the total time into equal steps
 * and resets to index zero. Update counts down and moves to the next index each time the remaining
 * time crosses the next threshold. Trigger enter and exit record whether a player is inside the
 * sphere and switch a darkness event on and off with the puppet's position and the sphere radius.
 */
using UnityEngine;
using UnityEngine.Events;

public class TheaterPuppetView : MonoBehaviour {
    public Transform[] positions;
    public GameObject[] poses;
    public AudioClip[] movementSounds;
    public AudioClip lastSentenceAudio;

    private float totalTime = 0;
    private float timeLeft = 0;
    private float step = 0;
    private float nextTransitionOn = 0;
    private int currentIndex = 0;
    private bool puppetActive = false;
    private AudioSource audioSource;
    private OptionsModel optionsModel;
    private SphereCollider sphereCollider;
    private Collider playerCollider;

	void Start () {
        EventManager.StartListening("THEATER_PUZZLE_ACTIVATE_THEATER_PUPPET", OnPuppetActivated);
        audioSource = GetComponent<AudioSource>();
        optionsModel = (OptionsModel)ModelManager.instance.GetModel("OptionsModel");
        sphereCollider = GetComponent<SphereCollider>();
	}
	
    void OnDestroy() {
        EventManager.StopListening("THEATER_PUZZLE_ACTIVATE_THEATER_PUPPET", OnPuppetActivated);
    }

	void Update () {
        if (puppetActive) {
            timeLeft -= Time.deltaTime;

            // Example: totalTime 10 with 5 positions gives step 2 and a first threshold of 8.
            // Index 1 shows at 8 s left, index 2 at 6 and index 3 at 4. Index 4, which is
            // positions.Length - 1, shows at 2 and ends the run.
            if (timeLeft <= nextTransitionOn) {
                // Only one index is advanced per frame, so a long frame still moves the puppet a
                // single step.
                currentIndex++;

                //Enable last pose and disable movebility until ending scene
                if (currentIndex >= positions.Length - 1) {
                    SetPuppetToIndex(currentIndex);
                    // SetPuppetToIndex has just started a movement clip on this same AudioSource,
                    // so swapping the clip and calling Play lets the final sentence take over that
                    // source.
                    audioSource.volume = optionsModel.GetSoundFXVolume();
                    audioSource.clip = lastSentenceAudio;
                    audioSource.Play();

                    // Clearing the flag stops Update from going past the last index; only a new
                    // activation event starts the sequence again.
                    puppetActive = false;
                } else {
                    SetPuppetToIndex(currentIndex);
                    nextTransitionOn -= step;
                }
            }
        }
	}

    private void OnPuppetActivated(object[] arg0) {
        // The first payload element must be a boxed float, or the cast throws.
        totalTime = (float)arg0[0];
        timeLeft = totalTime;
        step = totalTime / positions.Length;
        nextTransitionOn = timeLeft - step;
        currentIndex = 0;

        SetPuppetToIndex(0);

        puppetActive = true;
    }

    private void SetPuppetToIndex(int positionIndex) {
        for (int i = 0; i < poses.Length; i++) {
            poses[i].SetActive(i == positionIndex);
            poses[i].transform.position = positions[positionIndex].position;
        }

        transform.position = positions[positionIndex].position;

        audioSource.clip = movementSounds[Random.Range(0, movementSounds.Length)];
        audioSource.Play();

        // playerCollider is non-null only between trigger enter and exit, so the darkness follows
        // the puppet to its new position only while a player is inside.
        if (playerCollider != null) {
            EventManager.TriggerEvent("THEATER_PUZZLE_TOGGLE_PUPPET_DARKNESS", new object[] { true, this.transform.position, this.sphereCollider.radius });
        }
    }

    private void OnTriggerEnter(Collider coll) {
        if (coll.tag == "Player" || coll.tag == "VrPlayer") {
            this.playerCollider = coll;
            EventManager.TriggerEvent("THEATER_PUZZLE_TOGGLE_PUPPET_DARKNESS", new object[] { true, this.transform.position, this.sphereCollider.radius });
        }
    }

    private void OnTriggerExit(Collider coll) {
        if (coll.tag == "Player" || coll.tag == "VrPlayer") {
            this.playerCollider = null;
            // Leaving sends false so listeners can turn the darkness off, with the same position
            // and radius as when it was turned on.
            EventManager.TriggerEvent("THEATER_PUZZLE_TOGGLE_PUPPET_DARKNESS", new object[] { false, this.transform.position, this.sphereCollider.radius });
        }
    }
}
