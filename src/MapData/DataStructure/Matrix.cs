/*
 * Fixed-size two-dimensional grid addressed by column x and row z. Its read-only indexer returns
 * the element type's default instead of throwing when a coordinate falls outside the grid. Storage
 * is protected, so derived types fill it.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace MapData.DataStructure
{
    public class Matrix<T>
    {
        protected T[,] matrix;

        public Matrix(int col, int row)
        {
            columns = col;
            rows = row;
            matrix = new T[columns, rows];
        }

        public int columns { get; private set; }
        public int rows { get; private set; }

        public T this[int x, int z]
        {
            get
            {
                // For example, in a 3 by 2 matrix, [3, 0] or [0, -1] yields default(T), which is
                // null for reference types.
                return IsBounds(x, z) ? matrix[x, z] : default(T);

            }
        }
        private bool IsBounds(int x, int z)
        {
            if (x < 0 || x > columns - 1)
                return false;
            if (z < 0 || z > rows - 1)
                return false;

            return true;
        }
    }
}
