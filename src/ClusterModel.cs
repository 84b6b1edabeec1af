/*
 * Holds a cluster's ID and candle objects, read by the cluster scripts.
 */
using UnityEngine;

public class ClusterModel : MonoBehaviour
{
	public int clusterID;
	public GameObject[] candles;
}
