/*
 * Runs a timing minigame on a UI meter. While the meter is active, Update swings the pointer back
 * and forth and, whenever no target is set, picks a random solution and shows its background
 * sprite. OnSkillShot compares the pointer angle with that solution's range, raises a success or
 * failure event, locks the pointer for the matching time and clears the target so that Update
 * draws a new one after the lock. The toggle and completion events switch the meter on or off, and
 * the object is interactable only while the meter is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarometerView : MonoBehaviour, IInteractable
{
    public Image barometerPointer;
    public Image barometerBackground;
    public BarometerSolutionModel[] solutions;

    public string interactionText;
    public float interactionDistance;
    public float pointerSpeed;
    public float difficultyModifier;
    public float pointerFailLockTime;
    public float pointerSuccessLockTime;
    bool meterAcitve;

    BarometerSolutionModel currentSolution;
    float pointerCurrentZRotation;
    float pointerLockTimeLeft;
    bool isInteractable = true;

    void Start()
    {
        // rotation.z is the quaternion's z component, not an angle in degrees; PingPongPointer
        // overwrites it with degrees on the first active frame.
        pointerCurrentZRotation = barometerPointer.rectTransform.rotation.z;

        EventManager.StartListening("CHESS_PUZZLE_GENERATOR_BAROMETER_TOGGLE", OnBarometerToggled);
        EventManager.StartListening("CHESS_PUZZLE_GENERATOR_BAROMETER_COMPLETED", OnBarometerSolved);
    }

    void OnDestroy()
    {
        EventManager.StopListening("CHESS_PUZZLE_GENERATOR_BAROMETER_TOGGLE", OnBarometerToggled);
        EventManager.StopListening("CHESS_PUZZLE_GENERATOR_BAROMETER_COMPLETED", OnBarometerSolved);
    }

    void OnBarometerSolved(object[] arg0)
    {
        meterAcitve = false;
        ToggleInteraction(false);
    }

    void OnBarometerToggled(object[] arg0)
    {
        // The first argument must be a bool, or the cast throws; interaction is allowed only while
        // the meter is off.
        meterAcitve = (bool)arg0[0];
        ToggleInteraction(!meterAcitve);
    }

    void SetRandomSolution()
    {
        // The int overload of Random.Range excludes the upper bound, so any index can be picked;
        // an empty solutions array throws IndexOutOfRangeException here.
        currentSolution = solutions[Random.Range(0, solutions.Length)];
        barometerBackground.sprite = currentSolution.solutionImage;
    }

    void PingPongPointer()
    {
        // PingPong runs from 0 to 120 and back, so the angle swings between -60 and 60 degrees.
        // For example, with pointerSpeed 60 at Time.time 3, PingPong(180, 120) is 60 and the angle
        // is 0. The angle comes from absolute time, so after a lock the pointer jumps to the
        // time-based position rather than resuming where it stopped.
        pointerCurrentZRotation = Mathf.PingPong(Time.time * pointerSpeed, 120) - 60;
        barometerPointer.rectTransform.localRotation = Quaternion.Euler(0, 0, pointerCurrentZRotation);
    }

    /// <summary>
    /// Each shot locks the pointer for a success or fail time, then clears the solution so a new
    /// random one is drawn once the lock ends; a shot before then is ignored.
    /// </summary>
    public void OnSkillShot()
    {
        if (currentSolution == null)
            return;

        // Both bounds are inclusive and are compared with the same degree value that
        // PingPongPointer writes.
        if (pointerCurrentZRotation >= currentSolution.pointerRotationMin && pointerCurrentZRotation <= currentSolution.pointerRotationMax)
        {
            pointerLockTimeLeft = pointerSuccessLockTime;
            EventManager.TriggerEvent("CHESS_PUZZLE_GENERATOR_BAROMETER_SKILLSHOT_SUCCESS");
        } else
        {
            pointerLockTimeLeft = pointerFailLockTime;
            EventManager.TriggerEvent("CHESS_PUZZLE_GENERATOR_BAROMETER_SKILLSHOT_FAILED");
        }

        currentSolution = null;
    }

    void Update()
    {
        if (meterAcitve)
        {
            // The lock counts down only while the meter is active, and the pointer stays frozen
            // during it.
            if (pointerLockTimeLeft > 0)
            {
                pointerLockTimeLeft -= Time.deltaTime;
            } else
            {
                PingPongPointer();
                // The first solution is drawn on the first unlocked active frame, and later ones
                // are drawn only after a shot's lock has run out.
                if (currentSolution == null)
                {
                    SetRandomSolution();
                }
            }
        }
    }

    public string GetUseIndicator()
    {
        return interactionText;
    }
    public float GetInteractDistance()
    {
        return interactionDistance;
    }
    public void OnPointedAt()
    {
        
    }
    public void OnPointedAtLeave()
    {
        
    }

    public bool IsInteractable()
    {
        return isInteractable;
    }

    public void ToggleInteraction(bool isInteractable)
    {
        this.isInteractable = isInteractable;
    }

    public void OnInteraction(int playerPhotonId)
    {
        // The only payload is the player id; this object reacts to nothing else on interaction.
        EventManager.TriggerEvent("CHESS_PUZZLE_GENERATOR_BAROMETER_INTERACTED", new object[] { playerPhotonId });
    }

    public bool MeterIsActive()
    {
        return meterAcitve;
    }
}
