using System;
using System.Collections.Generic;
using System.Threading;

namespace Daltalor.Client
{
	/// <summary>
	/// Requests arrive as text holding "browser/type?destUser".
	/// </summary>
	class HandleWebBrowserRequests
	{
		private bool canReceiveRequests = true;
		private const string pipeName = "DaltalorWeb_Request";
		private const string closeDaltalor = "daltalor_close";

		private List<string> pendingRequests = new List<string>();
		private ManagedPipe pipe = null;
		Thread readThread = null;
		Thread processThread = null;


		public void StartRead()
		{
			// The pipe is only set once the read thread runs, so two quick calls can both get past
			// this check.
			if (pipe != null)
				return;
			try
			{
				readThread = new Thread(HandleRequests);
				readThread.Start();
				processThread = new Thread(ProcessPendingRequests);
				processThread.Start();
			}
			catch (Exception) { }
		}


		private bool canReceive()
		{
			lock (this)
			{
				return canReceiveRequests;
			}
		}


		private void HandleRequests()
		{
			while (canReceive())
			{
				string request = "";

				try
				{
					System.Threading.Thread.Sleep(100);
					// The pipe is created under the lock so that Close() sees either no pipe or an
					// opened one, never one half built.
					lock (this) // Disable calls to Close() while we are reading
					{
						pipe = new ManagedPipe(pipeName, ManagedPipeType.Server, BlockingMode.Wait, 1024u, 1024u);
						pipe.Open();
					}
					pipe.WaitForClientToConnect();
					request = pipe.Receive();
					pipe.Dispose();
				}
				catch (Exception) { }

				// Don't process if nothing was sent
				if (request == null || request == "")
				{ // Nothing received - sleep!
					Thread.Sleep(500);
					continue;
				}

				// Check the request
				int index = request.IndexOf("browser/");
				if (index >= 0)
				{
					// The 8 skips the length of "browser/", so "x/browser/open?bob" queues
					// "open?bob".
					lock (this)
						pendingRequests.Add(request.Substring(index + 8));
				}
				else if (request == closeDaltalor)
				{
					lock (this)
					{
						pendingRequests.Clear();
					}
					break;
				}
			}
		}


		// Receive requests, and run each inside of a Windows Form
		private void ProcessPendingRequests()
		{
			while (canReceive())
			{
				List<string> requestsCopy;
				lock (this)
				{
					// Swapping in a fresh list under the lock lets requests be handled outside it,
					// so the read thread can keep adding while a slow request is retried.
					requestsCopy = pendingRequests;
					pendingRequests = new List<string>();
				}
				foreach (string request in requestsCopy)
				{
					handleIncomingRequest(request);
				}
				Thread.Sleep(100);
			}
		}


		private void handleIncomingRequest(string request)
		{
			// Get the type of request (request?destUser)
			int index = request.IndexOf("?");

			try
			{
				System.Windows.Forms.MethodInvoker del = null;
				{
					// With no '?' in the request, index is -1 and Substring throws, and the outer
					// catch drops the request.
					string type = request.Substring(0, index);
					string destUser = request.Substring(index + 1);

					// Pass the request to the UI thread for handling
					bool ok = false;
					// This loops until the messenger reports success or receiving stops, so one
					// request that keeps failing holds back every request queued after it.
					while (canReceive())
					{
						System.Threading.Thread.Sleep(100);
						if (!Client.Messenger.getIsInitialized())
							continue;
						try
						{
							Client.Messenger uiMessenger = Client.Messenger.Instance;
							if (del == null)
								del = delegate()
								{
									bool result = Client.Messenger.Instance.OnIncomingWebRequest(type, destUser);
									lock (this)
										ok = result;
								};
							uiMessenger.Invoke(del);
							lock (this)
							{ // If it was success, then continue to next request
								// If not, then try again (Daltalor was not initialized when we sent request)
								if (ok)
									break;
							}
						}
						catch (Exception) { }
					}
				}
			}
			catch (Exception) { }
		}


		public void Close()
		{
			lock (this) // Make sure the read thread doesn't clear an existing pipe while closing
			{
				canReceiveRequests = false;
			}
			try
			{
				// Sending the close message to our own pipe wakes the read thread out of
				// WaitForClientToConnect so it can see that receiving has stopped.
				WriteRequest(closeDaltalor);
				lock (this)
				{
					if (pipe != null)
						pipe.Dispose();
				}
			}
			catch (Exception) { }

			// Don't join on those threads now, or Daltalor will block until they terminate... Let them dissappear on their own
		}


		// Write |request| to the pipe
		public void WriteRequest(string request)
		{
			try
			{
				using (ManagedPipe p = new ManagedPipe(pipeName, ManagedPipeType.Client, BlockingMode.Wait, 1024u, 1024u))
				{
					p.Open();
					p.Send(request);
					p.Dispose();
				}
			}
			catch (Exception) { }
		}
	}
}
