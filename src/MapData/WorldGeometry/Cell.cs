/*
 * Immutable record of one map grid cell: its world position, its column and row in the cell
 * matrix, and whether it is blocked, all fixed at construction.
 */
using UnityEngine;

namespace MapData.WorldGeometry
{
    public class Cell
    {
        public Vector3 position { get; private set; }
        public bool isBlocked { get; private set; }

        public int matrixPosX { get; private set; }
        public int matrixPosZ { get; private set; }

        public Cell(Vector3 position, int matrixX, int matrixZ, bool blocked)
        {
            this.position = position;
            this.matrixPosX = matrixX;
            this.matrixPosZ = matrixZ;
            this.isBlocked = blocked;
        }

    }
}
