/*
 * Shows the local player's Steam avatar and one other player's avatar on a room panel, sending
 * avatars between clients as PNG bytes through an RPC. On joining a room, the local avatar is read
 * from Steam as raw RGBA, flipped into a texture and, on a non-master client, sent to the master.
 * When another player connects, the local avatar is sent to all others. Each received avatar
 * replaces the other-player texture, which is destroyed first, and the panel is shown only while
 * in a room.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

[RequireComponent (typeof (PhotonView))]
public class SteamAvatarController : Photon.PunBehaviour {

    public RawImage playerAvatar;
    public RawImage otherPlayerAvatar;
    public GameObject avatarPanel;

    /// <summary>
    /// Raw RGBA buffer filled by SteamUtils, four bytes per pixel.
    /// </summary>
    byte[] Image;
    int avatarNumber;

    /// <summary>
    /// Null until GetPlayerAvatar reads a valid image size; sends are skipped while it is null.
    /// </summary>
    Texture2D myAvatar;
    Texture2D otherAvatar;

    void Start()
    {
        // Zero-size textures, so both images already hold a texture that later code can Destroy
        // before replacing it.
        playerAvatar.texture = new Texture2D(0,0);
        otherPlayerAvatar.texture = new Texture2D(0, 0);
    }

    void SetPlayerAvatar()
    {
        playerAvatar.texture = GetPlayerAvatar(SteamUser.GetSteamID());
        // myAvatar is set only when the platform reports a valid image size; till then there is
        // nothing to show or send.
        if (myAvatar == null) {
            return;
        }
        // The PNG round trip gives the shown image its own texture, apart from myAvatar, which is
        // encoded again for sending.
        byte[] toTexture = myAvatar.EncodeToPNG();

        Texture2D texture = new Texture2D(1, 1);
        texture.LoadImage(toTexture);

        playerAvatar.texture = texture;

        if (!PhotonNetwork.isMasterClient) {
            photonView.RPC("SteamRPC_SendAvatarToPlayer", PhotonTargets.MasterClient, myAvatar.EncodeToPNG());
        }
    } 

    Texture2D GetPlayerAvatar (CSteamID user) {
        // When GetImageSize reports failure or a zero width or height, an empty texture is
        // returned and myAvatar keeps its previous value.
        avatarNumber = SteamFriends.GetLargeFriendAvatar(user);

        uint width;
        uint height;

        bool isValid = SteamUtils.GetImageSize(avatarNumber, out width, out height);

        if (isValid && width > 0 && height > 0) {

            // For a 64 by 64 avatar this is 64 * 64 * 4 = 16384 bytes, the size also passed to
            // GetImageRGBA.
            Image = new byte[width * height * 4];
            Texture2D avatar = new Texture2D ((int) width, (int) height, TextureFormat.RGBA32, false, true);
            isValid = SteamUtils.GetImageRGBA (avatarNumber, Image, (int) (width * height * 4));

            if (isValid) {
                // The platform gives the rows top first; the texture takes them bottom first.
                byte[] rows = new byte[Image.Length];
                int rowLength = (int) width * 4;
                for (int row = 0; row < height; row++) {
                    // With height 64, source row 0 goes to destination row 63 and row 63 goes to
                    // row 0; each copy moves rowLength = width * 4 bytes.
                    System.Array.Copy (Image, row * rowLength, rows, ((int) height - 1 - row) * rowLength, rowLength);
                }
                avatar.LoadRawTextureData (rows);
                avatar.Apply ();
            }

            myAvatar = avatar;

            return avatar;
        }

        return new Texture2D (0, 0);
    }

    /// <summary>
    /// Clears the stale opponent avatar, then sends ours, once loaded, to everyone else.
    /// </summary>
    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        base.OnPhotonPlayerConnected(newPlayer);
        Destroy(otherPlayerAvatar.texture);
        otherPlayerAvatar.texture = new Texture2D(0, 0);
        if (myAvatar != null) {
            photonView.RPC("SteamRPC_SendAvatarToPlayer", PhotonTargets.Others, myAvatar.EncodeToPNG());
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        base.OnPhotonPlayerDisconnected(otherPlayer);
        // Clears the other-player image so the avatar of a player who left is not left showing.
        Destroy(otherPlayerAvatar.texture);
        otherPlayerAvatar.texture = new Texture2D(0, 0);
        otherAvatar = new Texture2D(0, 0);
    }

    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();
        SetPlayerAvatar();
        avatarPanel.SetActive(true);
    }

    public override void OnLeftRoom()
    {
        base.OnLeftRoom();
        avatarPanel.SetActive(false);
    }

    [PunRPC]
    void SteamRPC_SendAvatarToPlayer(byte[] avatar)
    {
        // The old texture is destroyed before it is replaced so repeated updates do not pile up
        // textures; LoadImage resizes the 1x1 texture to the PNG's size.
        Destroy(otherPlayerAvatar.texture);
         otherAvatar = new Texture2D(1, 1);
         otherAvatar.LoadImage(avatar);
        otherPlayerAvatar.texture = otherAvatar;
    }
}
