using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ArrangeNumbersGameController {

    /// <summary>
    /// The tile under the pointer and those between it and the gap, from the one next to the gap,
    /// when it shares a row or column with the gap; range is how far they may slide toward the
    /// gap. Empty when the press is on no such tile.
    /// </summary>
    List<ArrangeNumber> FindSelectedTiles(Vector3 pointer, out Vector3 range) {
        List<ArrangeNumber> tiles = new List<ArrangeNumber>();
        range = Vector3.zero;

        foreach (ArrangeNumber tile in mBoards) {
            if (tile == mEmptyTile || !RectTransformUtility.RectangleContainsScreenPoint(tile.transform as RectTransform, pointer)) {
                continue;
            }
            int x = (int)tile.index.x, y = (int)tile.index.y;
            int ex = (int)mEmptyTile.index.x, ey = (int)mEmptyTile.index.y;
            if (x == ex || y == ey) {
                int dx = Math.Sign(x - ex), dy = Math.Sign(y - ey);
                for (int i = ex + dx, j = ey + dy; ; i += dx, j += dy) {
                    tiles.Add(mBoards[i, j]);
                    if (i == x && j == y) break;
                }
                range = mEmptyTile.originalPosition - tiles[0].originalPosition;
            }
            break;
        }
        return tiles;
    }
}
