/*
 * Gives the local Photon player a random name from RandomNamesList.names on Start.
 */
using UnityEngine;

public class PhotonUserName : MonoBehaviour
{

	void Start ()
    {
        PhotonNetwork.playerName = RandomNamesList.names[Random.Range(0,RandomNamesList.names.Length)];
	}

}
