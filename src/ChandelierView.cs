/*
 * Moves the chandelier model between a top and a bottom transform. A lever-pull event sends it
 * down at the downward speed with the down clip, and on reaching the bottom it turns back up at
 * the upward speed with the up clip. Its audio source volume follows the options model's
 * sound-effect volume, set once in Start and then updated on each volume-changed event.
 */
using UnityEngine;

public class ChandelierView : MonoBehaviour
{
    public Transform topPosition;
    public Transform bottomPosition;
    public float downWardSpeed;
	public float upWardSpeed;
	public GameObject chandelierModel;

	public AudioClip chandelierUpSound;
	public AudioClip chandelierDownSound;



	private Transform targetPosition;
	private float currentSpeed;
	private AudioSource chandelierAudioSource;

    void Start()
    {
        targetPosition = topPosition;
		EventManager.StartListening (DungeonEventTypes.CHANDELIER_SWITCH_PULLED, OnLeverPulled);
        
		chandelierAudioSource = chandelierModel.GetComponent<AudioSource>();

		OptionsModel om = (OptionsModel)ModelManager.instance.GetModel (typeof(OptionsModel).Name);
		chandelierAudioSource.volume = om.GetSoundFXVolume();
		EventManager.StartListening ("optionsSFXVolumeChanged", OnSoundFXChanged);
    }

    private void OnDestroy()
    {
		EventManager.StopListening (DungeonEventTypes.CHANDELIER_SWITCH_PULLED, OnLeverPulled);
		EventManager.StopListening ("optionsSFXVolumeChanged", OnSoundFXChanged);

	}


	private void OnSoundFXChanged (params object[] arg0)
	{
		// The event's first argument is the new volume as a float.
		chandelierAudioSource.volume = (float)arg0 [0];
	}


	void Update(){
        // Arrival counts within 0.1 units. At the bottom the chandelier reverses; at the top the
        // audio is stopped on every frame it rests there.
        if (Vector3.Distance(chandelierModel.transform.position, targetPosition.position) < 0.1f)
        {
            if (targetPosition == bottomPosition)
            {
                targetPosition = topPosition;
                currentSpeed = upWardSpeed;
                chandelierAudioSource.Stop();
                chandelierAudioSource.clip = chandelierUpSound;
                chandelierAudioSource.Play();

            }
			else{
				chandelierAudioSource.Stop();
			}
        }
        else
        {
			// MoveTowards caps each step at speed times frame time and ends exactly on the target,
			// so the 0.1 check is reached.
			chandelierModel.transform.position = Vector3.MoveTowards(chandelierModel.transform.position, targetPosition.position, currentSpeed * Time.deltaTime);
        }
    }

    void OnLeverPulled(params object[] arg0)
    {
        targetPosition = bottomPosition;
        currentSpeed = downWardSpeed;
        chandelierAudioSource.clip = chandelierDownSound;
        chandelierAudioSource.Play();
    }
}
