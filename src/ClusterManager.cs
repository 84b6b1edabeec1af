using UnityEngine;

/// <summary>
/// Script to manage a single cluster in CandleCluster puzzle
/// </summary>
public class ClusterManager : MonoBehaviour
{
	public Light clusterLight;

	ClusterModel clusterModel;
	int candlesBlownOut;
	bool clusterActive;
	float intensityStep;

	void Start()
	{
		EventManager.StartListening(CandleClusterEventTypes.BLOW_OUT_CANDLE, UpdateCandlesAndLight);

		clusterModel = GetComponent<ClusterModel>();
		clusterActive = true;
		candlesBlownOut = 0;
		// The light drops in equal steps and reaches zero with the last candle: intensity 3 over 6
		// candles dims by 0.5 each.
		intensityStep = clusterLight.intensity / clusterModel.candles.Length;
	}

	void OnDestroy()
	{
		EventManager.StopListening(CandleClusterEventTypes.BLOW_OUT_CANDLE, UpdateCandlesAndLight);
	}

	void FixedUpdate()
	{
		// clusterActive makes CLUSTER_OFF fire only once, after the final candle.
		if (clusterActive == true && clusterModel.candles.Length == candlesBlownOut)
		{
			clusterActive = false;
			EventManager.TriggerEvent(CandleClusterEventTypes.CLUSTER_OFF, clusterModel.clusterID);
		}
	}

	/// <summary>
	/// Blow out the candles in the cluster at a given interval until all candles in the cluster are out.
	/// </summary>
	void BlowOutCandle()
	{
		// Candles go out in array order, and each needs a ParticleSystem among its children.
		clusterModel.candles[candlesBlownOut].GetComponentInChildren<ParticleSystem>().Stop();
		candlesBlownOut++;
	}

	/// <summary>
	/// Change the intensity of the cluster light at a given interval.
	/// </summary>
	void ChangeIntensity()
	{
		clusterLight.intensity -= intensityStep;
	}

	void UpdateCandlesAndLight(object[] clusterID)
	{
		if (clusterModel.clusterID == (int)clusterID[0])
		{
			BlowOutCandle();
			ChangeIntensity();
		}
	}
}
