using MapData.DataStructure;
using UnityEngine;

namespace MapData.WorldGeometry
{
    // The map's cells laid out on the x/z grid; cell (0,0) is the one nearest the origin.
    public class CellMatrix : Matrix<Cell>
    {
        public CellMatrix(int col, int row) : base(col, row)
        {
        }

        public Cell FirstCell { get { return matrix[0, 0]; } }
        public Cell LastCell { get { return matrix[columns - 1, rows - 1]; } }

        public void SetCell(Cell cell)
        {
            matrix[cell.matrixPosX, cell.matrixPosZ] = cell;
        }
    }
}
