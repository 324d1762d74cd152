using System;
using System.IO;

namespace DravaLia.Common.Logging
{
    /// <summary>
    /// Appends time-stamped lines to mTrax.log in the folder it is given; safe to call from any
    /// thread.
    /// </summary>
    public class Logger : IDisposable
    {
        private readonly StreamWriter writer;

        public Logger(string folder)
        {
            Directory.CreateDirectory(folder);
            writer = new StreamWriter(Path.Combine(folder, "mTrax.log"), true);
            writer.AutoFlush = true;
        }

        public void Write(string category, string message)
        {
            lock (writer)
            {
                writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, category, message);
            }
        }

        public void WriteError(Exception ex)
        {
            Write("Error", ex.ToString());
        }

        public void Dispose()
        {
            lock (writer)
            {
                writer.Dispose();
            }
        }
    }
}
