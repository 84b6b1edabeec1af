/*
 * Button handlers that open the Steam overlay on a store page, one for the store app id and one
 * for the soundtrack app id, each cast to AppId_t.
 */
using Steamworks;
using UnityEngine;

public class StorePageLinkView : MonoBehaviour
{
    const uint STORE_APP_ID = 0u; // placeholder
    const uint SOUNDTRACK_APP_ID = 0u; // placeholder

	public void StorePageButton() 
	{
        SteamFriends.ActivateGameOverlayToStore((AppId_t) STORE_APP_ID, EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
    }

    public void SoundtrackButton() 
	{
        SteamFriends.ActivateGameOverlayToStore((AppId_t) SOUNDTRACK_APP_ID, EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
    }
}
