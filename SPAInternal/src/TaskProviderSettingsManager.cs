/*
 * Stores each provider's settings, a map from provider key to that provider's setting names and
 * values, as XML. LoadProviderSettings always replaces ProviderSettings with a new empty map and
 * then fills it from the file, reporting failure through its return value and LastError.
 * SaveProviderSettings writes the current map back to the same path, so ProviderSettings must be
 * non-null before saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SPACommon;

namespace SPAInternal
{
	public class TaskProviderSettingsManager
	{
		public Dictionary<string, Dictionary<string, string>> ProviderSettings { get; set; }

		public string LastError { get; private set; }

		public bool LoadProviderSettings()
		{
			this.LastError = "";
			ProviderSettings = new Dictionary<string, Dictionary<string, string>>();
			var res = true;
			var fileName = GetSavedFileName();
			try
			{
				// A missing file returns false but leaves LastError empty, which tells it apart
				// from a read or parse failure.
				if (!File.Exists(fileName))
					return false;
				using (System.IO.TextReader textReader = new StreamReader(fileName))
				{
					var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(SerializableDictionary<String, SerializableDictionary<String, String>>));

					var settings = (SerializableDictionary<String, SerializableDictionary<String, String>>)xmlSerializer.Deserialize(textReader);
					foreach (var key in settings.Keys)
					{
						ProviderSettings.Add(key, settings[key].ToDictionary(p => p.Key, p => p.Value));
					}
				}
			}
			catch (Exception exc)
			{
				res = false;
				this.LastError = exc.Message;
			}
			return res;
		}

		/// <summary>
		/// Unlike loading, errors here are not caught and reach the caller, and the target folder
		/// must already exist.
		/// </summary>
		public void SaveProviderSettings()
		{
			var savedFileName = GetSavedFileName();
			using (System.IO.TextWriter textWriter = new StreamWriter(savedFileName))
			{
				var settings = new SerializableDictionary<String, SerializableDictionary<String, String>>();
				foreach(var key in ProviderSettings.Keys)
				{
					settings.Add(key, ProviderSettings[key].ToSerializableDictionary());
				}
				var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(SerializableDictionary<String, SerializableDictionary<String, String>>));
				xmlSerializer.Serialize(textWriter, settings);
			}
		}


		private string GetSavedFileName()
		{
			var appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			var fileName = System.IO.Path.Combine(appDataFolder + @"\Belrovel Software\Belrovel Project Analyzer", "TaskProviderSettings.xml");
			return fileName;
		}
	}
}
