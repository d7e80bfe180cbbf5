namespace Daltalor.Client
{
	/// <summary>
	/// An item with a check box in Messenger.cmbNumber; the combo draws Text and CheckState, and Tag
	/// tells the items apart.
	/// </summary>
	public class CheckComboBoxItem
	{
		public string Text;
		public bool CheckState;
		public object Tag;

		public CheckComboBoxItem(string text, bool initialCheckState)
		{
			Text = text;
			CheckState = initialCheckState;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
