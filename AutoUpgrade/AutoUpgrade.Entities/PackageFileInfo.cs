using System;

namespace AutoUpgrade.Entities
{
    /// <summary>
    /// One file of a package's file list, or of the installed program.
    /// </summary>
    public class PackageFileInfo
    {
        /// <summary>
        /// The file's name, the last segment of FilePath.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The path below the install root, as \Bin\x.dll.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// The length in bytes.
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// The MD5 of the content, as hex digits.
        /// </summary>
        public string FileMD5 { get; set; }

        /// <summary>
        /// Equal when path (ignoring case), size and content hash are the same.
        /// </summary>
        public override bool Equals(object obj)
        {
            PackageFileInfo other = obj as PackageFileInfo;
            return other != null
                && string.Equals(FilePath, other.FilePath, StringComparison.OrdinalIgnoreCase)
                && FileSize == other.FileSize
                && string.Equals(FileMD5, other.FileMD5, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return (FilePath ?? "").ToUpperInvariant().GetHashCode() ^ FileSize.GetHashCode();
        }
    }
}
