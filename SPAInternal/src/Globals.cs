/*
 * Application-wide static settings: the title, the organization name, the per-user data folder
 * under the roaming application-data directory, and the id string of the project task provider. It
 * also holds a log that is created the first time it is read.
 */
using System;

namespace SPAInternal
{
    public class Globals
    {
        //Application specific constants. These should be defined in each app
        public static string ApplicationTitle = "Belrovel Project Analyzer";
        public static string Organization = "Belrovel Software";
        public static string AppDataFolder = Environment.GetFolderPath(
            Environment.SpecialFolder.ApplicationData) + "\\Belrovel Software\\" + ApplicationTitle;
        public static string ProjectTaskProviderId = "E42E8CE9-86BB-4e9a-9241-A5DA8D04CCD7";
        private static SPLog log = null;
        public static SPLog Log
        {
            get
            {
                // The first read creates the organization and application folders if they are
                // missing and opens a verbose log there, which is the same path AppDataFolder
                // spells out while Organization keeps its current value; later reads return that
                // same log.
                if (log == null)
                {
                    string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" + Organization;
                    if (!System.IO.Directory.Exists(folder))
                        System.IO.Directory.CreateDirectory(folder);

                    string dataFolder = folder + @"\" + ApplicationTitle;

                    if (!System.IO.Directory.Exists(dataFolder))
                        System.IO.Directory.CreateDirectory(dataFolder);


                    log = new SPLog(dataFolder, LogType.Verbose);
                }

                return log;
            }
        }
    }
}
