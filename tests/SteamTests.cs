/*
 * Drives the Steam side of the game through menu buttons and through SteamHost, PhotonHost and
 * EngineHost, and checks lobbies, overlays, rich presence, achievements and sent RPCs. Opening the
 * invite panel creates a private two-member Steam lobby. Pressing Invite then creates a hidden
 * two-player Photon room named by that lobby's id, which is also the name the other player must
 * use when hosting a room to be joined. Every press is followed by three steps, so asynchronous
 * callbacks land before the asserts. RunExample checks command-line joining in a separate dotnet
 * process.
 */
using System.Diagnostics;
using System.Linq;
using ExitGames.Client.Photon;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Steam as the player meets it: the Steam stand-in's user and a friend, the other player on
/// Photon's host side.</summary>
public class SteamTests : GameTest
{
    /// <summary>
    /// Compared as an exact log line and as a substring of the child process's output.
    /// </summary>
    const string FailedToJoinLobby = "[STEAM]: Failed to join lobby.";

    static void StartToMainMenu()
    {
        GameScenes.Start();
        // Three seconds of engine time are enough to get from start to the main menu.
        EngineHost.Run(3f);
    }

    static MatchmakingController ToLobby()
    {
        StartToMainMenu();
        return EnterLobby();
    }

    static MatchmakingController EnterLobby()
    {
        // Calls StartGame directly instead of pressing the button, then steps once to load the
        // lobby scene.
        Object.FindObjectOfType<MainMenuController>().StartGame();
        EngineHost.Step();
        return Object.FindObjectOfType<MatchmakingController>();
    }

    static SteamInviteAFriendPanelController OpenInvitePanel()
    {
        SteamInviteAFriendPanelController invites = Object.FindObjectOfType<SteamInviteAFriendPanelController>();
        // Opening the panel is what creates the Steam lobby, so tests read SteamHost.lobbies right
        // after this.
        Press(invites.inviteButtonLobby);
        return invites;
    }

    static void Invite()
    {
        Press(In(OpenInvitePanel().steamPanel, "Invite"));
    }

    static GameObject In(GameObject panel, string name)
    {
        // Transform.Find returns null for an unknown child name, so reading gameObject then
        // throws.
        return panel.transform.Find(name).gameObject;
    }

    static void Press(GameObject button)
    {
        button.GetComponent<Button>().onClick.Invoke();
        // Three steps after every press let the follow-up callbacks run before the caller asserts.
        EngineHost.Step(3);
    }

    static void HostRoom(CSteamID lobby)
    {
        // The other player creates the hidden two-player room under the lobby id's string, which
        // is the name the local side looks for.
        PhotonHost.CreateRoom(lobby.ToString(), new RoomOptions { IsVisible = false, MaxPlayers = 2 });
    }

    static string Status()
    {
        return SteamHost.richPresence["status"];
    }

    static int Scene()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }

    static string RunExample(params string[] args)
    {
        // Runs the assembly that holds GameScenes under dotnet. Arguments go through ArgumentList,
        // so each is passed as given without quoting.
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
        start.ArgumentList.Add(typeof(GameScenes).Assembly.Location);
        args.ToList().ForEach(start.ArgumentList.Add);
        using (Process example = Process.Start(start))
        {
            // The output is read to the end before waiting for exit, so a full output pipe cannot
            // block the child.
            string output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();
            return output;
        }
    }

    [Fact]
    public void APuzzlesAchievementIsUnlockedAndStoredOnce()
    {
        GameScenes.Start();

        // The same achievement is unlocked twice: it is recorded and stats are stored once, yet
        // the error-level log line appears for each event.
        EventManager.TriggerEvent(AchievementTypes.ACHIEVEMENT_UNLOCKED, AchievementTypes.EYES_PUZZLE_ROAM);
        EventManager.TriggerEvent(AchievementTypes.ACHIEVEMENT_UNLOCKED, AchievementTypes.EYES_PUZZLE_ROAM);

        Assert.Equal(new[] { AchievementTypes.EYES_PUZZLE_ROAM }, SteamHost.achievements);
        Assert.Equal(1, SteamHost.statsStored);
        Assert.Equal(2, EngineHost.log.Count(line => line == "Error: Achievement Unlocked: EYES_PUZZLE_ROAM"));
    }

    [Fact]
    public void InvitingOpensAHiddenRoomNamedByTheLobbyAndAcceptingJoinsTheFriendsRoom()
    {
        MatchmakingController flow = ToLobby();
        SteamInviteAFriendPanelController invites = OpenInvitePanel();
        // Single asserts that opening the panel made exactly one lobby.
        CSteamID lobby = SteamHost.lobbies.Keys.Single();
        Assert.Equal(ELobbyType.k_ELobbyTypePrivate, SteamHost.lobbies[lobby].type);
        Assert.Equal(2, SteamHost.lobbies[lobby].maxMembers);

        // Inviting opens the overlay for that lobby, creates the matching hidden room, shows the
        // room panel and unlocks INVITE_A_FRIEND.
        Press(In(invites.steamPanel, "Invite"));
        Assert.Equal("invite dialog for lobby " + lobby, SteamHost.overlay.Single());
        Assert.Equal(lobby.ToString(), PhotonNetwork.room.name);
        Assert.False(PhotonNetwork.room.visible);
        Assert.Equal(2, PhotonNetwork.room.maxPlayers);
        Assert.True(flow.roomPanel.activeSelf);
        Assert.Contains(AchievementTypes.INVITE_A_FRIEND, SteamHost.achievements);

        // Leaving the room and going back frees the local side, so accepting the friend's invite
        // reaches the lobby scene in the friend's room.
        Press(In(flow.roomPanel, "Leave"));
        Press(In(flow.lobbyPanel, "Back"));
        CSteamID friends = SteamHost.FriendLobby();
        HostRoom(friends);
        SteamHost.AcceptInvite(friends);
        EngineHost.Run(3f);
        Assert.Equal((int)LoadingController.Scenes.LOBBY_SCENE, Scene());
        Assert.Equal(friends.ToString(), PhotonNetwork.room.name);

        // The child process is started with a lobby argument it cannot join and must print the
        // failure line.
        Assert.Contains(FailedToJoinLobby, RunExample("+connect_lobby", "42"));
    }

    [Fact]
    public void StatusAvatarsRecentlyPlayedAndStoreLinks()
    {
        StartToMainMenu();
        Assert.Equal(SteamHost.personaName, PhotonNetwork.playerName);
        Assert.Equal("Currently browsing the menus", Status());
        // Both the store and the soundtrack buttons open the same store-page overlay entry.
        Press(GameObject.Find("StoreOverlayButton"));
        Press(GameObject.Find("SoundtrackButton"));
        Assert.Equal(new[] { "store page of app 0", "store page of app 0" }, SteamHost.overlay);

        EnterLobby();
        Invite();
        SteamAvatarController avatars = Object.FindObjectOfType<SteamAvatarController>();
        Assert.True(avatars.avatarPanel.activeSelf);
        Assert.Equal(184, avatars.playerAvatar.texture.width);
        Assert.Equal(new Color(1f, 1f, 1f), ((Texture2D)avatars.playerAvatar.texture).GetPixel(0, 183));

        // When the other player joins, the local side sends its avatar as encoded image bytes (184
        // high once decoded) and its Steam id as a string.
        PhotonHost.JoinRoom();
        EngineHost.Step(3);
        Texture2D sent = new Texture2D(0, 0);
        Assert.True(sent.LoadImage((byte[])PhotonHost.received.Single(rpc => rpc.method == "SteamRPC_SendAvatarToPlayer").args[0]));
        Assert.Equal(184, sent.height);
        Assert.Equal(SteamHost.user.ToString(), PhotonHost.received.Single(rpc => rpc.method == "SendPlayerID").args[0]);

        // The avatar and id sent back are shown (64 wide) and the friend is recorded as played
        // with.
        PhotonHost.SendRpc(3, "SteamRPC_SendAvatarToPlayer", new Texture2D(64, 64).EncodeToPNG());
        PhotonHost.SendRpc(3, "SendPlayerID", SteamHost.friend.ToString());
        EngineHost.Step(3);
        Assert.Equal(64, avatars.otherPlayerAvatar.texture.width);
        Assert.Equal(new[] { SteamHost.friend }, SteamHost.playedWith);

        // Leaving the room clears the other avatar to a zero-width texture.
        PhotonHost.LeaveRoom();
        EngineHost.Step(3);
        Assert.Equal(0, avatars.otherPlayerAvatar.texture.width);

        LoadingController.LoadScene(LoadingController.Scenes.GAME_SCENE);
        EngineHost.Step();
        Assert.Equal("Currently ingame", Status());
    }

    [Fact]
    public void WithSteamOffInvitingFailsAndNoSteamIdIsSent()
    {
        // Steam is switched off before boot, so the later invite attempt can only show the failure
        // message.
        SteamHost.StartOff();
        MatchmakingController flow = ToLobby();

        SteamInviteAFriendPanelController invites = OpenInvitePanel();
        Assert.False(invites.steamPanel.activeSelf);
        Assert.Equal("Failed to connect to steam services", In(flow.messagePanel, "Message").GetComponent<Text>().text);

        Press(In(flow.messagePanel, "Close"));
        // The password property is listed for the lobby with an empty value, so quick match joins
        // "Alpha" without Steam.
        PhotonHost.CreateRoom("Alpha", new RoomOptions { MaxPlayers = 2, CustomRoomProperties = new Hashtable { { "password", string.Empty } }, CustomRoomPropertiesForLobby = new[] { "password" } });
        Press(In(flow.lobbyPanel, "QuickMatch"));
        Assert.Equal("Alpha", PhotonNetwork.room.name);
        Assert.DoesNotContain(PhotonHost.received, rpc => rpc.method == "SendPlayerID");
        // RemoveAll both counts the two Steamworks errors and removes them from the log.
        Assert.Equal(2, EngineHost.log.RemoveAll(line => line.StartsWith("Error: InvalidOperationException: Steamworks is not initialized.")));
    }

    [Fact]
    public void CancelGameStartAndLeavingTheRoomLeaveTheSteamLobbyAndTheInviteButtonHidesInARoom()
    {
        // Avatars are set to keep loading, yet the avatar panel must still show after an invite.
        SteamHost.avatarsLoading = true;
        MatchmakingController flow = ToLobby();
        SteamInviteAFriendPanelController invites = OpenInvitePanel();
        // Cancelling hides the panel and leaves the lobby it created.
        Press(In(invites.steamPanel, "Cancel"));
        Assert.False(invites.steamPanel.activeSelf);
        Assert.Empty(SteamHost.lobbies);

        Invite();
        // Inside a room the invite button is hidden. Leaving the room shows it again and leaves
        // the Steam lobby.
        Assert.False(invites.inviteButtonLobby.activeSelf);
        Assert.Single(SteamHost.lobbies);
        Press(In(flow.roomPanel, "Leave"));
        Assert.True(invites.inviteButtonLobby.activeSelf);
        Assert.Empty(SteamHost.lobbies);

        Invite();
        Assert.True(Object.FindObjectOfType<SteamAvatarController>().avatarPanel.activeSelf);
        PhotonHost.JoinRoom();
        // The partner's LaunchGame RPC loads GAME_SCENE and leaves the Steam lobby.
        PhotonHost.SendRpc(1, "LaunchGame");
        EngineHost.Step(3);
        Assert.Empty(SteamHost.lobbies);
        Assert.Equal((int)LoadingController.Scenes.GAME_SCENE, Scene());
    }

    [Fact]
    public void OwnLobbyIsNotJoinedAndATakenRoomNameFailsAndClosesThePanel()
    {
        MatchmakingController flow = ToLobby();
        SteamInviteAFriendPanelController invites = OpenInvitePanel();
        // The other player hosts a room under this side's own lobby id. Two seconds later this
        // side has not joined it.
        HostRoom(SteamHost.lobbies.Keys.Single());
        EngineHost.Run(2f);
        Assert.False(PhotonNetwork.inRoom);

        // Creating the room under the name already taken fails, closes the panel and shows the
        // message.
        Press(In(invites.steamPanel, "Invite"));
        Assert.False(PhotonNetwork.inRoom);
        Assert.False(invites.steamPanel.activeSelf);
        Assert.Equal("Failed to create room", In(flow.messagePanel, "Message").GetComponent<Text>().text);
    }

    [Fact]
    public void FailedLobbyJoinsKeepTheSceneAcceptingInARoomLeavesItAndGameOverCountsAsInGame()
    {
        StartToMainMenu();
        // Both invites fail to join, each logs the failure line, and the main menu stays active.
        SteamHost.AcceptInvite(SteamHost.FriendLobby(true));
        SteamHost.AcceptInvite(new CSteamID(42));
        EngineHost.Run(2f);
        Assert.Equal(2, EngineHost.log.Count(line => line == FailedToJoinLobby));
        Assert.Equal((int)LoadingController.Scenes.MAIN_MENU, Scene());

        EnterLobby();
        Invite();
        CSteamID friends = SteamHost.FriendLobby();
        HostRoom(friends);
        // Accepting while in the local room leaves it and joins the friend's room.
        SteamHost.AcceptInvite(friends);
        EngineHost.Run(3f);
        Assert.Equal(friends.ToString(), PhotonNetwork.room.name);

        // GAME_OVER sets the same "Currently ingame" status as GAME_SCENE.
        LoadingController.LoadScene(LoadingController.Scenes.GAME_OVER);
        EngineHost.Step();
        Assert.Equal("Currently ingame", Status());
    }
}
