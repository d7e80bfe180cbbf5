/*
 * Holds four strings (folder, file, version and status) that match the manifest columns Launcher
 * writes, each exposed through a read-write property, and is marked serializable.
 */
using System;
namespace Daltalor
{
	[Serializable]
	public class FileVersion
	{
		#region Constructors

		public FileVersion() {}
		public FileVersion(
			string pFolder,
			string pFile,
			string pVersion,
			string pStatus)
		{
			folder	= pFolder;
			file	= pFile;
			version	= pVersion;
			status	= pStatus;
		}
		#endregion

		#region public methods

		public string Folder
		{
			get{ return folder;}
			set{ folder = value;}
		}
		public string File
		{
			get{ return file;}
			set{ file = value;}
		}
		public string Version
		{
			get{ return version;}
			set{ version = value;}
		}
		public string Status
		{
			get{ return status;}
			set{ status = value;}
		}
		#endregion

		#region private fields

		/// <summary>
		/// Fields start as empty strings, so the parameterless constructor leaves no property null.
		/// </summary>
		private string folder		= "";
		private string file			= "";
		private string version		= "";
		private string status		= "";
		#endregion

	}
}
