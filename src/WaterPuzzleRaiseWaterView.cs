/*
 * Moves the water between a start point and an end point during the water puzzle. Nothing moves
 * until the puzzle-started event. After that, each frame moves the water toward the end point at
 * moveSpeed while raising is requested, and otherwise back toward the start at a fixed 0.75 units
 * per second. Once the completed event has arrived and the water is back at the start point, it
 * opens the doors, lets role one toggle the dynamic mesh areas, reports the local head as out of
 * the water and deactivates itself. The water plane is turned upside down while a head is under
 * water.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaterPuzzleRaiseWaterView : MonoBehaviour
{
	public Transform waterPlane;
	public Transform waterComponents;
	public Transform StartPosition;
	public Transform EndPosition;

	public float moveSpeed;

	public DynamicMeshArea[] areasEnabledOnComplete;

	bool puzzleStarted;
	bool moveUp;
	bool disableWaterOnStartPoint;

    PlayerInfoModel playerInfoModel;

	void Start()
	{
		EventManager.StartListening( WaterEventTypes.WATER_PUZZLE_STARTED, StartMovingWater );
		EventManager.StartListening( WaterEventTypes.WATER_PUZZLE_COMPLETED, DisableWaterOnStartPoint);
		EventManager.StartListening( WaterEventTypes.RAISE_WATER_LEVEL, MoveWaterInAppropriateDirection );
        EventManager.StartListening(WaterEventTypes.PLAYER_HEAD_IN_WATER, FlipWaterPlane);

        playerInfoModel = ModelManager.instance.GetModel("PlayerInfoModel") as PlayerInfoModel;
    }

	void OnDestroy()
	{
		EventManager.StopListening( WaterEventTypes.WATER_PUZZLE_STARTED, StartMovingWater );
		EventManager.StopListening( WaterEventTypes.WATER_PUZZLE_COMPLETED, DisableWaterOnStartPoint);
		EventManager.StopListening( WaterEventTypes.RAISE_WATER_LEVEL, MoveWaterInAppropriateDirection );
        EventManager.StopListening(WaterEventTypes.PLAYER_HEAD_IN_WATER, FlipWaterPlane);
	}

	void Update()
	{
		if ( !puzzleStarted )
		{
			return;
		}

		if ( moveUp )
		{
			waterComponents.position = Vector3.MoveTowards(waterComponents.position, EndPosition.position, moveSpeed * Time.deltaTime);
		}
		else
		{
			// MoveTowards never overshoots, so the water lands exactly on the start point, which
			// the equality test below needs.
			waterComponents.position = Vector3.MoveTowards(waterComponents.position, StartPosition.position, 0.75f * Time.deltaTime);
		}

		// Unity's Vector3 equality allows a tiny tolerance, so this fires once the water has
		// arrived.
		if ( disableWaterOnStartPoint && waterComponents.position == StartPosition.position )
		{
			EventManager.TriggerEvent( WaterEventTypes.OPEN_DOORS );

            if (playerInfoModel.GetUserRole() == (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE)
            {
                EventManager.TriggerEvent("DYNAMIC_MESH_FILTER_TOGGLE_MESH_AREAS", new object [] { areasEnabledOnComplete, 0.05f } );
            }

            // Reporting the head as out of the water makes the controller remove the camera water
            // effect and makes FlipWaterPlane reset the plane before this object is switched off.
            EventManager.TriggerEvent(WaterEventTypes.PLAYER_HEAD_IN_WATER, new object [] {false, PhotonNetwork.player.ID } );

            // Deactivating stops Update, so this block runs only once.
            gameObject.SetActive(false );
		}
	}

	private void StartMovingWater(object[] arg0)
	{
		puzzleStarted = true;
	}

	void DisableWaterOnStartPoint(object [] arg0)
	{
		disableWaterOnStartPoint = true;
	}

	void MoveWaterInAppropriateDirection(object[] state)
	{
		moveUp = (bool)state[0];
	}

    void FlipWaterPlane(object [] state)
    {
        bool headIn = (bool)state[0];

        if (headIn)
        {
            // A -180 degree turn about X flips the plane so its surface faces down, toward a
            // viewer below it.
            waterPlane.rotation = Quaternion.Euler(new Vector3(-180.0f, 0.0f, 0.0f));
        }
        else
        {
            waterPlane.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
        }
    }
}
