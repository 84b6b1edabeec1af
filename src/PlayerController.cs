/*
 * Runs the local player's reactions to string-named EventManager events. Start subscribes ten
 * handlers and OnDestroy removes the same ten, so the two lists must change together. While the
 * right-hand item is over a snap location that accepts it, isLighted makes Update pulse the item's
 * glow. Confirming the snap clears the glow and sends an RPC to every client, which re-raises the
 * placement as local events. Other handlers teleport the player, toggle the VR menu, or play
 * sounds at the player's position.
 */
using HighlightPlus;
using UnityEngine;

using VRTK;

public class PlayerController : MonoBehaviour {
    [Header("Player model so it can be disabled")]
    public GameObject playerModel;
    public GameObject VRMenuCanvas;

    [Space(10)]
    public PlayerRightHand rightHand;
    public PlayerLeftHand leftHand;
    /// <summary>
    /// True only between a snap location accepting the held item and that snap being confirmed or
    /// cancelled.
    /// </summary>
    private bool isLighted = false;
    /// <summary>
    /// Holds the target only while OnPlayerTeleported runs and is null again afterwards.
    /// </summary>
    private Transform teleportLocation;
    private VRTK_ControllerEvents controllerEvents;

    /*-------------------------------*/
    #region Interaction with item
    /*-------------------------------*/
    // Start is called before the first frame update
    void Start() {

        EventManager.StartListening("INTERACTION_SNAP_ITEM_CANCELLED", OnSnapItemCancelled);
        EventManager.StartListening("INTERACTION_SNAP_ITEM_CONFIRMED", OnSnapItemConfirmed);
        EventManager.StartListening("INTERACTION_SNAP_ITEM_TO_POSITION", OnSnapItemToPosition);

        EventManager.StartListening("PUZZLE_EVENT_PLAYER_FAILS", OnPlayerFails);
        EventManager.StartListening("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", OnPlayerSolvedPuzzle);
        EventManager.StartListening(PlayerEventTypes.TELEPORT_PLAYER, OnPlayerTeleported);

        EventManager.StartListening("fadeTELEPORT_PLAYER_FADE_OUT_COMPLETE", OnFadeOutCompleteForTeleport);

        EventManager.StartListening("soundPLAY_AUDIO_AT_PLAYER", OnAudioPlayerAtPlayerPosition);

        EventManager.StartListening("VR_MENU_TOGGLED", OnVRMenuToggled);
        EventManager.StartListening("VR_PLAYER_TELEPORTED", OnVRPlayerTeleported);

        playerModel.SetActive(false);
    }

    private void OnDestroy() {
        EventManager.StopListening("INTERACTION_SNAP_ITEM_CANCELLED", OnSnapItemCancelled);
        EventManager.StopListening("INTERACTION_SNAP_ITEM_CONFIRMED", OnSnapItemConfirmed);
        EventManager.StopListening("INTERACTION_SNAP_ITEM_TO_POSITION", OnSnapItemToPosition);

        EventManager.StopListening("PUZZLE_EVENT_PLAYER_FAILS", OnPlayerFails);
        EventManager.StopListening("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", OnPlayerSolvedPuzzle);
        EventManager.StopListening(PlayerEventTypes.TELEPORT_PLAYER, OnPlayerTeleported);
        EventManager.StopListening("fadeTELEPORT_PLAYER_FADE_OUT_COMPLETE", OnFadeOutCompleteForTeleport);
        EventManager.StopListening("soundPLAY_AUDIO_AT_PLAYER", OnAudioPlayerAtPlayerPosition);

        EventManager.StopListening("VR_MENU_TOGGLED", OnVRMenuToggled);
        EventManager.StopListening("VR_PLAYER_TELEPORTED", OnVRPlayerTeleported);
    }

    private void OnVRMenuToggled(object[] arg0) {
        // Flips from activeInHierarchy, so if a parent of the canvas is inactive every toggle sets
        // it active instead of hiding it.
        VRMenuCanvas.SetActive(!VRMenuCanvas.activeInHierarchy);
    }

    private void OnVRPlayerTeleported(object[] arg0) {
        // arg0[0] must be a boxed Vector3.
        Vector3 newPosition = (Vector3)arg0[0];
        transform.position = newPosition;
    }

    private void OnFadeOutCompleteForTeleport(object[] arg0) {
    }

    private void OnPlayerTeleported(object[] arg0) {
        // Every player gets this event, and only the one whose PhotonView id equals arg0[0]
        // teleports, to the Transform in arg0[1].
        if ((int)arg0[0] == GetComponent<PhotonView>().viewID) {
            teleportLocation = (Transform)arg0[1];

            // Takes the first active VRTK_HeightAdjustTeleport in the scene; with none, teleporter
            // is null and the next line throws.
            VRTK_HeightAdjustTeleport teleporter = FindObjectOfType<VRTK_HeightAdjustTeleport>();
            teleporter.ForceTeleport(teleportLocation.position);

            teleportLocation = null;
        }
    }

    void Update() {
        if (isLighted) {
            // PingPong(Time.time, 1) goes from 0 to 1 and back every two seconds, so the glow
            // swings between black and 0.075 grey; at Time.time 0.5 or 1.5 the factor is 0.5,
            // giving 0.0375. The right hand must still hold an item while isLighted is set.
            rightHand.GetPickup().GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.Lerp(new Color(0, 0, 0), new Color(0.075f, 0.075f, 0.075f), Mathf.PingPong(Time.time, 1f)));
        }
    }

    public void PickupItem(BasePickup pickup) {
        // Any item already in the right hand is cleared first, so a new pickup always replaces it.
        if (rightHand.HasPickup()) {
            rightHand.ClearHand();
        }

        rightHand.PlacePickup(pickup);
    }

    public void PickupLeftHandItem(BasePickup pickup) {
        // The left hand keeps its item; a second one is refused and only logged.
        if (leftHand.HasPickup()) {
            Debug.Log("You already have a walkie talkie in your left hand");
        } else {
            leftHand.PlacePickup(pickup);
        }
    }

    void OnSnapItemToPosition(object[] arg0) {
        BaseSnapLocation snapPosition = (BaseSnapLocation)arg0[0];

        // Lights only when an item is held and CheckSnap accepts it; otherwise isLighted keeps its
        // value.
        if (!rightHand.HasPickup() || !snapPosition.CheckSnap(rightHand.GetPickup())) {
            return;
        }

        isLighted = true;
    }

    void OnSnapItemConfirmed(object[] arg0) {
        BaseSnapLocation snapPosition = (BaseSnapLocation)arg0[0];

        if (rightHand.HasPickup()) {
            isLighted = false;
            // Reset here because Update stops writing the colour once isLighted is false.
            rightHand.GetPickup().GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", new Color(0, 0, 0));

            // PhotonTargets.All includes this client, so the placement events fire here as well as
            // on every other client.
            GetComponent<PhotonView>().RPC("PlacePickupInSlotRPC", PhotonTargets.All, rightHand.GetPickup().GetComponent<PhotonView>().viewID, snapPosition.GetComponent<PhotonView>().viewID, GetComponent<PhotonView>().viewID);
        }
    }

    void OnSnapItemCancelled(object[] arg0) {
        rightHand.PlacePickup(rightHand.GetPickup());

        if (rightHand.HasPickup()) {
            rightHand.GetPickup().GetComponent<Rigidbody>().detectCollisions = true;
            isLighted = false;
            rightHand.GetPickup().GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", new Color(0, 0, 0));
        }
    }

    [PunRPC]
    void PlacePickupInSlotRPC(int pickupPhotonId, int snapPositionPhotonId, int playerPhotonId) {
        // Each client turns the ids back into objects; an id with no PhotonView there makes Find
        // return null and this line throw.
        var pickup = PhotonView.Find(pickupPhotonId).gameObject.GetComponent<BasePickup>();
        var snapPosition = PhotonView.Find(snapPositionPhotonId).gameObject;
        // Raises the placed GameObject first, then the pickup paired with its BaseSnapLocation.
        EventManager.TriggerEvent("INTERACTION_ITEM_PLACED", new object[] { pickup.gameObject });
        EventManager.TriggerEvent("INTERACTION_SNAP_ITEM_PLACE_CONFIRMED", new object[] { pickup, snapPosition.GetComponent<BaseSnapLocation>() });
    }
    #endregion

    /*-------------------------------*/
    #region event handlers
    /*-------------------------------*/
    void OnPlayerSolvedPuzzle(object[] arg0) {
        // arg0 is ignored here and in OnPlayerFails.
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.PUZZLE_SOLVED, transform.position);
    }

    void OnPlayerFails(object[] arg0) {
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.PUZZLE_FAILED, transform.position);
    }

    void OnAudioPlayerAtPlayerPosition(object[] arg0) {
        // arg0[0] must be an AudioClip, or the cast throws.
        OneShotAudioManager.instance.PlaySound((AudioClip)arg0[0], transform.position);
    }
    #endregion
}
