using System;

namespace MatrixEx
{
    /// <summary>
    /// A matrix of doubles with a fixed number of rows and columns.
    /// </summary>
    public class Matrix : IDisposable
    {
        private double[,] _data;

        public Matrix(int rows, int cols)
        {
            _data = new double[rows, cols];
        }

        internal int Rows
        {
            get { return _data.GetLength(0); }
        }

        internal int Cols
        {
            get { return _data.GetLength(1); }
        }

        public double this[int row, int col]
        {
            get { return _data[row, col]; }
            set { _data[row, col] = value; }
        }

        /// <summary>
        /// Releases the values; the matrix is not used afterwards.
        /// </summary>
        public void Dispose()
        {
            _data = null;
        }
    }
}
