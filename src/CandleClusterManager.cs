/*
 * Runs the timed darkening of the candle clusters through EventManager round trips. A start-timer
 * event counts all candles and broadcasts the total, which this component receives back as
 * amountOfCandles. After timeToWaitAfterTrigger seconds, Update starts a repeating invoke that
 * spreads timeBeforeDarkness evenly over those candles. Each tick becomes a BLOW_OUT_CANDLE event
 * carrying currentCluster, and each CLUSTER_OFF reply moves currentCluster to the next index, so
 * clusters go dark one after another.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manager for candle cluster puzzle
/// </summary>
public class CandleClusterManager : MonoBehaviour
{
	public GameObject[] clusters;

	public float timeToWaitAfterTrigger;
	public float timeBeforeDarkness;

	/// <summary>
	/// IDs reported by CLUSTER_OFF, in the order the clusters went out.
	/// </summary>
	List<int> disabledClusters = new List<int>();

	bool startTimer;
	/// <summary>
	/// Cluster ID that the next blow-out targets; it starts at 0 and only rises.
	/// </summary>
	int currentCluster;
	int candleCount;
	int amountOfCandles;
	float timeStep;
	float waitTimeLeft;

	void Start()
	{
		EventManager.StartListening("HIEROGLYPH_PUZZLE_START_TIMER_FOR_CLUSTER", StartTimer);
		EventManager.StartListening("HIEROGLYPH_PUZZLE_STOP_CLUSTER_LIGHT_OUT", StopDarkness);
		
		EventManager.StartListening(CandleClusterEventTypes.TIME_TRIGGER_BLOW_OUT_CANDLE, BlowOutCandle);
		EventManager.StartListening(CandleClusterEventTypes.CLUSTER_OFF, UpdateDisabledClusters);

		EventManager.StartListening(CandleClusterEventTypes.SET_AMOUNT_OF_CANDLES, SetAmountOfCandles);

		currentCluster = 0;
	}

	void OnDestroy()
	{
		EventManager.StopListening("HIEROGLYPH_PUZZLE_START_TIMER_FOR_CLUSTER", StartTimer);
		EventManager.StopListening("HIEROGLYPH_PUZZLE_STOP_CLUSTER_LIGHT_OUT", StopDarkness);

		EventManager.StopListening(CandleClusterEventTypes.TIME_TRIGGER_BLOW_OUT_CANDLE, BlowOutCandle);
		EventManager.StopListening(CandleClusterEventTypes.CLUSTER_OFF, UpdateDisabledClusters);
		EventManager.StopListening(CandleClusterEventTypes.SET_AMOUNT_OF_CANDLES, SetAmountOfCandles);

		CancelInvoke("BlowOutCandleInvoke");
	}

	void Update()
	{
		if (startTimer)
		{
			waitTimeLeft -= Time.deltaTime;
			if (waitTimeLeft <= 0)
			{
				startTimer = false;

				StartDarkness();
			}
		}
	}

	void StartTimer(object[] arg0)
	{
		startTimer = true;
		// A repeated start waits the full time again and drops the darkness steps already running.
		waitTimeLeft = timeToWaitAfterTrigger;
		CancelInvoke("BlowOutCandleInvoke");
		SetCandleAmount();
	}

	void StartDarkness()
	{
		// Example: timeBeforeDarkness 30 and 12 candles give a 2.5 second step, so the twelfth
		// tick lands at 30 seconds.
		timeStep = timeBeforeDarkness / amountOfCandles;
		InvokeRepeating("BlowOutCandleInvoke", timeStep, timeStep);
	}

	void StopDarkness(object[] arg0)
	{
		CancelInvoke("BlowOutCandleInvoke");
		startTimer = false;
	}

	void BlowOutCandleInvoke()
	{
		EventManager.TriggerEvent(CandleClusterEventTypes.TIME_TRIGGER_BLOW_OUT_CANDLE);
	}

	void SetAmountOfCandles(object[] candles)
	{
		amountOfCandles = (int)candles[0];
	}

	void SetCandleAmount()
	{
		candleCount = 0;
		for (int i = 0; i < clusters.Length; i++)
		{
			// Every entry of clusters must carry a ClusterModel; candles from all clusters are
			// summed.
			candleCount += clusters[i].GetComponent<ClusterModel>().candles.Length;
		}

		EventManager.TriggerEvent(CandleClusterEventTypes.SET_AMOUNT_OF_CANDLES, candleCount);
	}

	void UpdateDisabledClusters(object[] clusterID)
	{
		disabledClusters.Add((int)clusterID[0]);
		currentCluster++;
	}

	void BlowOutCandle(object[] arg0)
	{
		EventManager.TriggerEvent(CandleClusterEventTypes.BLOW_OUT_CANDLE, currentCluster);
	}
}
