/*
 * Reads and writes the whole list of OutputSettings as one XML document through XmlSerializer,
 * behind a single lazily created shared instance. Loading a file that does not exist gives an
 * empty list, and saving replaces whatever the file held.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace SPAInternal.Objects
{
    public sealed class OutputSettingsManager
    {
        private static OutputSettingsManager instance = null;
        private static readonly object lockObject = new object();

        private OutputSettingsManager() {}

        public static OutputSettingsManager Instance
        {
            get
            {
                lock (lockObject)
                {
                    if (instance == null)
                    {
                        instance = new OutputSettingsManager();
                    }

                    return instance;
                }
            }
        }

        public List<OutputSettings> LoadOutputSettings(string outputSettingsFile)
        {
            List<OutputSettings> outputSettings = new List<OutputSettings>();

            // A missing file counts as no settings, so loading works before anything has ever been
            // saved.
            if (!File.Exists(outputSettingsFile))
            {
                return outputSettings;
            }

            using (StreamReader sr = new StreamReader(outputSettingsFile))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<OutputSettings>));
                // Malformed XML, or a root that is not a list of OutputSettings, makes Deserialize
                // throw InvalidOperationException, which reaches the caller.
                outputSettings = (List<OutputSettings>)xmlSerializer.Deserialize(sr);
            }

            return outputSettings;
        }

        public void SaveOutputSettings(List<OutputSettings> outputSettings, string outputSettingsFile)
        {
            // StreamWriter creates the file or overwrites it, so the saved list replaces all
            // earlier settings instead of being merged with them.
            using (StreamWriter sw = new StreamWriter(outputSettingsFile))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<OutputSettings>));
                xmlSerializer.Serialize(sw, outputSettings);
            }
        }
    }
}
