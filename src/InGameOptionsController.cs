/*
 * Shows optionsMenuSelector while this object is active and hides it when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameOptionsController : MonoBehaviour {

    public GameObject optionsMenuSelector;

    private void OnEnable() {

        optionsMenuSelector.SetActive(true);
    }

    private void OnDisable() {
	
        optionsMenuSelector.SetActive(false);		
    }
	
}
