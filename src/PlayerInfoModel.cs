/*
 * Saves the player's name and an integer role as a version 1 record fetched by ID, and
 * UpgradeModel copies both values from an older saved copy.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInfoModel : SaveModel
{
    public const string ID = "PlayerInfoModel";

    string userName;
    int userRole;

    public PlayerInfoModel() : base()
    {
        version = 1;
        userName = string.Empty;
        userRole = 0;
    }

    public int GetUserRole()
    {
        return userRole;
    }

    public string GetUserName()
    {
        return userName;
    }

    public void SetUserName(string value)
    {
        userName = value;
    }

    public void SetUserRole(int value)
    {
        userRole = value;
    }

    public bool HasUsername()
    {
        // Only the exact empty string counts as having no name; a null set through
        // SetUserName(null) is not equal to string.Empty, so it returns true.
        if (userName != string.Empty)
            return true;
        else
            return false;
    }

    public override void UpgradeModel(SaveModel oldVersion)
    {
        userName = ((PlayerInfoModel)oldVersion).GetUserName();
        userRole = ((PlayerInfoModel)oldVersion).GetUserRole();
    }
}
