/*
 * Drives the create-room panel: it picks a random default name, fills the language list, validates
 * a request against the current room list and asks Photon to create a two-player room. The
 * language and password value are stored as custom room properties that are also exposed to the
 * lobby. On a valid request the form is swapped for a waiting message, and the outcome arrives
 * through Photon's room-creation callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomCreationSystem : MonoBehaviour
{
    [Header("Elements on the Panel")]
    public InputField roomNameInputField;
    public InputField passwordInputField;
    public Toggle passwordToggle;
    public Dropdown languageDropdown;

    [Header("Panels inside the larger panel")]
    public GameObject createRoomInteractables;
    public GameObject creatingRoomMessage;

    /// <summary>
    /// Passed as RoomOptions.MaxPlayers for every room created here.
    /// </summary>
    private byte maxPlayersPerRoom = 2;
    /// <summary>
    /// Upper bound checked against the lobby's room list before creating.
    /// </summary>
    private int maxAmountOfRooms = 500;

    private const string languageCustomProperty = "language";
    private const string passwordCustomProperty = "password";

    private void OnEnable()
    {
        createRoomInteractables.SetActive(true);
        creatingRoomMessage.SetActive(false);
        passwordInputField.interactable = false;
        // Random.Range with ints excludes the upper bound, so names run from Room0 to Room9999,
        // and the locked field keeps the user from editing it.
        roomNameInputField.text = "Room" + UnityEngine.Random.Range(0, 10000);
        roomNameInputField.interactable = false;
        PopulateLanguageDropdown();
    }

    private void PopulateLanguageDropdown()
    {
        languageDropdown.options.Clear();
        Languages languages = new Languages();
        // Option order follows Languages.Values, and index 0 is selected by default.
        foreach (string language in languages.Values)
        {
            languageDropdown.options.Add(new Dropdown.OptionData() { text = language });
        }

        languageDropdown.value = 0;
        languageDropdown.RefreshShownValue();

    }

    public void CreateRoom()
    {
        // The room list as last received from the lobby, used both for the count limit and for the
        // duplicate check.
        RoomInfo[] hostData = PhotonNetwork.GetRoomList();

        //If there not enough space on the server to create a new room then return
        if (hostData.Length > maxAmountOfRooms)
        {
            MessageModel.instance.SetButtonState(true);
            MessageModel.instance.SetCurrentMessage("There are too many rooms active");
            EventManager.TriggerEvent("matchmakingMessageStatus", true);
            return;
        }

        //If there are no characters in the input field return
        if (roomNameInputField.text.Trim() == string.Empty)
        {
            MessageModel.instance.SetButtonState(true);
            MessageModel.instance.SetCurrentMessage("Please enter a valid name");
            EventManager.TriggerEvent("matchmakingMessageStatus", true);
            return;
        }

        //If the entered room name exists return
        if (DoesNameExist(hostData))
        {
            MessageModel.instance.SetButtonState(true);
            MessageModel.instance.SetCurrentMessage("Name is already used");
            EventManager.TriggerEvent("matchmakingMessageStatus", true);
            return;
        }

        // Stores the label text at the selected index, not the index.
        string selectedLanguage = languageDropdown.options[languageDropdown.value].text;
        // An empty password is stored as the empty string; otherwise LobbySystem.HashPassword is
        // given both the room name and the password.
        string password = passwordInputField.text == string.Empty ? string.Empty : LobbySystem.HashPassword(roomNameInputField.text, passwordInputField.text);
        string roomName = roomNameInputField.text;

        // Both keys are listed in CustomRoomPropertiesForLobby, so they appear on RoomInfo entries
        // in the lobby list.
        RoomOptions roomOption = new RoomOptions()
        {
            MaxPlayers = maxPlayersPerRoom,
            CustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { languageCustomProperty, selectedLanguage }, { passwordCustomProperty, password } },
            CustomRoomPropertiesForLobby = new[] { languageCustomProperty, passwordCustomProperty }
        };

        //Create Room
        PhotonNetwork.CreateRoom(roomName, roomOption, null);

        // Creation is asynchronous; the form stays hidden until another component reacts to the
        // result.
        createRoomInteractables.SetActive(false);
        creatingRoomMessage.SetActive(true);
    }

    private bool DoesNameExist(RoomInfo[] hostData)
    {
        bool result = false;

        if (hostData.Length != 0)
        {
            for (int i = 0; i < hostData.Length; i++)
            {
                // Exact, case-sensitive match on the full name; there is no early exit, so every
                // room is checked.
                if (hostData[i].name == roomNameInputField.text)
                {
                    result = true;
                }
            }
        }
        return result;
    }

    public void UsePasswordToggle()
    {
        // Either state clears the text, so a password typed before turning the toggle off is
        // discarded and CreateRoom stores none.
        if (passwordToggle.isOn)
        {
            passwordInputField.interactable = true;
            passwordInputField.text = string.Empty;
        }
        else
        {
            passwordInputField.interactable = false;
            passwordInputField.text = string.Empty;
        }
    }
}
