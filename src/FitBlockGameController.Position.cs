using UnityEngine;

public partial class FitBlockGameController {

    /// <summary>
    /// Finds where the piece snaps to the board: the shift that puts the piece cell nearest to a
    /// board cell onto that cell. Returns the free cells it would cover there, or 0 when the piece
    /// is off the board. Without highlight the count is made and the highlights are cleared.
    /// </summary>
    int CheckFitBlockPosition(FitBlockGroup group, bool highlight, out Vector3 targetPos) {
        targetPos = group.transform.position;

        if (!CheckGroupAndBoardIntersection(group)) {
            ResetIntersectionStatus();
            return 0;
        }

        Vector2 offset = Vector2.zero;
        float nearest = float.MaxValue;
        foreach (FitBlock block in group.GetComponentsInChildren<FitBlock>()) {
            foreach (EmptyBlock cell in mTileBoard) {
                Vector2 d = cell.transform.position - block.transform.position;
                if (d.magnitude < nearest) {
                    nearest = d.magnitude;
                    offset = d;
                }
            }
        }
        targetPos += (Vector3)offset;

        int fitblocks = CalFitBlocksOnBoard(group, targetPos);
        if (!highlight) ResetIntersectionStatus();
        return fitblocks;
    }
}
