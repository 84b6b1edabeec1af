/*
 * Switches a directional light on while the local player's collider is inside this trigger and off
 * when it leaves; players whose PhotonView is not owned locally are ignored.
 */
using UnityEngine;

public class DirectionalLightController : MonoBehaviour
{
    public GameObject dirLight;
    bool isOn = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && isOn == false && other.gameObject.GetComponent<PhotonView>().isMine)
        {
            isOn = true;
            dirLight.SetActive(isOn);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player" && isOn == true && other.gameObject.GetComponent<PhotonView>().isMine)
        {
            isOn = false;
            dirLight.SetActive(isOn);
        }
    }

    /// <summary>
    /// The stay check repeats the enter check each physics step, so the light comes back on if the
    /// player is already inside while the flag is false.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player" && isOn == false && other.gameObject.GetComponent<PhotonView>().isMine)
        {
            isOn = true;
            dirLight.SetActive(isOn);
        }
    }
}
