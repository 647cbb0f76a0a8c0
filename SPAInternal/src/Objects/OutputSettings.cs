using System;
using SPACommon;

namespace SPAInternal.Objects
{
    /// <summary>
    /// The stored settings of one output renderer, kept by OutputSettingsManager.
    /// </summary>
    [Serializable]
    public class OutputSettings
    {
        public string RendererId { set; get; }

        public SerializableDictionary<string, string> RendererSettings { set; get; }
    }
}
