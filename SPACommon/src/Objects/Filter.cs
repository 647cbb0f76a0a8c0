/*
 * Serializable holder of a filter name that starts empty, not null.
 */
using System;

namespace SPACommon.Objects
{
    [Serializable]
    public class Filter
    {
        private string name = "";
        public string Name
        {
            get { return name;}
            set { name = value; }
        }
    }
}
