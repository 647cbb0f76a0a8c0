/*
 * Event data pairing a Score with its Criteria and an ExtractedTaskInformation key; all three
 * start null.
 */
using System;

namespace SPACommon.Objects
{
    public class RendererEventArgs: EventArgs
    {
        public Score Score { get; set; }
        public Criteria Criteria { get; set; }
        public ExtractedTaskInformation Key { get; set; }

        public RendererEventArgs()
        {
        }
    }
}
