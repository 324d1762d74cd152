using System;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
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

        public SingleProgramInstance(Assembly assembly, string pipeName)
        {
            this.pipeName = assembly.GetName().Name + "." + pipeName;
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
