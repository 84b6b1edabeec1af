/*
 * Drives the lobby scene through its buttons and panels while PhotonHost plays the server and the
 * partner. The helpers boot to the main menu, host rooms on the server side, enter the lobby, then
 * fill fields and click buttons by their path under a panel, stepping frames so answers arrive.
 * Each test reads the outcome back from panel texts, PhotonNetwork's room state, the saved models
 * and the RPCs PhotonHost recorded as sent. Setting PhotonHost.holdAnswers keeps requests
 * unanswered, which is how the timeout messages are reached.
 */
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The lobby scene as the player meets it, the other player on Photon's host side, who
/// has the rooms Alpha (open) and Beta (password "pw", listed as the game lists it: hashed).</summary>
public class LobbyTests : GameTest
{
    /// <summary>
    /// Set by ToLobby, so the panel helpers below work only after OpenLobby or ToLobby has run.
    /// </summary>
    MatchmakingController flow;

    /// <summary>
    /// The rooms are hosted before the lobby is entered, so its first listing already holds Alpha
    /// and Beta, which the tests read as rows 0 and 1.
    /// </summary>
    void OpenLobby()
    {
        Boot();
        HostRoom("Alpha", string.Empty);
        HostRoom("Beta", "pw");
        ToLobby();
    }

    /// <summary>
    /// The single Step lets the lobby load before its MatchmakingController is looked up. That
    /// lookup is repeated on every visit because returning from the main menu gives a new
    /// controller. The 2.1 s run comes before any test reads the rows.
    /// </summary>
    void ToLobby()
    {
        Object.FindObjectOfType<MainMenuController>().StartGame();
        EngineHost.Step();
        flow = Object.FindObjectOfType<MatchmakingController>();
        EngineHost.Run(2.1f);
    }

    /// <summary>
    /// An empty password stays empty, so the row shows no lock. Otherwise the stored value is
    /// LobbySystem.HashPassword(name, password), so the hash depends on the room name too. Both
    /// keys are lobby properties, so the room list can show the language and the lock.
    /// </summary>
    static void HostRoom(string name, string password)
    {
        PhotonHost.CreateRoom(name, new RoomOptions
        {
            MaxPlayers = 2,
            CustomRoomProperties = new Hashtable { { "language", "English" }, { "password", password == string.Empty ? password : LobbySystem.HashPassword(name, password) } },
            CustomRoomPropertiesForLobby = new[] { "language", "password" }
        });
    }

    /// <summary>
    /// The path is relative to the panel, as in "Interactables/RoomName". A wrong path makes Find
    /// return null, and the test then fails inside this helper.
    /// </summary>
    static T Part<T>(GameObject panel, string path)
    {
        return panel.transform.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// Unlike the inherited Click, this one finds the button under a panel and steps 3 frames, so
    /// the server's answer and the UI change are in place before the next assertion.
    /// </summary>
    static void Click(GameObject panel, string path)
    {
        Part<Button>(panel, path).onClick.Invoke();
        EngineHost.Step(3);
    }

    /// <summary>
    /// Returns null while the message panel is hidden, so Assert.Null(Message()) means no message
    /// has appeared yet.
    /// </summary>
    string Message()
    {
        return flow.messagePanel.activeSelf ? Part<Text>(flow.messagePanel, "Message").text : null;
    }

    /// <summary>
    /// Enumerating a Transform yields its direct children in sibling order, one row per listed
    /// room.
    /// </summary>
    Transform[] Rows()
    {
        return Object.FindObjectOfType<ServerList>().panel.Cast<Transform>().ToArray();
    }

    /// <summary>
    /// Matches on the ServerText label. First throws when no row shows that name, so the test fails
    /// rather than clicking another room.
    /// </summary>
    void ClickRow(string room)
    {
        Rows().First(r => r.Find("ServerText").GetComponent<Text>().text == room).GetComponent<Button>().onClick.Invoke();
        EngineHost.Step(3);
    }

    /// <summary>
    /// The UsePassword toggle follows whether a password was given, so the default "" makes an open
    /// room. The fields are filled only after the CreateRoom click has opened its panel.
    /// </summary>
    void CreateRoom(string name, string password = "")
    {
        Click(flow.lobbyPanel, "CreateRoom");
        Part<InputField>(flow.createRoomPanel, "Interactables/RoomName").text = name;
        Part<Toggle>(flow.createRoomPanel, "Interactables/UsePassword").isOn = password != string.Empty;
        Part<InputField>(flow.createRoomPanel, "Interactables/Password").text = password;
        Click(flow.createRoomPanel, "Interactables/Confirm");
    }

    /// <summary>
    /// Fills the prompt that clicking a locked row opens, then confirms it.
    /// </summary>
    void Password(string password)
    {
        Part<InputField>(flow.inputPasswordPanel, "Password").text = password;
        Click(flow.inputPasswordPanel, "Confirm");
    }

    string Room(string path)
    {
        return Part<Text>(flow.roomPanel, path).text;
    }

    /// <summary>
    /// Arguments are compared in order with Equals, so Received("SwitchRole", 1) needs a boxed int
    /// 1, and a call with extra arguments does not match.
    /// </summary>
    static bool Received(string method, params object[] args)
    {
        return PhotonHost.received.Any(rpc => rpc.method == method && rpc.args.SequenceEqual(args));
    }

    [Fact]
    public void ServerListShowsARowPerRoomAndNoGamesFoundWhenEmpty()
    {
        OpenLobby();

        Transform[] rows = Rows();
        // Alpha's HostName column reads "Open", and its lock image is off. Beta's lock is on
        // because its password property is not empty.
        Assert.Equal(new[] { "Alpha", "1/2", "English", "Open" }, new[] { "ServerText", "PlayerText", "Language", "HostName" }.Select(t => rows[0].Find(t).GetComponent<Text>().text));
        Assert.False(rows[0].Find("Password").GetComponent<Image>().enabled);
        Assert.Equal("Beta", rows[1].Find("ServerText").GetComponent<Text>().text);
        Assert.True(rows[1].Find("Password").GetComponent<Image>().enabled);

        // With the server emptied, Refresh first shows "Searching for Games!". It turns to "No
        // Games Found!" only after 5 s with no rooms.
        PhotonHost.LeaveRoom("Alpha");
        PhotonHost.LeaveRoom("Beta");
        Click(flow.lobbyPanel, "Refresh");
        Assert.Empty(Rows());
        Assert.Equal("Searching for Games!", Part<Text>(flow.lobbyPanel, "ServerList/Status").text);
        EngineHost.Run(5f);
        Assert.Equal("No Games Found!", Part<Text>(flow.lobbyPanel, "ServerList/Status").text);
    }

    [Fact]
    public void CreatingARoomWithAPasswordOpensTheRoomAsMasterAndATakenNameIsRefused()
    {
        OpenLobby();

        // Alpha is already listed, so the same name is refused, and the message has to be closed
        // before the next try.
        CreateRoom("Alpha");
        Assert.Equal("Name is already used", Message());
        Click(flow.messagePanel, "Close");
        CreateRoom("Gamma", "pw");

        Assert.True(flow.roomPanel.activeSelf);
        Assert.False(flow.createRoomPanel.activeSelf);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.Equal("Room: Gamma", Room("RoomName"));
        // The server holds the hash of Gamma and pw, never the plain password.
        Assert.NotEqual("pw", PhotonHost.FindRoom("Gamma").customProperties["password"]);
        Assert.Equal(LobbySystem.HashPassword("Gamma", "pw"), PhotonHost.FindRoom("Gamma").customProperties["password"]);
    }

    [Fact]
    public void ClickingARoomJoinsItAndAClosedRoomFails()
    {
        OpenLobby();

        // Alpha already has a host, so joining leaves this client not master, with the host shown
        // as the partner.
        ClickRow("Alpha");
        Assert.True(flow.roomPanel.activeSelf);
        Assert.Equal("Partner: Partner", Room("PlayerTwo"));
        Assert.False(PhotonNetwork.isMasterClient);

        Click(flow.roomPanel, "Leave");
        // With Alpha closed on the server side the join fails, and the failure shows both in the
        // message panel and in the LobbySystem join panel.
        PhotonHost.FindRoom("Alpha").open = false;
        ClickRow("Alpha");
        Assert.Equal("Failed to join room", Message());
        Assert.Equal("Failed to join room", Part<Text>(Object.FindObjectOfType<LobbySystem>().joinPanel, "Message").text);
        Assert.False(PhotonNetwork.inRoom);

        Click(flow.messagePanel, "Close");
        // While the answer is held, the join panel reads "Joining room" with its Close button
        // hidden.
        PhotonHost.holdAnswers = true;
        ClickRow("Alpha");
        GameObject joinPanel = Object.FindObjectOfType<LobbySystem>().joinPanel;
        Assert.Equal("Joining room", Part<Text>(joinPanel, "Message").text);
        Assert.False(joinPanel.transform.Find("Close").gameObject.activeSelf);
    }

    [Fact]
    public void APasswordRoomAsksForItAndRefusesAWrongOne()
    {
        OpenLobby();

        // A locked row opens the password prompt instead of joining. A wrong password leaves the
        // client outside any room.
        ClickRow("Beta");
        Assert.True(flow.inputPasswordPanel.activeSelf);
        Password("no");
        Assert.Equal("Password is incorrect", Message());
        Assert.False(PhotonNetwork.inRoom);
        Click(flow.messagePanel, "Close");

        Password("pw");
        Assert.Equal("Beta", PhotonNetwork.room.name);
        Assert.True(flow.roomPanel.activeSelf);
        Assert.False(flow.inputPasswordPanel.activeSelf);
    }

    [Fact]
    public void QuickMatchJoinsAnOpenRoomWithoutPasswordOrOffersToCreateOne()
    {
        OpenLobby();

        // QuickMatch lands in Alpha, skipping Beta, which has a password.
        Click(flow.lobbyPanel, "QuickMatch");
        Assert.Equal("Alpha", PhotonNetwork.room.name);
        Assert.True(flow.roomPanel.activeSelf);
        Assert.False(flow.joinRandomPanel.activeSelf);

        Click(flow.roomPanel, "Leave");
        // With Alpha closed and Beta locked no room fits, so the join-random panel says so. Its
        // CreateRoom button swaps that panel for the create-room panel.
        PhotonHost.FindRoom("Alpha").open = false;
        Click(flow.lobbyPanel, "QuickMatch");
        Assert.Equal("No games are found", Part<Text>(flow.joinRandomPanel, "Status").text);
        Assert.True(Part<Button>(flow.joinRandomPanel, "CreateRoom").interactable);
        Click(flow.joinRandomPanel, "CreateRoom");
        Assert.True(flow.createRoomPanel.activeSelf);
        Assert.False(flow.joinRandomPanel.activeSelf);
    }

    [Fact]
    public void RoomPanelLeavesKicksReadiesCountsDownAndLaunches()
    {
        // The first half plays the joiner, and Leave returns it to the lobby panel.
        OpenLobby();
        ClickRow("Alpha");
        Click(flow.roomPanel, "Leave");
        Assert.False(PhotonNetwork.inRoom);
        Assert.True(flow.lobbyPanel.activeSelf);
        ClickRow("Alpha");
        Click(flow.roomPanel, "Ready");
        // As joiner, 10.3 s after both sides are ready it still has sent no LaunchGame. The
        // partner's KickPlayer then puts it back in the lobby with a message.
        PhotonHost.SendRpc(1, "SyncReadyStateMaster");
        EngineHost.Run(10.3f);
        Assert.False(Received("LaunchGame"));
        PhotonHost.SendRpc(1, "KickPlayer");
        EngineHost.Step(3);
        Assert.Equal("You have been kicked by the host", Message());
        Assert.False(PhotonNetwork.inRoom);
        Assert.True(flow.lobbyPanel.activeSelf);
        // Back loads the main menu, so the ToLobby that follows has to find the new controller.
        Click(flow.lobbyPanel, "Back");
        Assert.Equal((int)LoadingController.Scenes.MAIN_MENU, SceneManager.GetActiveScene().buildIndex);

        ToLobby();
        // The second half plays the master. Kick sends KickPlayer, and Ready sends
        // SyncReadyStateMaster. After the partner's ready, no LaunchGame has gone out at 9.8 s,
        // but one has at 10.3 s. By then the room is closed and hidden, and GAME_SCENE is active.
        CreateRoom("Gamma");
        PhotonHost.JoinRoom();
        EngineHost.Step(3);
        Assert.Equal("Partner: Partner", Room("PlayerTwo"));
        Click(flow.roomPanel, "Kick");
        Assert.True(Received("KickPlayer"));
        Click(flow.roomPanel, "Ready");
        Assert.True(Received("SyncReadyStateMaster"));
        PhotonHost.SendRpc(1, "SyncReadyStateClient");
        EngineHost.Run(9.8f);
        Assert.False(Received("LaunchGame"));
        EngineHost.Run(0.5f);
        Assert.True(Received("LaunchGame"));
        Assert.False(PhotonNetwork.room.open);
        Assert.False(PhotonNetwork.room.visible);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.Equal((int)LoadingController.Scenes.GAME_SCENE, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MasterPicksRoleAndCheckpointAndTheJoinerGetsThem()
    {
        OpenLobby();
        // Saved progress 3 lets the dropdown reach index 2. Right after creating the room the last
        // reached checkpoint reads 1.
        Model<ProgressionModel>(ProgressionModel.ID).SetCheckpoint(3);
        CreateRoom("Gamma");
        Assert.Equal(1, Model<GameOverModel>(GameOverModel.ID).GetLastReachedCheckpoint());

        // SwitchRole moves role 0 to 1, shown as "Librarian". Dropdown index 2 stores checkpoint
        // 3, the index plus one. When the partner joins, the master sends its role and index.
        Click(flow.roomPanel, "SwitchRole");
        Part<Dropdown>(flow.roomPanel, "Checkpoint").value = 2;
        Assert.Equal(1, Model<PlayerInfoModel>(PlayerInfoModel.ID).GetUserRole());
        Assert.Equal("Librarian", Room("PlayerOneRole"));
        Assert.Equal(3, Model<GameOverModel>(GameOverModel.ID).GetLastReachedCheckpoint());
        PhotonHost.JoinRoom();
        EngineHost.Step(3);
        Assert.True(Received("SwitchRole", 1));
        Assert.True(Received("SetCheckPoint", 2));

        Click(flow.roomPanel, "Leave");
        // As joiner with progress only 2, the master's role 1 leaves it Explorer (0) even after
        // clicking SwitchRole. The master's index 2 still shows "Resume at Spike" and stores 3,
        // and both controls stay non-interactable.
        Model<ProgressionModel>(ProgressionModel.ID).SetCheckpoint(2);
        ClickRow("Alpha");
        PhotonHost.SendRpc(1, "SwitchRole", 1);
        PhotonHost.SendRpc(1, "SetCheckPoint", 2);
        EngineHost.Step(3);
        Click(flow.roomPanel, "SwitchRole");
        Assert.Equal(0, Model<PlayerInfoModel>(PlayerInfoModel.ID).GetUserRole());
        Assert.Equal("Explorer", Room("PlayerOneRole"));
        Assert.Equal(3, Model<GameOverModel>(GameOverModel.ID).GetLastReachedCheckpoint());
        Dropdown checkpoints = Part<Dropdown>(flow.roomPanel, "Checkpoint");
        Assert.Equal("Resume at Spike", checkpoints.options[checkpoints.value].text);
        Assert.False(checkpoints.interactable);
        Assert.False(Part<Button>(flow.roomPanel, "SwitchRole").interactable);

        Click(flow.roomPanel, "Leave");
        // Builds a separate GameSetup on view 2 with its own labels and controls. received is
        // cleared so only what the join triggers counts: SwitchRoles with 1 and SetCheckPoint with
        // 0. The partner's SwitchRoles 1 then sets the local role to 0.
        CreateRoom("Delta");
        GameSetup setup = null;
        EngineHost.Build(() =>
        {
            setup = new GameObject("GameSetup").AddComponent<GameSetup>();
            setup.gameObject.AddComponent<PhotonView>().viewID = 2;
            setup.playerOneRole = setup.gameObject.AddComponent<Text>();
            setup.playerTwoRole = new GameObject().AddComponent<Text>();
            setup.roleSelectButton = setup.gameObject.AddComponent<Button>();
            setup.checkPointSelectButton = setup.gameObject.AddComponent<Dropdown>();
        });
        setup.OnRoleChanged();
        PhotonHost.received.Clear();
        PhotonHost.JoinRoom();
        EngineHost.Step(3);
        Assert.True(Received("SwitchRoles", 1));
        Assert.True(Received("SetCheckPoint", 0));
        PhotonHost.SendRpc(2, "SwitchRoles", 1);
        EngineHost.Step(3);
        Assert.Equal(0, Model<PlayerInfoModel>(PlayerInfoModel.ID).GetUserRole());
    }

    [Fact]
    public void ThePlayerHasARandomNameShownInTheRoom()
    {
        // After SteamHost.StartOff the player's name comes from RandomNamesList and shows as "You:
        // " plus the name. The Steamworks-not-initialized errors this logs are removed so the
        // error check in Dispose passes.
        Steamworks.SteamHost.StartOff();
        OpenLobby();
        ClickRow("Alpha");

        Assert.Contains(PhotonNetwork.playerName, RandomNamesList.names);
        Assert.Equal("You: " + PhotonNetwork.playerName, Room("PlayerOne"));
        EngineHost.log.RemoveAll(line => line.StartsWith("Error: InvalidOperationException: Steamworks is not initialized."));
    }

    [Fact]
    public void CheckpointOptionsFollowSavedProgressAndAJoinerGetsThemAll()
    {
        OpenLobby();
        // Saved progress n gives n options: 1 is Play From Start, 2 adds Chess, 3 adds Spike. Each
        // room is left before the next one is made.
        string[][] expected =
        {
            new[] { "Play From Start" },
            new[] { "Play From Start", "Resume at Chess" },
            new[] { "Play From Start", "Resume at Chess", "Resume at Spike" }
        };
        for (int progress = 1; progress <= 3; progress++)
        {
            Model<ProgressionModel>(ProgressionModel.ID).SetCheckpoint(progress);
            CreateRoom("Gamma" + progress);
            Assert.Equal(expected[progress - 1], Part<Dropdown>(flow.roomPanel, "Checkpoint").options.Select(o => o.text));
            Click(flow.roomPanel, "Leave");
        }

        // A joiner whose own progress is 1 is still offered all three options in Alpha.
        Model<ProgressionModel>(ProgressionModel.ID).SetCheckpoint(1);
        ClickRow("Alpha");
        Assert.Equal(expected[2], Part<Dropdown>(flow.roomPanel, "Checkpoint").options.Select(o => o.text));
    }

    [Fact]
    public void RefusedAndUnansweredRequestsSaySo()
    {
        OpenLobby();
        // A name made only of a space is refused before any request is sent.
        CreateRoom(" ");
        Assert.Equal("Please enter a valid name", Message());
        Click(flow.messagePanel, "Close");

        // Once hidden, Alpha no longer matches a listed name, so the server's refusal shows
        // instead: "Failed to create room".
        PhotonHost.FindRoom("Alpha").visible = false;
        CreateRoom("Alpha");
        Assert.Equal("Failed to create room", Message());
        Assert.False(PhotonNetwork.inRoom);
        Click(flow.messagePanel, "Close");

        // With answers held, there is no message at 9.8 s and a failure at 10.1 s, so the timeout
        // falls between them. Join and QuickMatch are checked the same way after 10.1 s.
        PhotonHost.holdAnswers = true;
        CreateRoom("Gamma");
        EngineHost.Run(9.8f);
        Assert.Null(Message());
        EngineHost.Run(0.3f);
        Assert.Equal("Failed to create room", Message());
        Click(flow.messagePanel, "Close");
        // The held create answer still arrives once released, so the room it opens has to be left.
        ReleaseAndLeave();

        ClickRow("Beta");
        Password("pw");
        EngineHost.Run(10.1f);
        Assert.Equal("Failed to join room", Message());
        Click(flow.messagePanel, "Close");
        ReleaseAndLeave();

        Click(flow.lobbyPanel, "QuickMatch");
        EngineHost.Run(10.1f);
        Assert.Equal("No games are found", Part<Text>(flow.joinRandomPanel, "Status").text);
        Click(flow.joinRandomPanel, "Cancel");
        PhotonHost.holdAnswers = false;
        EngineHost.Step(3);

        // After 500 more rooms are hosted on the server, creating Delta is refused as too many
        // rooms.
        for (int i = 0; i < 500; i++)
        {
            HostRoom("Room" + i, string.Empty);
        }
        CreateRoom("Delta");
        Assert.Equal("There are too many rooms active", Message());
    }

    /// <summary>The held answer comes late and enters the room: leave it, and hold the next.</summary>
    void ReleaseAndLeave()
    {
        PhotonHost.holdAnswers = false;
        EngineHost.Step(3);
        Assert.True(PhotonNetwork.inRoom);
        Click(flow.roomPanel, "Leave");
        // Holds answers again because the next request in the test is meant to time out.
        PhotonHost.holdAnswers = true;
    }

    [Fact]
    public void ReadyCountResetsWhenAPlayerJoinsOrLeaves()
    {
        // The partner readies, leaves and rejoins. The local Ready then still reads "Waiting for
        // all players to be ready", so the earlier ready state did not survive.
        OpenLobby();
        CreateRoom("Gamma");
        PhotonHost.JoinRoom();
        EngineHost.Step(3);
        PhotonHost.SendRpc(1, "SyncReadyStateClient");
        PhotonHost.LeaveRoom("Gamma");
        PhotonHost.JoinRoom();
        EngineHost.Step(3);
        Click(flow.roomPanel, "Ready");
        Assert.Equal("Waiting for all players to be ready", Room("RoomStatus"));

        // With both sides ready, the countdown shows within 5 s. The partner leaving stops it: 6 s
        // later the status waits for a player and the lobby scene is still active.
        PhotonHost.SendRpc(1, "SyncReadyStateClient");
        EngineHost.Run(5f);
        Assert.StartsWith("Game starting in: ", Room("RoomStatus"));
        PhotonHost.LeaveRoom("Gamma");
        EngineHost.Run(6f);
        Assert.Equal("Waiting for other player", Room("RoomStatus"));
        Assert.Equal((int)LoadingController.Scenes.LOBBY_SCENE, SceneManager.GetActiveScene().buildIndex);
    }
}
