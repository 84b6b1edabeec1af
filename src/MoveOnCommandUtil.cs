/*
 * Slides this object toward one of two marker positions, picked by whichever of two configurable
 * events was raised last. The event handlers only change the target, and Update moves the object
 * toward it at moveSpeed units per second until it arrives. Start, OnDestroy and Update are
 * virtual so subclasses can extend them.
 */
using UnityEngine;

public class MoveOnCommandUtil : MonoBehaviour
{
    public GameObject positionOne;
    public GameObject positionTwo;
    [Space(5)]
    public string commandOne;
    public string commandTwo;
    [Space(5)]
    public float moveSpeed;

    protected Vector3 targetPosition;

	// Use this for initialization
	protected virtual void Start ()
    {
        // Starting at the current position keeps the object still until a command arrives.
        targetPosition = transform.position;
        
        EventManager.StartListening(commandOne, OnCommandOneDispatched);
        EventManager.StartListening(commandTwo, OnCommandTwoDispatched);
	}

    protected virtual void OnDestroy()
    {
        EventManager.StopListening(commandOne, OnCommandOneDispatched);
        EventManager.StopListening(commandTwo, OnCommandTwoDispatched);
    }

    void OnCommandOneDispatched(object[] arg0)
    {
        targetPosition = positionOne.transform.position;
    }

    void OnCommandTwoDispatched(object[] arg0)
    {
        targetPosition = positionTwo.transform.position;
    }

    // Update is called once per frame
    protected virtual void Update ()
    {
        if (transform.position != targetPosition)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);
        }
    }
}
