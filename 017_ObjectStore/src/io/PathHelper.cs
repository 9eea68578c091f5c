/*
 * Builds a relative path from a reference path to a target path by comparing their separator-split
 * segments, and checks paths against a fixed length limit.
 */
using System;
using System.Linq;
using System.IO;

namespace ObjectStore.io
{
    public class PathHelper
    {
        public static readonly int MAX_FS_OBJECT_PATH = 250;

        public static string GetRelativePath(string PathReference, string PathLink)
        {
            if (PathReference == PathLink)
                return "";

            string srelPath = string.Empty;

            char separator = Path.DirectorySeparatorChar;

            string[] refpath = PathReference.Split(separator);
            string[] linkpath = PathLink.Split(separator);

            // Paths whose first segments differ, such as different drive roots, share nothing, so
            // the target is returned unchanged.
            if (refpath[0] != linkpath[0])
                return PathLink;

            int diff = 1;
            int maxlength = Math.Max(linkpath.Length, refpath.Length);

            for (int i = 0; i < maxlength; i++)
            {
                if (i > linkpath.Length - 1 || i > refpath.Length - 1 || !linkpath[i].Equals(refpath[i]))
                    break;
                diff++;
            }

            // count is the number of reference segments after the common prefix, and one fewer
            // ".." is written, so the last reference segment acts like a file name. With reference
            // C:\a\b\c and target C:\a\x the prefix is two segments, diff is 3, count is 2, and
            // the result is ..\x.
            int count = refpath.Length - diff + 1;

            srelPath = "";

            if (count <= 1)
            {
                srelPath = ".";
            }
            else
            {
                for (int i = 0; i < count - 1; i++)
                {
                    if (0 == i)
                        srelPath = "..";
                    else
                        srelPath += separator + "..";
                }
            }

            for (int i = diff - 1; i < linkpath.Length; i++)
            {
                srelPath += separator + linkpath[i];
            }

            return srelPath;
        }

        /// <summary>
        /// Ritorna true se il percorso supera MAX_FS_OBJECT_PATH
        /// </summary>
        public static bool IsPathTooLong(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;

            if (path.Length > MAX_FS_OBJECT_PATH)
                return true;

            return false;
        }

    }
}
