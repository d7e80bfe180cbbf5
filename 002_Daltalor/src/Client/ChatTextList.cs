/*
 * Keeps chat history on disk as XML files, one file per contact folder per local day, under a root
 * folder for the current Daltalor account's user id. SaveToFile turns a chat control into a
 * ChatConversation, appends it to any file already saved today and writes the result. GetAll walks
 * every contact folder and loads all of its XML files. ChatFileName creates a contact folder and
 * its _DisplayName.txt the first time it is asked for that folder. ChatConversation keeps Content
 * in plain text in memory, encrypts it into encryptedContent only during Save, and decrypts it
 * only during Load.
 */
#region Using Directives

using System;
using System.Data.OleDb;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;

using System.IO;

using Daltalor.BO;
using Contact = ZenvaBex.Contact;
using static Daltalor.BO.Communication;

#endregion

namespace Daltalor.Client
{
	/// <summary>
	/// Saves and loads the chat history.
	/// </summary>
	public static class ChatTextList
	{
		#region Fields 
		static SortedList<string, ChatConversation> chats = new SortedList<string, ChatConversation>();
		#endregion

		#region methods
		/// <summary>
		/// The trailing backslash matters, because callers append a folder name to this string
		/// directly.
		/// </summary>
		private static string ChatDirectoryRoot() {
			return Paths.PathHistory + Settings.Credentials[(int)AccountType.Daltalor].UserId + "\\";
		}

		private static string ChatFileName(_ctrChatControl chat) {
			return ChatFileName(chat.InnerContact, chat.IsConference);
		}

		private static string ChatFileName(Contact contact, bool isConference) {
			if (contact != null)
				return ChatFileName(contact.ID, contact.Name, isConference);
			else return ChatFileName("", "", isConference);
		}

		/// <summary>
		/// For a conference the id is ignored, so every conference shares one folder named
		/// "Conference". For example, id "42" gives root\42\yyyy-MM-dd.xml for today's date.
		/// </summary>
		private static string ChatFileName(string id, string displayName, bool isConference) {
			string fileName = "";
			if (isConference) {
				displayName = fileName = "Conference";
			} else {
				fileName = id;
			}

			// GetFullPath resolves segments such as "..". An id that would lead outside the root
			// therefore yields a path without the root prefix and is rejected before any folder is
			// created.
			string rootPath = Path.GetFullPath(ChatDirectoryRoot());
			string chatPath = Path.GetFullPath(ChatDirectoryRoot() + fileName);
			if (!chatPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
				throw new ArgumentException("Chat folder name is not valid.", "id");

			DirectoryInfo di = new DirectoryInfo(ChatDirectoryRoot() + fileName);
			// The display name is written only when the folder is first created, so a later change
			// of name does not update it.
			if (!di.Exists) {
				di.Create();
				TextWriter wr = new StreamWriter(di + "\\_DisplayName.txt", false);
				wr.WriteLine(displayName);
				wr.Flush();
				wr.Close();
			}

			// Every save on the same local day goes into the same file, which is why SaveToFile
			// merges with an existing file.
			string dateFile = DateTime.Now.ToString("yyyy-MM-dd") + ".xml";
			return di + "\\" + dateFile;
		}

		public static string OfflineConversationFileName(ChatConversation convo) {
			return ChatFileName(convo.Username, convo.Username, false);
		}

		/// <summary>
		/// Returns the conversation that was saved. It returns null when autosave is off, when
		/// there is no contact, or when today's file exists but cannot be read.
		/// </summary>
		public static ChatConversation SaveToFile(_ctrChatControl chat) {
			if (!Settings.AutoSaveMessages)
				return null;

			// avoid empty conversations
			if (chat.InnerContact == null)
				return null;

			ChatConversation convo = chat.ToChatConversation();
			string filename = ChatFileName(chat);


			if (File.Exists(filename)) {
				ChatConversation oldConvo = ChatConversation.Load(filename);
				// keep the existing file intact when it could not be read
				if (oldConvo.FileName == "")
					return null;
				// The earlier text comes first, separated by line breaks, and the start date stays
				// that of the day's first save.
				convo.Content = oldConvo.Content + "<br /> <br /> " + convo.Content;
				convo.StartDate = oldConvo.StartDate;
			}
			convo.FileName = filename;
			convo.Save();

			return convo;
		}

		/// <summary>
		/// A conversation whose load failed is still returned, with an empty FileName.
		/// </summary>
		public static List<ChatConversation> GetAll() {
			List<ChatConversation> result = new List<ChatConversation>();
			
			DirectoryInfo rootDir = new DirectoryInfo(ChatDirectoryRoot());
			if (!rootDir.Exists) {
				rootDir.Create();
			}

			DirectoryInfo[] sessions = new DirectoryInfo(ChatDirectoryRoot()).GetDirectories();
			foreach (DirectoryInfo di in sessions) {
				string displayNameFile = di.FullName + "\\_DisplayName.txt";
				// The folder name is used as the display name when _DisplayName.txt is missing.
				String displayName = di.Name;
				if (File.Exists(displayNameFile)) {
					StreamReader rdr = new StreamReader(displayNameFile);
					displayName = rdr.ReadLine();
					rdr.Close();
					rdr = null;
				}


				foreach (FileInfo f in di.GetFiles("*.xml")) {
					if (!f.Name.ToLower().Contains("_displayname.txt")) {
						ChatConversation convo = ChatConversation.Load(f.FullName);
						convo.CachedDisplayName = displayName;

						result.Add(convo);

					}
				}
			}

			return result;
		}
		#endregion
	}

	[XmlRootAttribute("ChatConversation")]
	public class ChatConversation {
		[XmlElement("Username")]
		public String Username = String.Empty;
		[XmlElement("Alias")]
		public String Alias = String.Empty;
		[XmlElement("StartDate")]
		public DateTime StartDate = DateTime.Now;
		[XmlElement("EndDate")]
		public DateTime EndDate = DateTime.Now;
		[XmlElement("Content")]
		public String encryptedContent = String.Empty;
		[XmlElement("AccountType")]
		public int AccountType = -1;

		/// <summary>
		/// Excluded from XML, so the plain text never reaches the file.
		/// </summary>
		[XmlIgnore]
		public String Content = "";
		/// <summary>
		/// Left empty unless Load fully succeeds, and SaveToFile relies on that as its failure
		/// signal.
		/// </summary>
		[XmlIgnore]
		public String FileName = "";
		[XmlIgnore]
		public String CachedDisplayName = "";

		private void EncryptContent() {
			encryptedContent = Utils.EncryptData(Content, Utils.desKey_s, Utils.desIV_s);
		}

		private void DecryptContent() {
			Content = Utils.DecryptData(encryptedContent, Utils.desKey_s, Utils.desIV_s);
		}

		/// <summary>
		/// Any error is only traced at Verbose level and otherwise swallowed. The writer is closed
		/// in all cases.
		/// </summary>
		public void Save()
		{ 
			EncryptContent();

			TextWriter writer = null;
			try {
				XmlSerializer serializer = new XmlSerializer(this.GetType());
				writer = new StreamWriter(FileName);
				serializer.Serialize(writer, this);
			} catch (Exception ex) {
				Trace.WriteLineIf(boUtils.traceSwitch.Level >= TraceLevel.Verbose, boUtils.FormatTrace(new StackTrace(0,true), "error - " + ex.Message));
			} finally {
				if (writer != null) {
					writer.Flush();
					writer.Close();
					writer = null;
				}
			}
		}

		/// <summary>
		/// FileName is set only after both deserialization and decryption succeed. On any failure
		/// the returned object has an empty FileName, and it may be a fresh default or a partly
		/// filled instance.
		/// </summary>
		public static ChatConversation Load(String filename) {
			FileStream fs = null;
			ChatConversation convo = new ChatConversation();
			try {
				XmlSerializer serializer = new XmlSerializer(convo.GetType());
				fs = new FileStream(filename, FileMode.Open);
				convo = (ChatConversation)serializer.Deserialize(fs);
				convo.DecryptContent();
				convo.FileName = filename;
			} catch {
			} finally {
				// close and release the file.
				if (fs != null) {
					fs.Close();
				}
			}
			return convo;
		}
	}
}
