namespace MatrixEx
{
    /// <summary>
    /// Operations on matrices.
    /// </summary>
    public class MatrixOperation
    {
        /// <summary>
        /// Returns a new matrix that is the transpose of the given one.
        /// </summary>
        public Matrix GetTransportMartrix(Matrix matrix)
        {
            Matrix result = new Matrix(matrix.Cols, matrix.Rows);
            for (int i = 0; i < matrix.Rows; i++)
            {
                for (int j = 0; j < matrix.Cols; j++)
                {
                    result[j, i] = matrix[i, j];
                }
            }
            return result;
        }
    }
}
