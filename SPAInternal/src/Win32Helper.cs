/*
 * Win32 calls on top-level windows, and the paths of files installed beside this assembly (help
 * pages, and report templates in its Templates folder).
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SPAInternal
{
    public class Win32Helper
    {
        public enum StandardWindowParameters
        {
            GWL_STYLE = -16
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The folder this assembly was installed in (its code base, even when it runs from a
        /// shadow copy) combined with a relative path
        /// </summary>
        public static string GetLocalPath(string relativePath)
        {
            string assemblyFile = new Uri(typeof(Win32Helper).Assembly.CodeBase).LocalPath;
            return Path.Combine(Path.GetDirectoryName(assemblyFile), relativePath);
        }

        public static string GetSPATemplateLocation()
        {
            return GetLocalPath("Templates");
        }
    }
}
