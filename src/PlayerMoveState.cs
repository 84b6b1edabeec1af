/*
 * Shares one lazily created movement state (idle, walking, jumping or crouching) through the
 * static Instance property.
 */
using UnityEngine;

public class PlayerMoveState : MonoBehaviour
{
	public States state { get; set; }

	public enum States
	{
		Idle,
		Walking,
		Jumping,
		Crouching
	}

	private PlayerMoveState()
	{
	}

	private static PlayerMoveState instance = null;
	public static PlayerMoveState Instance
	{
		get
		{
			// Casting to object compares the raw reference, bypassing Unity's == override.
			if ((object)instance == null)
			{
				instance = new PlayerMoveState();
			}

			return instance;
		}
	}
}
