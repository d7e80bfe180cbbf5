/*
 * Updates an installation in place from a staged copy and then starts the application. Run calls
 * NeedUpdate, which loads both manifests and accepts the staged one only when its file statuses
 * read "ok". PerformUpdate then archives the current files into a version-named folder under
 * Logs\Versions and moves the staged files from Logs\Versions\Web into the root. The static
 * dirDestination is set while archiving and reused to restore files if the second move fails.
 * Errors surface in Run as a message box, and in that case the program is not started.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Diagnostics;

namespace Daltalor
{
  class Launcher
  {
    #region constants

	private static string manifest					= "Manifest.xml";
    
    /// <summary>
    /// Every folder path keeps a trailing backslash, because the move helpers build child paths by
    /// plain string concatenation.
    /// </summary>
    private static DirectoryInfo dirLocal			= new DirectoryInfo(Program.pathRoot);
    private static DirectoryInfo dirLogs			= new DirectoryInfo(Program.pathLogs);
    private static DirectoryInfo dirVersions		= new DirectoryInfo(dirLogs.FullName + @"Versions\");
	/// <summary>
	/// The staging folder lies inside Logs, which is why Logs is excluded whenever the root is
	/// moved.
	/// </summary>
	private static DirectoryInfo dirWeb				= new DirectoryInfo(dirVersions.FullName + @"Web\");

	private static FileInfo fileLocalManifest		= new FileInfo(dirLocal.FullName + manifest);
	private static FileInfo fileWebManifest			= new FileInfo(dirWeb.FullName + manifest);

	/// <summary>
	/// Set by MoveLocalDaltalor and read again by PerformUpdate's rollback, so it is valid only
	/// after archiving has run.
	/// </summary>
	private static DirectoryInfo dirDestination		= null;

    #endregion

    #region private variables

    /// <summary>
    /// NeedUpdate fills both data sets, and MoveLocalDaltalor later reads dsLocalData, so
    /// NeedUpdate must run first.
    /// </summary>
    private DataSet dsLocalData						= new DataSet();
    private DataSet dsNewData						= new DataSet();
    
    #endregion

    #region internal methods

    /// <summary>
    /// create manifest file for troubleshoot
    /// </summary>
    internal void GenerateDataSet()
    {
		DataSet Manifest							= new DataSet("Daltalor");
		Manifest.Tables.Add("Files");

		AddColumn(Manifest.Tables[0], "Folder",		Type.GetType("System.String"), false);
		AddColumn(Manifest.Tables[0], "File",		Type.GetType("System.String"), false);
		AddColumn(Manifest.Tables[0], "Version",	Type.GetType("System.String"), false);
		AddColumn(Manifest.Tables[0], "Status",		Type.GetType("System.String"), false);

		// Row 0 must describe Manifest.xml itself: MoveLocalDaltalor names the archive folder from
		// its Version, and NeedUpdate skips it when checking statuses.
		AddManifestRow(Manifest.Tables[0], ""						, "Manifest.xml"			, "1.0.0.1"	, "");
		AddManifestRow(Manifest.Tables[0], "en-US"					, "Daltalor.resources.dll"	, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @"Resources\Live"		, "bg.jpg"					, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @"Resources\Live"		, "btn1.jpg"				, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @"Resources\Live"		, "btn2.jpg"				, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @"Resources\Live"		, "btn3.jpg"				, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @"Resources\Live"		, "btn4.jpg"				, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @"Resources\Live"		, "btn5.jpg"				, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @"Resources\Live"		, "btn6.jpg"				, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @"Resources\Live"		, "EN.html"					, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @"Resources\Live"		, "RO.html"					, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], "ro-RO"					, "Daltalor.resources.dll"	, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Daltalor Business.dll"		, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Daltalor.application"		, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Daltalor.exe"				, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Daltalor.exe.manifest"		, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Daltalor.vshost.exe"		, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "AxInterop.FEDIMLib.dll"	, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "AxInterop.SHDocVw.dll"	, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "AxInterop.SIPCOMMLib.dll", "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "AxInterop.VideoWindowLib.dll", "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "AxInterop.XMPPCOMMLib.dll", "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Convertor.dll"			, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Interop.FEDIMLib.dll"	, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Interop.SHDocVw.dll"		, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Interop.SIPCOMMLib.dll"	, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Interop.VideoWindowLib.dll", "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Interop.XMPPCOMMLib.dll"	, "1.0.0.0"	, "");
		AddManifestRow(Manifest.Tables[0], @""						, "Microsoft.mshtml.dll"	, "1.0.0.0"	, "");

		// Written to the root of drive C:, not to the install folder that Launcher reads its
		// manifest from.
		Manifest.WriteXml(@"C:\" + manifest);
    }

    /// <summary>
    /// AutoIncrement is set only when requested; otherwise the column keeps its default.
    /// </summary>
    private void AddColumn(DataTable pTable, string pName, Type pType, bool pAutoIncrement)
    {
		DataColumn column							= new DataColumn();
		column.ColumnName							= pName;
		column.Caption								= pName;
		column.DataType								= pType;
		if (pAutoIncrement) 
			column.AutoIncrement					= pAutoIncrement;
		
		pTable.Columns.Add(column);
    }

    /// <summary>
    /// The table must already have Folder, File, Version and Status columns, or the row indexers
    /// throw.
    /// </summary>
    private void AddManifestRow(DataTable pTable,
      string pFolder, string pFile, string pVersion, string pStatus)
    {
		DataRow startRow							= pTable.NewRow();

		startRow["Folder"]							= pFolder;
		startRow["File"]							= pFile;
		startRow["Version"]							= pVersion;
		startRow["Status"]							= pStatus;

		pTable.Rows.Add(startRow);
    }

    /// <summary>
    /// If NeedUpdate or PerformUpdate throws, StartDaltalor is skipped and the message is shown
    /// instead.
    /// </summary>
    internal void Run(string pLanguage)
    {
      try
      {
        if (NeedUpdate()) PerformUpdate();
        StartDaltalor(pLanguage);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Update error",
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    #endregion

    #region private methods

    /// <summary>
    /// Compares names exactly and case-sensitively, and process names carry no .exe extension.
    /// </summary>
    private bool IsProgramRunning(string pProgram)
    {
		Process[] Processes						= Process.GetProcesses();
      
		foreach (Process process in Processes)
			if (process.ProcessName.Equals(pProgram))
				return true;

		return false;
    }

    /// <summary>
    /// Returns true only when a staged manifest exists and every row after the first has a Status
    /// ending in "ok". For example, "copied ok" passes, while "OK" or an empty status fails. A
    /// missing local manifest throws.
    /// </summary>
    private bool NeedUpdate()
    {
      // read existing local file
      if (fileLocalManifest.Exists)
      {
        dsLocalData.Clear();
        dsLocalData.ReadXml(fileLocalManifest.FullName);
      }
      else throw new Exception(fileLocalManifest.FullName + " not exists.");

      // read existing web file
      if (fileWebManifest.Exists)
      {
        dsNewData.Clear();
        dsNewData.ReadXml(fileWebManifest.FullName);
      }
      else return false;

      // Starting at 1 skips the manifest's own row, so a staged manifest holding only that row
      // counts as ready.
      for(int i = 1; i < dsNewData.Tables[0].Rows.Count; i++)
      if (!(dsNewData.Tables[0].Rows[i]["Status"].ToString().EndsWith("ok"))) return false;
      
      return true;
    }

    private void StartDaltalor(string pLanguage)
    {
		// Passes arguments such as "-lang EN" and does not wait for the started process to exit.
		string luncherArguments						= dirLocal.FullName + "Daltalor.exe";
		ProcessStartInfo luncherInfok				= new ProcessStartInfo(luncherArguments);
		luncherInfok.Arguments						= "-lang " + pLanguage;

		try
		{
			Process.Start(luncherInfok);
		}
		catch (Exception exc)
		{
			throw new Exception("Error starting Daltalor.", exc);
		}
    }

	private void PerformUpdate()
    {
		// Archiving runs outside the try, so a failure there is undone only by the single-call
		// rollback inside MoveSubDirs or MoveSubFiles.
		MoveLocalDaltalor();
		try
		{
			MoveNewDaltalor();
		}
		catch
		{
			// restore the previous installation
			MoveSubDirs(dirLocal, dirWeb, "Logs");
			// Sends back to Web whatever reached the root from it; Logs and Launcher files stayed
			// in the root throughout, so they are skipped.
			MoveSubFiles(dirLocal, dirWeb, "Launcher.");
			// The archived version then returns from dirDestination to the root.
			MoveSubDirs(dirDestination, dirLocal, "");
			MoveSubFiles(dirDestination, dirLocal, "");
			throw;
		}

		MessageBox.Show("You have now the latest version of Daltalor.", "Update complete.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
	}

    private void MoveLocalDaltalor()
    {
      // get version
      string Version		; 
      // Row 0 must be the Manifest.xml entry; an empty table or any other first file throws.
      if ((dsLocalData.Tables[0].Rows.Count > 0) && (dsLocalData.Tables[0].Rows[0]["File"].ToString().EndsWith(manifest)))
      {
        Version				= dsLocalData.Tables[0].Rows[0]["Version"].ToString();
      }
      else throw new Exception("Cannot determine version in " + fileLocalManifest.FullName);

      
      dirDestination		= new DirectoryInfo(dirWeb.Parent.FullName + @"\Version(" + Version + @")\");
      //create folder
      if (!dirDestination.Exists) 
          dirDestination.Create();

      // Logs is skipped because it contains the archive and staging folders and cannot move into
      // itself. Names containing "Launcher." stay in place.
      MoveSubDirs(dirLocal,dirDestination,"Logs");
      MoveSubFiles(dirLocal, dirDestination, "Launcher.");
    }

	private void MoveNewDaltalor()
	{
		// The staged Manifest.xml moves too and becomes the local manifest, leaving Web without
		// one, so the next NeedUpdate returns false.
		MoveSubDirs(dirWeb, dirLocal,"");
		MoveSubFiles(dirWeb,dirLocal,"");
	}

    /// <summary>
    /// Moves each top-level subfolder not matched by the filter into destination under the same
    /// name. On a failure it tries to move back the folders this call already moved, ignoring
    /// errors, then throws with the original error inside.
    /// </summary>
    private bool MoveSubDirs(DirectoryInfo source, DirectoryInfo destination, string filter)
    {
		DirectoryInfo[] sourceSubDirs				= source.GetDirectories();
		Hashtable fixDictionary						= new Hashtable();
      
		foreach (DirectoryInfo sourceSubDir in sourceSubDirs) 
		{
			if (!(isFiltered(sourceSubDir.Name, filter, new char[] { '|' })))
			{
				DirectoryInfo sourceSubDirPath		= new DirectoryInfo(source.FullName + sourceSubDir.Name + @"\");
				DirectoryInfo destinationSubDirPath	= new DirectoryInfo(destination.FullName + sourceSubDir.Name + @"\");

				try 
				{
					Directory.Move(sourceSubDirPath.FullName, destinationSubDirPath.FullName);
				}
				catch (Exception exc) 
				{
					//fix
					foreach (DictionaryEntry entry in fixDictionary) 
					{
						try 
						{
							Directory.Move(entry.Value.ToString(), entry.Key.ToString());
						}
						catch(Exception exc2) 
						{
							//ignore
						}
					}

					throw new Exception("Error moving: " + sourceSubDirPath + " into " + destinationSubDirPath, exc);
				}

				// Recorded only after a successful move, keyed by the original path, so rollback
				// moves each value back to its key.
				fixDictionary.Add(sourceSubDirPath.FullName, destinationSubDirPath.FullName);
			}
		}

		return true;
    }

	/// <summary>
	/// Same pattern as MoveSubDirs, applied to the top-level files only.
	/// </summary>
	private bool MoveSubFiles(DirectoryInfo source, DirectoryInfo destination, string filter)
	{
		FileInfo[] sourceFiles						= source.GetFiles();
		Hashtable fixDictionary						= new Hashtable();

		foreach (FileInfo sourceFile in sourceFiles) 
		{
			if (!(isFiltered(sourceFile.Name, filter, new char[] { '|' })))
			{
				FileInfo sourceFilePath				= new FileInfo(source.FullName + sourceFile.Name);
				FileInfo destinationFilePath		= new FileInfo(destination.FullName + sourceFile.Name);

				try 
				{
					File.Move(sourceFilePath.FullName, destinationFilePath.FullName);
				}
				catch (Exception exc) 
				{
					//fix
					foreach (DictionaryEntry entry in fixDictionary) 
					{
						try 
						{
							File.Move(entry.Value.ToString(), entry.Key.ToString());
						}
						catch(Exception exc2) 
						{
							//ignore
						}
					}

					throw new Exception("Error moving: " + sourceFilePath + " into " + destinationFilePath, exc);
				}

				fixDictionary.Add(sourceFilePath.FullName, destinationFilePath.FullName);
			}
		}

		return true;
	}

    /// <summary>
    /// Splits the filter on '|' and reports a case-sensitive substring match with any non-empty
    /// part. For example, "Logs" also matches OldLogs, and an empty filter matches nothing.
    /// </summary>
    private bool isFiltered(string pName, string pFilter, char[] pSeparator)
    {
		string[] values								= pFilter.Split(pSeparator);
      
		foreach (string value in values)
			if (value.Length > 0 && pName.Contains(value))
				return true;

		return false;
    }
    #endregion
  }
}
