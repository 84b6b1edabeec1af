/// <summary>
/// Something the player can point at and use.
/// </summary>
public interface IInteractable
{
    float GetInteractDistance();
    string GetUseIndicator();
    bool IsInteractable();
    void OnInteraction(int playerPhotonId);
    void OnPointedAt();
    void OnPointedAtLeave();
}
