/*
 * Turns snow particle emission on or off and sets wind strength in response to events. Each change
 * applies only when arg0[1] equals the local player's ID, and arg0[0] carries the boolean or float
 * value.
 */
using UnityEngine;

public class SnowParticleController : MonoBehaviour
{
    public WindZone windZone;
    private ParticleSystem.EmissionModule emissionModule;

    void Start ()
    {
        // The emission module is a handle to the particle system's settings, so setting enabled on
        // this stored copy changes the live system.
        emissionModule = GetComponent<ParticleSystem>().emission;
        EventManager.StartListening("CHESS_PUZZLE_TOGGLE_SNOW_PARTICLES", OnParticlesToggled);
        EventManager.StartListening("CHESS_PUZZLE_SET_SNOW_PARTICLE_INTENSITY", OnSnowIntensitySet);
    }

    private void OnDestroy()
    {
        EventManager.StopListening("CHESS_PUZZLE_TOGGLE_SNOW_PARTICLES", OnParticlesToggled);
        EventManager.StopListening("CHESS_PUZZLE_SET_SNOW_PARTICLE_INTENSITY", OnSnowIntensitySet);
    }

    void OnParticlesToggled(object[] arg0)
    {
        if (PhotonNetwork.player.ID == (int)arg0[1])
        {
            emissionModule.enabled = (bool)arg0[0];
        }
    }

    void OnSnowIntensitySet(object[] arg0)
    {
        if (PhotonNetwork.player.ID == (int)arg0[1])
        {
            windZone.windMain = (float)arg0[0];
        }
    }
}
