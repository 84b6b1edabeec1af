// Stand-in for PUN 1.x's Photon.MonoBehaviour and Photon.PunBehaviour: the callbacks a script may
// override; PhotonNetwork sends them by name.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }

    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToPhoton()
        {
        }

        public virtual void OnJoinedLobby()
        {
        }

        public virtual void OnJoinedRoom()
        {
        }

        public virtual void OnLeftRoom()
        {
        }

        public virtual void OnConnectionFail(DisconnectCause cause)
        {
        }

        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
        {
        }

        public virtual void OnDisconnectedFromPhoton()
        {
        }
    }
}
