/*
 * Fills a scrolling flow panel with emoticon buttons. LoadStandard adds one button per row of the
 * table, labelled with the row's "id" and showing the resource image named by "Code". LoadCustom
 * replaces the custom buttons and may add a "+" button. Each button's Tag is false for a standard
 * button and true for a custom one or the "+" button, which lets LoadCustom remove only those.
 * AddCustom stores a chosen picture in the list, saves it, and asks every open chat to refresh its
 * custom emoticons.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client
{
	/// <summary>
	/// A row of emoticon buttons, the standard ones from the Emoticons resource and then the user's
	/// custom ones; a click raises EmoticonSelected with the emoticon's shortcut.
	/// </summary>
	public class EmoticonPicker : FlowLayoutPanel
	{
		public event EmoticonSelectedHandler EmoticonSelected;
		ToolTip toolTip = new ToolTip();

		public EmoticonPicker()
		{
			AutoScroll = true;
			BackColor = MessagesSettings.ButtonsBackground;
		}

		public void LoadStandard(DataTable emoticons)
		{
			foreach (DataRow row in emoticons.Rows)
				AddButton(row["id"].ToString(), Daltalor.Resources.Emoticons.Emoticons.ResourceManager.GetObject(row["Code"].ToString()) as Image, false);
		}

		/// <summary>
		/// Replaces the custom emoticon buttons; null only removes them, so the list may dispose its
		/// bitmaps.
		/// </summary>
		public void LoadCustom(CustomEmoticonsList list)
		{
			// Walks backwards so that removing an item does not shift the ones still to visit.
			// true.Equals also copes with a null Tag.
			for (int i = Controls.Count - 1; i >= 0; i--)
				if (true.Equals(Controls[i].Tag))
				{
					Control c = Controls[i];
					Controls.RemoveAt(i);
					c.Dispose();
				}
			if (list == null)
				return;
			// Ends up as the first slot without a bitmap, or stays -1 when every slot is filled.
			int free = -1;
			for (int i = 0; i < CustomEmoticonsList.emoticonCount; i++)
				if (list.Emoticon(i).bmp != null)
					AddButton(list.Emoticon(i).shortcut, list.Emoticon(i).bmp, true);
				else if (free < 0)
					free = i;
			// No "+" button is added when all slots are used or when the list has no path to store
			// a picture in.
			if (free < 0 || string.IsNullOrEmpty(list.Path))
				return;
			// a free place of the 12: "+" takes a picture for it
			Button add = new Button();
			add.Text = "+";
			add.Size = new Size(30, 30);
			add.Tag = true;
			toolTip.SetToolTip(add, _ctrChatControl.L("_AddEmoticon", "Add a custom emoticon"));
			// The handler keeps this call's free slot. For example, with slots 0–2 filled it fills
			// slot 3 and stores the picture as "emoticon3".
			add.Click += delegate { AddCustom(list, free); };
			Controls.Add(add);
		}

		void AddCustom(CustomEmoticonsList list, int i)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "Images|*.gif;*.jpg;*.jpeg;*.png;*.bmp";
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				CustomEmoticonsList.CustEmoticon emoticon = list.Emoticon(i);
				emoticon.originalBitmapPath = dlg.FileName;
				// A GIF keeps the .gif extension; every other format gets a path ending in .jpg.
				emoticon.bitmapPath = list.Path + "emoticon" + i + (dlg.FileName.ToLower().EndsWith(".gif") ? ".gif" : ".jpg");
				emoticon.shortcut = CustomEmoticonsList.DefaultShortcut(i);
				emoticon.SaveSmallBitmap();
				list.Save();
			}
			foreach (_ctrChatControl chat in Messenger.Instance.ChatControlsList)
				chat.RefreshCustomEmoticons();
		}

		void AddButton(string shortcut, Image image, bool custom)
		{
			Button button = new Button();
			button.FlatStyle = FlatStyle.Flat;
			button.AutoSize = true;
			button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			button.Text = shortcut;
			// If the Bitmap constructor throws ArgumentException, the button shows only its text.
			try
			{
				if (image != null)
					button.Image = CustomEmoticonsList.ResizeBitmap(new Bitmap(image), 24);
			}
			catch (ArgumentException)
			{
			}
			button.TextImageRelation = TextImageRelation.ImageBeforeText;
			button.Tag = custom;
			toolTip.SetToolTip(button, shortcut);
			// The event passes the original image, not the 24-pixel copy shown on the button.
			button.Click += delegate
			{
				if (EmoticonSelected != null)
					EmoticonSelected(shortcut, image);
			};
			Controls.Add(button);
		}
	}
}
