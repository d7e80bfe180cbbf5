/*
 * Serializable holder for four strings (folder, file, version and status), each empty by default
 * and set through the four-argument constructor or the internal properties.
 */
using System;

namespace Daltalor.Client
{
    [Serializable()]
    public class FileVersion
    {
        private string folder = "";
        private string file = "";
        private string version = "";
        private string status = "";

        /// <summary>
        /// Leaves all four fields as empty strings; the other constructor stores its arguments as
        /// given, with no null checks.
        /// </summary>
        public FileVersion() { }
        public FileVersion(string pFolder, string pFile, string pVersion, string pStatus)
        {
            folder = pFolder;
            file = pFile;
            version = pVersion;
            status = pStatus;
        }

        internal string Folder { get { return folder; } set { folder = (value); } }
		internal string File { get { return file; } set { file = (value); } }
		internal string Version { get { return version; } set { version = (value); } }
		internal string Status { get { return status; } set { status = (value); } }
    }
}
