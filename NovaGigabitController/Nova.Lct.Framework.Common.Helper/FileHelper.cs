using System;
using System.Collections.Generic;
using System.IO;

namespace Nova.Lct.Framework.Common.Helper
{
    /// <summary>
    /// File-system helpers.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// Adds the paths of the files in the folder and its subfolders to files, by name in each folder.
        /// </summary>
        public static void GetPathFiles(string folder, ref List<string> files)
        {
            string[] found = Directory.GetFiles(folder);
            Array.Sort(found, StringComparer.OrdinalIgnoreCase);
            files.AddRange(found);
            string[] subFolders = Directory.GetDirectories(folder);
            Array.Sort(subFolders, StringComparer.OrdinalIgnoreCase);
            foreach (string subFolder in subFolders)
            {
                GetPathFiles(subFolder, ref files);
            }
        }
    }
}
