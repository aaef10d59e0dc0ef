using UnityEngine;

/// <summary>
/// A rectangle of board cells, min inclusive and max exclusive.
/// </summary>
public class Partition {
    public Vector2 min;
    public Vector2 max;
    public Partition(Vector2 min, Vector2 max) {
        this.min = min;
        this.max = max;
    }
}
