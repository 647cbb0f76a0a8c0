// Stand-in for the helper library that starts or attaches to MS Project: here the one
// MS Project stand-in of the process.
using System.Diagnostics;
using Microsoft.Office.Interop.MSProject;

namespace pculib
{
    public class PCUtil
    {
        static readonly Application project = new Application();

        public Application LaunchProject()
        {
            return project;
        }

        // The version of the installed MS Project program; there is none here, so null,
        // which the version check accepts.
        public FileVersionInfo GetProjectVersionInfo(Application application)
        {
            return null;
        }
    }
}
