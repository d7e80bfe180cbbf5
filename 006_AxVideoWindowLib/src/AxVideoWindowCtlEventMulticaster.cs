/*
 * Receives video window events through the _IVideoWindowEvents interface and hands each one to the
 * owning AxVideoWindowCtl's matching Raise method, with that control as sender.
 */
using System;
using VideoWindowLib;

namespace AxVideoWindowLib {
	/// <summary>
	/// Event multicaster for AxVideoWindowCtl class.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AxVideoWindowCtlEventMulticaster : _IVideoWindowEvents
	{
		private AxVideoWindowCtl parent;
		
		public AxVideoWindowCtlEventMulticaster(AxVideoWindowCtl parent)
		{
			this.parent = parent;
		}
		
		#region Event binding methods

		public virtual void OnStatusChange(System.String sPlayStatus)
		{
			// Wraps the status string in its event-args object before forwarding.
			_IVideoWindowEvents_OnStatusChangeEvent e = new _IVideoWindowEvents_OnStatusChangeEvent(sPlayStatus);
			parent.RaiseOnOnStatusChange(parent, e);
		}

		public virtual void OnMouseClick()
		{
			// The click event carries no data, so plain EventArgs are passed.
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnOnMouseClick(parent, e);
		}

		#endregion
	}
}
