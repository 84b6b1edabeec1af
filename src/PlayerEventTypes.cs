/*
 * Holds event-name strings for player-related EventManager events. Listeners and triggers match on
 * the exact string, so both sides should use these constants rather than retyped literals.
 */
using UnityEngine;

public class PlayerEventTypes {
    /// <summary>
    /// Sent with the target player's PhotonView id and a destination Transform, the two values
    /// OnPlayerTeleported reads.
    /// </summary>
    public const string TELEPORT_PLAYER = "playerTeleportPlayer";
    public const string TRANSITION_CAMERA_TO_POSITION = "playerTransitionCameraToPosition";
    public const string TRANSITION_CAMERA_BACK_TO_PLAYER = "playerTransitionCameraBackToPlayer";
    public const string TOGGLE_PLAYER_MOVEMENT = "playerTogglePlayerMovement";
    public const string TOGGLE_PLAYER_CONTROLS = "playerTogglePlayerControls";

    public const string START_CAMERA_FROST_EFFECT = "playerStartCameraFrostEffect";
    public const string REMOVE_CAMERA_FROST_EFFECT = "playerRemoveCameraFrostEffect";
    public const string START_CAMERA_WATER_EFFECT= "playerStartCameraWaterEffect";
    public const string REMOVE_CAMERA_WATER_EFFECT = "playerRemovecameraWaterEffect";

    public const string TOGGLE_SNOW_PARTICLES = "playerToggleSnowParticles";

    public const string WALKIE_TALKIE_PICKUP = "playerWalkieTalkiePickup";
    public const string WALKIE_TALKIE_OPEN = "playerWALKIE_TALKIE_OPEN";
    public const string WALKIE_TALKIE_CLOSE = "playerWALKIE_TALKIE_CLOSE";
}
