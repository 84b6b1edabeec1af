/*
 * Plays a random footstep clip from a per-surface array whenever the character controller touches
 * ground. The hit object's tag chooses the array, and the controller's speed chooses a walk or run
 * interval. The step flag throttles playback: each played step clears it, and a coroutine sets it
 * again after audioStepLengthWalk or audioStepLengthRun seconds, so collision callbacks arriving
 * in between are ignored. Volume comes from the options model at start and from the
 * optionsSFXVolumeChanged event afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerFootsteps : MonoBehaviour
{
    public AudioClip[]                  carpet;
    public AudioClip[]                  stone;
    public AudioClip[]                  wood;
    public AudioClip[]                  snow;
    public AudioClip[]                  grass;
    public AudioClip[]                  water;
    private CharacterController         controller;
    private AudioSource                 audioSource;
    private OptionsModel                optionsModel;
    /// <summary>
    /// True while a new footstep may play; WaitForFootSteps holds it false for one step interval.
    /// </summary>
    private bool                        step = true;
    /// <summary>
    /// Seconds between walking steps; running uses the shorter audioStepLengthRun, so running steps
    /// sound more often.
    /// </summary>
    public float                        audioStepLengthWalk = 0.45F;
    public float                        audioStepLengthRun = 0.25F;

    private void Start()
    {
        EventManager.StartListening("optionsSFXVolumeChanged", UpdateVolume);
        controller = GetComponent<CharacterController>();
        audioSource = GetComponent<AudioSource>();
        optionsModel = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;
        audioSource.volume = optionsModel.GetSoundFXVolume();
    }

    private void OnDestroy()
    {
        EventManager.StopListening("optionsSFXVolumeChanged", UpdateVolume);
    }

    private void UpdateVolume(object[] value) 
    {
        // value[0] must be a boxed float; unboxing any other type throws.
        audioSource.volume = (float)value[0];
    }

    /// <summary>
    /// Unity calls this for each collider the controller touches while moving, which can happen
    /// many times between steps, hence the step gate.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
	{
        if (controller.isGrounded)
        {
            // Out of water, speeds between 7 and 8, and 5 or below, fall through every branch and
            // play nothing; untagged ground sounds like stone.
            if (controller.velocity.magnitude < 7  && controller.velocity.magnitude > 5 && hit.gameObject.tag == "Untagged" && step)
            {
                WalkOnStone();
            }
            else if (controller.isGrounded && controller.velocity.magnitude > 8 && step && hit.gameObject.tag == "Untagged")
            {
                RunOnStone();
            }
            else if (controller.isGrounded && controller.velocity.magnitude < 7 && controller.velocity.magnitude > 5 && hit.gameObject.tag == "Carpet" && step)
            {
                // Example: at speed 6 on an object tagged Carpet, the first two branches fail on
                // the tag and this one matches. A carpet clip plays and step stays false for 0.45
                // s by default.
                WalkOnCarpet();
            }
            else if (controller.isGrounded && controller.velocity.magnitude > 8 && step && hit.gameObject.tag == "Carpet")
            {
                RunOnCarpet();
            }
            else if (controller.isGrounded && controller.velocity.magnitude < 7 && controller.velocity.magnitude > 5 && hit.gameObject.tag == "Wood" && step)
            {
                WalkOnWood();
            }
            else if (controller.isGrounded && controller.velocity.magnitude > 8 && step && hit.gameObject.tag == "Wood")
            {
                RunOnWood();
            }
            else if (controller.isGrounded && controller.velocity.magnitude < 7 && controller.velocity.magnitude > 5 && hit.gameObject.tag == "Snow" && step)
            {
                WalkOnSnow();
            }
            else if (controller.isGrounded && controller.velocity.magnitude > 8 && step && hit.gameObject.tag == "Snow")
            {
                RunOnSnow();
            }
            else if (controller.isGrounded && controller.velocity.magnitude < 7 && controller.velocity.magnitude > 5 && hit.gameObject.tag == "Grass" && step)
            {
                WalkOnGrass();
            }
            else if (controller.isGrounded && controller.velocity.magnitude > 8 && step && hit.gameObject.tag == "Grass")
            {
                RunOnGrass();
            }
            else if (controller.isGrounded && controller.velocity.magnitude < 7  && controller.velocity.magnitude > 5 && hit.gameObject.tag == "Stone" && step)
            {
                WalkOnStone();
            }
            else if (controller.isGrounded && controller.velocity.magnitude > 8 && step && hit.gameObject.tag == "Stone")
            {
                RunOnStone();
            }
            else if (controller.isGrounded && controller.velocity.magnitude > 2 && controller.velocity.magnitude <= 5 && step && hit.gameObject.tag == "Water")
            {
                // Water has its own speed bands: above 2 up to 5 walks and above 5 runs, with no
                // gap between them.
                WalkInWater();
            }
            else if (controller.isGrounded && controller.velocity.magnitude > 5 && hit.gameObject.tag == "Water" && step)
            {
                RunInWater();
            }
        }
	}

    /// <summary>
    /// A new coroutine starts only while step is true and clears it at once, so at most one runs at
    /// a time.
    /// </summary>
    IEnumerator WaitForFootSteps(float stepsLength)
    {
        step = false;
        yield return new WaitForSeconds(stepsLength);
        step = true;
    }
    
    void WalkOnStone()
    {
            // Random.Range with int arguments excludes the maximum, so the index stays inside the
            // array. Each array needs at least one clip, since an empty one gives index 0 and the
            // lookup throws.
            audioSource.clip = stone[UnityEngine.Random.Range(0, stone.Length)];
            // Assigning a clip and calling Play restarts the one shared AudioSource, so a previous
            // clip still sounding is cut off.
            audioSource.Play();
            StartCoroutine(WaitForFootSteps(audioStepLengthWalk));
    }

    void RunOnStone()
    {
            audioSource.clip = stone[UnityEngine.Random.Range(0, stone.Length)];
            audioSource.Play();
            // Uses the same clips as walking; only the gate interval differs.
            StartCoroutine(WaitForFootSteps(audioStepLengthRun));
    }

    void WalkOnCarpet()
    {
            audioSource.clip = carpet[UnityEngine.Random.Range(0, carpet.Length)];
            audioSource.Play();
            StartCoroutine(WaitForFootSteps(audioStepLengthWalk));
    }

    void RunOnCarpet()
    {
            audioSource.clip = carpet[UnityEngine.Random.Range(0, carpet.Length)];
            audioSource.Play();
            StartCoroutine(WaitForFootSteps(audioStepLengthRun));
    }

    void WalkOnWood()
    {
            audioSource.clip = wood[UnityEngine.Random.Range(0, wood.Length)];
            audioSource.Play();
            StartCoroutine(WaitForFootSteps(audioStepLengthWalk));
    }

    void RunOnWood()
    {
            audioSource.clip = wood[UnityEngine.Random.Range(0, wood.Length)];
            audioSource.Play();
            StartCoroutine(WaitForFootSteps(audioStepLengthRun));
    }

    void WalkOnSnow()
    {
            audioSource.clip = snow[UnityEngine.Random.Range(0, snow.Length)];
            audioSource.Play();
            StartCoroutine(WaitForFootSteps(audioStepLengthWalk));
    }

    void RunOnSnow()
    {
            audioSource.clip = snow[UnityEngine.Random.Range(0, snow.Length)];
            audioSource.Play();
            StartCoroutine(WaitForFootSteps(audioStepLengthRun));
    }

    void WalkOnGrass()
    {
            audioSource.clip = grass[UnityEngine.Random.Range(0, grass.Length)];
            audioSource.Play();
            StartCoroutine(WaitForFootSteps(audioStepLengthWalk));
    }
    

    void RunOnGrass()
    {
            audioSource.clip = grass[UnityEngine.Random.Range(0, grass.Length)];
            audioSource.Play();
            StartCoroutine(WaitForFootSteps(audioStepLengthRun));
    }

    void WalkInWater()
    {
            audioSource.clip = water[UnityEngine.Random.Range(0, water.Length)];
            audioSource.Play();
            // Water walking uses the walk interval even though it triggers at lower speeds than
            // walking on land.
            StartCoroutine(WaitForFootSteps(audioStepLengthWalk));
    }
    
    void RunInWater()
    {
            audioSource.clip = water[UnityEngine.Random.Range(0, water.Length)];
            audioSource.Play();
            StartCoroutine(WaitForFootSteps(audioStepLengthRun));
    }
}
