/*
 * Editor gizmo that draws the map grid of a MapDataManager on the same object. It outlines the
 * manager's bounds with a wire box, draws one line per cell boundary along each axis, and lays a
 * thin tile over every cell that is not blocked. Nothing is drawn when the manager is absent or
 * disabled, has a zero size on either axis, or has a cell size that is not positive.
 */
using UnityEngine;
using MapData.WorldGeometry;

namespace MapData.Debugging
{
    [ExecuteInEditMode]    
    public class GridVisualizer : Visualizer
    {
        public Color gridLinesColor = new Color(135f / 255, 135f / 255, 135f / 255);
        public Color movableColor = new Color(40f / 255, 355f / 255, 40f / 255, 150f / 255);
        protected override void DrawVisualization()
        {
            DrawGrid();
        }

        private void DrawGrid()
        {
            MapDataManager world = GetComponent<MapDataManager>();
            if (world == null || !world.enabled)
                return;

            if ((world.sizeX == 0 || world.sizeZ == 0) || world.cellSize <= 0)
                return;

            // Lines are lifted 0.05 above the origin height so they show above the ground plane.
            float y = world.origin.y + 0.05f;
            float halfCell = world.cellSize * 0.5f;

            // Cell positions are centres, so half a cell is added on each side to reach the outer
            // edges; with a cell size of 2 and centres from 1 to 9, lines run from 0 to 10.
            float startX = world.cellMatrix.FirstCell.position.x - halfCell;
            float endX = world.cellMatrix.LastCell.position.x + halfCell;
            float startZ = world.cellMatrix.FirstCell.position.z - halfCell;
            float endZ = world.cellMatrix.LastCell.position.z + halfCell;
            Gizmos.color = gridLinesColor;
            Gizmos.DrawWireCube(world.bounds.center, world.bounds.size);
            
            // Steps one cell at a time and includes the end edge, giving one line more than the
            // number of cells in that direction.
            for (float gridX = startX; gridX <= endX; gridX += world.cellSize)
            {
                Gizmos.DrawLine(new Vector3(gridX, y, startZ), new Vector3(gridX, y, endZ));
            }

            for (float gridZ = startZ; gridZ <= endZ; gridZ += world.cellSize)
            {
                Gizmos.DrawLine(new Vector3(startX, y, gridZ), new Vector3(endX, y, gridZ));
            }
            

            Gizmos.color = movableColor;
            // Each unblocked cell gets a tile one cell wide and 0.05 thick, centred on the cell's
            // position.
            for (int i = 0; i < world.cellMatrix.columns; ++i)
            {
                for (int j = 0; j < world.cellMatrix.rows; ++j)
                {
                    Cell cell = world.cellMatrix[i, j];
                    if (cell.isBlocked == false)
                    {
                        Gizmos.DrawCube(cell.position, new Vector3(world.cellSize, 0.05f, world.cellSize));
                    }
                }
            }
        }
    }
}
