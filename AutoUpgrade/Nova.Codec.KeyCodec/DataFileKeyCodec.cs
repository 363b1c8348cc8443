// Stand-in for the maker's codec of a package's file list, whose cipher is not available: Base64.
using System;
using System.Text;

namespace Nova.Codec.KeyCodec
{
    /// <summary>
    /// The codec of a package's file list: the list's XML is stored as Base64 text.
    /// </summary>
    public static class DataFileKeyCodec
    {
        /// <summary>
        /// Decodes the Base64 text into plain; false when it is not Base64.
        /// </summary>
        public static bool DecryptData(byte[] cipher, ref byte[] plain)
        {
            if (cipher == null)
            {
                return false;
            }
            try
            {
                plain = Convert.FromBase64String(Encoding.ASCII.GetString(cipher));
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
