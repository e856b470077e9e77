using MapData.WorldGeometry;
using UnityEngine;

namespace MapData
{
    // Splits the map area into sizeX by sizeZ square cells from origin; a cell is blocked when a
    // ray cast down onto its centre hits the blocking layers.
    public class MapDataManager : MonoBehaviour
    {
        public Vector3 origin;
        public int sizeX;
        public int sizeZ;
        public float cellSize = 1f;
        public LayerMask blockMask;
        public float rayHeight = 50f;

        public CellMatrix cellMatrix { get; private set; }
        public Bounds bounds { get; private set; }

        private void Awake()
        {
            Build();
        }

        public void Build()
        {
            cellMatrix = new CellMatrix(sizeX, sizeZ);
            float half = cellSize * 0.5f;

            for (int x = 0; x < sizeX; ++x)
            {
                for (int z = 0; z < sizeZ; ++z)
                {
                    Vector3 position = new Vector3(origin.x + x * cellSize + half, origin.y, origin.z + z * cellSize + half);
                    RaycastHit hit;
                    bool blocked = Physics.Raycast(new Ray(position + Vector3.up * rayHeight, Vector3.down), out hit, rayHeight, blockMask);
                    cellMatrix.SetCell(new Cell(position, x, z, blocked));
                }
            }

            Vector3 size = new Vector3(sizeX * cellSize, 0f, sizeZ * cellSize);
            bounds = new Bounds(origin + size * 0.5f, size);
        }
    }
}
