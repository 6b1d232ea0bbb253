// Stands in for XNA Game Studio 3.1 (which can't be had here): the title's folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer
    {
        /// <summary>
        /// The folder of the running program, without a trailing separator.
        /// </summary>
        public static string TitleLocation
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }
    }
}
