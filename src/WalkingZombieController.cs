/*
 * Plays a zombie walk once. The model starts hidden; the first time a collider tagged Player or
 * VrPlayer enters this trigger, the model is shown, animated and sent by its NavMeshAgent to the
 * destination. It is hidden again once the remaining distance drops below 0.01.
 */
using UnityEngine;
using UnityEngine.AI;

public class WalkingZombieController : MonoBehaviour {

    public Transform destination;
    public NavMeshAgent agent;
    public GameObject playerModel;
    public Animator playerAnimator;
    public ANIMATION animationForModel;
    public enum ANIMATION
    {
        CRAWL,
        WALK
    }

    bool playedOnce;

    // Use this for initialization
    void Start()
    {
        // Crawlers move at speed 2 and walkers at 6; the enum value is also the Animator's state
        // integer, so CRAWL sends 0 and WALK sends 1.
        switch(animationForModel)
        {
            case ANIMATION.CRAWL:
                agent.speed = 2.0f;
                break;
            case ANIMATION.WALK:
                agent.speed = 6.0f;
                break;
        }

        playerModel.SetActive(false);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player" || collider.gameObject.tag == "VrPlayer")
        {
            startZombieEffect();
        }
    }

    void startZombieEffect()
    {
        if (!playerModel.activeSelf && !playedOnce)
        {
            playerModel.SetActive(true);
            playerAnimator.SetInteger("state", (int)animationForModel);
            agent.destination = destination.position;
            playedOnce = true;
        }
    }
    void Update()
    {
        if (playerModel.activeSelf && (agent.remainingDistance < 0.01f))
        {
            playerModel.SetActive(false);
        }
    }



}
