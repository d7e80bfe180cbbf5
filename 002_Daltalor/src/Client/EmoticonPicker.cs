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
			for (int i = Controls.Count - 1; i >= 0; i--)
				if (true.Equals(Controls[i].Tag))
				{
					Control c = Controls[i];
					Controls.RemoveAt(i);
					c.Dispose();
				}
			if (list == null)
				return;
			for (int i = 0; i < CustomEmoticonsList.emoticonCount; i++)
				if (list.Emoticon(i).bmp != null)
					AddButton(list.Emoticon(i).shortcut, list.Emoticon(i).bmp, true);
		}

		void AddButton(string shortcut, Image image, bool custom)
		{
			Button button = new Button();
			button.FlatStyle = FlatStyle.Flat;
			button.FlatAppearance.BorderSize = 0;
			button.Size = new Size(30, 30);
			if (image != null)
				button.Image = CustomEmoticonsList.ResizeBitmap(new Bitmap(image), 24);
			else
				button.Text = shortcut;
			button.Tag = custom;
			toolTip.SetToolTip(button, shortcut);
			button.Click += delegate
			{
				if (EmoticonSelected != null)
					EmoticonSelected(shortcut, image);
			};
			Controls.Add(button);
		}
	}
}
