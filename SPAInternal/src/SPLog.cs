/*
 * A file logger with a level: a line is written only when its type is at or above the log's
 * level in importance (Error, then Informational, then Verbose). Given a folder, the log writes
 * to spa.log in that folder; given a file path, to that file.
 */
using System;
using System.IO;

namespace SPAInternal
{
    public enum LogType
    {
        Error,
        Informational,
        Verbose
    }

    public class SPLog
    {
        private const string DefaultFileName = "spa.log";

        private readonly object lockObject = new object();
        private readonly string fileName;
        private readonly LogType level;

        /// <summary>
        /// folderOrFile is an existing folder, which gets the default file, or the log file itself.
        /// </summary>
        public SPLog(string folderOrFile, LogType level)
        {
            fileName = Directory.Exists(folderOrFile) ? Path.Combine(folderOrFile, DefaultFileName) : folderOrFile;
            this.level = level;
        }

        public SPLog(string folder, string file, LogType level)
            : this(folder, file, level, false)
        {
        }

        /// <summary>
        /// With overwrite set, an earlier log in the file is cleared.
        /// </summary>
        public SPLog(string folder, string file, LogType level, bool overwrite)
        {
            fileName = Path.Combine(folder, file);
            this.level = level;
            if (overwrite && File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

        public void WriteLogLine(LogType logType, string text)
        {
            if (logType > level)
            {
                return;
            }

            lock (lockObject)
            {
                try
                {
                    File.AppendAllText(fileName, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, logType, text, Environment.NewLine));
                }
                catch (IOException)
                {
                    // a log that cannot be written does not stop the work being logged
                }
            }
        }
    }
}
