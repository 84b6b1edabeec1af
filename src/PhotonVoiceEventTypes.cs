/*
 * String constants used as EventManager event names for walkie-talkie voice events.
 */
using UnityEngine;

public class PhotonVoiceEventTypes {

    public const string WALKIE_TALKIE_PICKUP = "photonVoiceWalkieTalkiePickedUp";
    public const string WALKIE_TALKIE_OPEN = "photonVoiceWalkieTalkieOpen";
    public const string WALKIE_TALKIE_CLOSE = "photonVoiceWalkieTalkieClose";

    public const string SET_WALKIE_TALKIE_PICKEDUP = "photonVoiceWalkieTalkiePickup";

}
