using System;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace Daltalor.Client
{
    /// <summary>
    /// A named pipe carrying one text message per connection: the client connects, sends and
    /// closes; the server waits for a client and reads until it closes.
    /// </summary>
    public class ManagedPipe : IDisposable
    {
        /// <summary>
        /// How long a client waits for the server to accept it, in milliseconds.
        /// </summary>
        private const int connectTimeout = 2000;

        private string name;
        private ManagedPipeType type;
        private BlockingMode mode;
        private int inBufferSize;
        private int outBufferSize;
        private PipeStream stream = null;

        public ManagedPipe(string name, ManagedPipeType type, BlockingMode mode, uint inBufferSize, uint outBufferSize)
        {
            this.name = name;
            this.type = type;
            this.mode = mode;
            this.inBufferSize = (int)inBufferSize;
            this.outBufferSize = (int)outBufferSize;
        }

        /// <summary>
        /// Creates the server end, or connects the client end to a waiting server (throws
        /// TimeoutException when there is none).
        /// </summary>
        public void Open()
        {
            if (type == ManagedPipeType.Server)
            {
                stream = new NamedPipeServerStream(name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte,
                    mode == BlockingMode.Wait ? PipeOptions.None : PipeOptions.Asynchronous, inBufferSize, outBufferSize);
            }
            else
            {
                NamedPipeClientStream client = new NamedPipeClientStream(".", name, PipeDirection.InOut);
                stream = client;
                client.Connect(mode == BlockingMode.Wait ? connectTimeout : 0);
            }
        }

        public void WaitForClientToConnect()
        {
            ((NamedPipeServerStream)stream).WaitForConnection();
        }

        public string Receive()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] buffer = new byte[inBufferSize];
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    ms.Write(buffer, 0, n);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public void Send(string message)
        {
            byte[] data = Encoding.UTF8.GetBytes(message);
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }

        public void Dispose()
        {
            if (stream != null)
                stream.Dispose();
            stream = null;
        }
    }
}
