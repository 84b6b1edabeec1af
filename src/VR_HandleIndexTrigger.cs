/*
 * A marker trigger that reports its value to the handle whenever an object tagged Handle enters
 * it.
 */
using UnityEngine;

public class VR_HandleIndexTrigger : MonoBehaviour 
{
    public float value;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Handle")
        {
            other.gameObject.GetComponent<VR_HandleBaseView>().OnValueTriggerEntered(value);
        }
    }
}
