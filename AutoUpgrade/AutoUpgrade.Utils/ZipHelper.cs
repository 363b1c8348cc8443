/*
 * Reads a whole zip from a stream into memory and maps each file's path to its bytes. Callers look
 * files up by backslash paths, ignoring case. When the data is not a valid zip, they get null
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace AutoUpgrade.Utils
{
    /// <summary>
    /// Reads upgrade packages (zip).
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// The zip's files by path, keyed as \Bin\SoftFileList.xml (case ignored); null when the
        /// stream is not a zip.
        /// </summary>
        public static Dictionary<string, byte[]> UnZip(Stream zip)
        {
            try
            {
                Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
                // leaveOpen is true, so the caller's stream stays open and remains the caller's to
                // dispose.
                using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Read, true))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // An entry with an empty Name is a folder entry whose full name ends in a
                        // slash, and it has no content to read.
                        if (entry.Name.Length == 0)
                        {
                            continue;
                        }
                        using (Stream source = entry.Open())
                        using (MemoryStream content = new MemoryStream())
                        {
                            source.CopyTo(content);
                            // Example: the entry Bin/SoftFileList.xml becomes the key
                            // \Bin\SoftFileList.xml. Two entries that differ only in case map to
                            // one key, and the later one wins.
                            files["\\" + entry.FullName.Replace('/', '\\')] = content.ToArray();
                        }
                    }
                }
                return files;
            }
            catch (InvalidDataException ex)
            {
                SystemLogger.WriteLog(ex.Message);
                return null;
            }
        }
    }
}
