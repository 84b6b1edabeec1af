/*
 * Serializable inspector data for spawning: each group pairs role-specific spawn points, and each
 * checkpoint lists doors to unlock and puzzle types needing a solution when resumed.
 */
using UnityEngine;

[System.Serializable]
public class SpawnPointModel {

    [Header("Length must always be 2")]
    public SpawnPointView[] spawnPoints;

    public string name = "What checkpoint is this (change the name!)";
}

[System.Serializable]
public class CheckpointModel
{
    public SpawnPointView.CHECKPOINTS checkpoint;
    public DoorView[] doorsToOpen;
    public PuzzleTypes[] puzzlesThatNeedSolution;

    public string name = "What checkpoint does this belong to?";
}
