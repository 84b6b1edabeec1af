/*
 * Holds end-of-game state saved through SaveModel: whether the players won, the cause of death,
 * how many escaped and the checkpoint to start from. Reset clears the outcome of a run but leaves
 * lastReachedCheckpoint alone, so the chosen checkpoint survives between runs. UpgradeModel
 * likewise carries over only the checkpoint from an older saved model.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameOverModel : SaveModel
{
    public const string ID = "GameOverState";

    private bool winState;
    private string causeOfDeath;
    private int lastReachedCheckpoint;
    private int amountOfPlayersEscaped;

    public GameOverModel()
    {
        // The version number is what lets UpgradeModel be called with an older saved model.
        version = 1;
		lastReachedCheckpoint = 1;
		amountOfPlayersEscaped = 0;
        Reset();
    }

	public void Reset() {
		winState = false;
		causeOfDeath = string.Empty;
		amountOfPlayersEscaped = 0;
	}

    public bool PlayerWonGame() {
        return winState;
    }

    public void SetWinState(bool state) {
        winState = state;
    }

    public void SetCauseOfDeath(string cause) {
        causeOfDeath = cause;
    }

	public void SetAmountOfPlayersEscaped(int value) {
		amountOfPlayersEscaped = value;
	}

    public string GetCauseOfDeath() {
        return causeOfDeath;
    }

	public int GetLastReachedCheckpoint() {
		return lastReachedCheckpoint;
	}

	public void SetlastReachedCheckpoint(int checkpoint) {
		lastReachedCheckpoint = checkpoint;
	}

	public int GetAmountOfPlayersEscaped() {
		return amountOfPlayersEscaped;
	}

    public override void UpgradeModel(SaveModel oldVersion)
    {
        // The cast assumes the old model is a GameOverModel; any other SaveModel type throws
        // InvalidCastException.
        lastReachedCheckpoint = ((GameOverModel)oldVersion).GetLastReachedCheckpoint();
    }
}
