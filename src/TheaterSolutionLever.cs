/*
 * A networked lever that, when used, sends an RPC to all clients to play the pull animation and
 * raise the play-scene event, then plays the lever sound locally.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class TheaterSolutionLever : Photon.PunBehaviour, IInteractable {
    public Animator animator;
    public float interactionDistance;
    public string useIndicator;

    public float GetInteractDistance() {
        return interactionDistance;
    }

    public string GetUseIndicator() {
        return useIndicator;
    }

    public bool IsInteractable() {
        return true;
    }

    public void OnInteraction(int playerPhotonId) {
        photonView.RPC("OnTheaterScenePlayButtonRPC", PhotonTargets.All);
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.THEATER_LEVER_TURN, this.transform.position);
    }

    [PunRPC]
    private void OnTheaterScenePlayButtonRPC() {
        animator.SetTrigger("pull");
        EventManager.TriggerEvent("THEATER_PUZZLE_PLAY_SCENE_BUTTON_CLICKED");

        // CancelInvoke drops a reset still pending from an earlier pull, so rapid pulls leave a
        // single reset 0.5 s after the latest one.
        CancelInvoke();
        Invoke("ResetLever", 0.5f);
    }

    public void OnPointedAt() {
        
    }

    public void OnPointedAtLeave() {
        
    }

    private void ResetLever()
    {
        // Sets the same trigger as the pull to return the lever.
        animator.SetTrigger("pull");
    }
}
