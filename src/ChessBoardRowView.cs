/*
 * Holds one board row's tiles, indexed by column in ChessBoardController.
 */
using UnityEngine;

public class ChessBoardRowView : MonoBehaviour
{
    public ChessBoardTileView[] tiles;
}
