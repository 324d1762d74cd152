using System;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DravaLia.Win
{
    /// <summary>
    /// Owns a named pipe while the program runs: the first launch creates it and is the single
    /// instance; a later launch cannot, and connects to it to raise the running copy's window.
    /// </summary>
    public class SingleProgramInstance : IDisposable
    {
        private readonly string pipeName;
        private NamedPipeServerStream server;
        // Set by Dispose, whose own connection then ends the wait for a connection.
        private volatile bool closing;
        private readonly ManualResetEvent waitEnded = new ManualResetEvent(false);

        public SingleProgramInstance(Assembly assembly, string pipeName)
        {
            this.pipeName = assembly.GetName().Name + "." + pipeName;
            // A running copy, in this process or another, answers on its pipe. Under Mono a second
            // server of the same name does not fail, so the pipe is tried as a client first.
            using (NamedPipeClientStream client = new NamedPipeClientStream(".", this.pipeName, PipeDirection.Out))
            {
                try
                {
                    client.Connect(100);
                    return;
                }
                catch (TimeoutException)
                {
                }
            }
            try
            {
                server = new NamedPipeServerStream(this.pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                server.BeginWaitForConnection(OnConnected, null);
            }
            catch (IOException)
            {
                server = null;
            }
        }

        public bool IsSingleInstance
        {
            get { return server != null; }
        }

        public void RaiseOtherProcess()
        {
            using (NamedPipeClientStream client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
            {
                client.Connect(2000);
                client.WriteByte(1);
            }
        }

        public void Dispose()
        {
            if (server != null)
            {
                // Disposing the server while it waits for a connection can crash Mono.
                closing = true;
                RaiseOtherProcess();
                waitEnded.WaitOne();
                server.Dispose();
            }
        }

        // A second launch connected: bring the main window to the front and wait for the next.
        private void OnConnected(IAsyncResult result)
        {
            try
            {
                server.EndWaitForConnection(result);
                server.ReadByte();
                server.Disconnect();
                if (closing)
                {
                    waitEnded.Set();
                    return;
                }
                if (Application.OpenForms.Count > 0)
                {
                    Form mainForm = Application.OpenForms[0];
                    mainForm.BeginInvoke((MethodInvoker)delegate
                    {
                        if (mainForm.WindowState == FormWindowState.Minimized)
                        {
                            mainForm.WindowState = FormWindowState.Normal;
                        }
                        mainForm.Activate();
                    });
                }
                server.BeginWaitForConnection(OnConnected, null);
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
