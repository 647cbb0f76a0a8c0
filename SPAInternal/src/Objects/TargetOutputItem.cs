/*
 * A serializable record that pairs a named output target with a renderer id and that renderer's
 * string settings.
 */
using System;
using SPACommon;

namespace SPAInternal.Objects
{
    [Serializable]
    public class TargetOutputItem
    {
        public string TargetName{ set; get; }
        public string RendererId { set; get; }
        public string TargetNameId { set; get; }
 
        public SerializableDictionary<string, string> RendererSettings { set; get; }
    }
}
