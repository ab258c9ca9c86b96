/*
 * Connects to the lobby over TCP, writes each outgoing message as one line and reads incoming
 * lines on a background task. Handlers of CommandReceived run on the main thread, so they can
 * touch the UI. Send and Close share one lock, so a send never runs while Close is clearing the
 * writer.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;

namespace OBDAVEL.ViewModels
{
    /// <summary>
    /// The lobby connection: lines of tab-separated fields over TCP. SendCommand writes a line;
    /// every line received is handed, split, to CommandReceived on the main thread.
    /// </summary>
    public class AsyncSocketClient
    {
        private TcpClient ObjClient;
        private StreamWriter ObjWriter;
        private readonly object WriteLock = new object();

        public event Action<string[]> CommandReceived;
        public ICommand SendCommand { get; private set; }

        public bool IsConnected
        {
            get { return ObjClient != null && ObjClient.Connected; }
        }

        public AsyncSocketClient()
        {
            SendCommand = new Command<string>(Send);
        }

        public void Connect(string Host, int Port)
        {
            // Closing first drops any previous socket; its read loop ends when the closed stream
            // fails or reports its end.
            Close();
            ObjClient = new TcpClient();
            // Connect blocks the calling thread until the socket opens and throws if it cannot,
            // leaving ObjClient set but not connected.
            ObjClient.Connect(Host, Port);
            NetworkStream ObjStream = ObjClient.GetStream();
            // UTF-8 without a byte-order mark; AutoFlush sends each line at once instead of when a
            // buffer fills.
            ObjWriter = new StreamWriter(ObjStream, new UTF8Encoding(false)) { AutoFlush = true };
            StreamReader ObjReader = new StreamReader(ObjStream, Encoding.UTF8);
            Task.Run(() => ReadLoop(ObjReader));
        }

        private async Task ReadLoop(StreamReader ObjReader)
        {
            try
            {
                string Line;
                // A null line means the server closed the connection, which ends the loop
                // normally.
                while ((Line = await ObjReader.ReadLineAsync()) != null)
                {
                    string[] Fields = Line.Split('\t');
                    // Fields is a fresh array per line, so each queued handler call keeps its own
                    // line.
                    Device.BeginInvokeOnMainThread(() => CommandReceived?.Invoke(Fields));
                }
            }
            catch (Exception ex)
            {
                // The connection was closed.
            }
        }

        public void Send(string Message)
        {
            lock (WriteLock)
            {
                // Before Connect or after Close the writer is null and the message is dropped
                // without error.
                if (ObjWriter == null)
                    return;
                // A message that already ends in a newline is sent as is, so no blank line follows
                // it; an empty message still goes out as an empty line.
                ObjWriter.Write(Message.EndsWith("\n") ? Message : Message + "\n");
            }
        }

        public void Close()
        {
            lock (WriteLock)
            {
                ObjWriter = null;
                if (ObjClient != null)
                {
                    ObjClient.Close();
                    ObjClient = null;
                }
            }
        }
    }
}
