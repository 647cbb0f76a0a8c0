/*
 * Tells whether Excel and Word are installed, and brings the window of Excel, Word or MS Project
 * to the front of the desktop.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using pc = Microsoft.Office.Interop.MSProject;

namespace SPAInternal
{
    public static class OfficeUtils
    {
        public static bool IsExcelInstalled()
        {
            return IsInstalled("Excel.Application");
        }

        public static bool IsWordInstalled()
        {
            return IsInstalled("Word.Application");
        }

        public static void ForceExcelToForeground(Excel._Application app)
        {
            ForceToForeground("XLMAIN");
        }

        public static void ForceWordToForeground(Word._Application app)
        {
            ForceToForeground("OpusApp");
        }

        public static void ForceProjectToForeground(pc._MSProject app)
        {
            ForceToForeground("JWinproj-WhimperMainClass");
        }

        private static bool IsInstalled(string progId)
        {
            try
            {
                return Type.GetTypeFromProgID(progId) != null;
            }
            catch (NotImplementedException)
            {
                // A runtime without the COM registry cannot tell; starting the program then shows
                // whether it is there.
                return true;
            }
        }

        private static void ForceToForeground(string windowClass)
        {
            try
            {
                int handle = Win32Helper.FindWindow(windowClass, null);
                if (handle > 0)
                {
                    Win32Helper.SetForegroundWindow(new IntPtr(handle));
                }
            }
            catch (TypeLoadException)
            {
                // no Win32 desktop to bring a window to the front of (no user32, or one without these calls)
            }
        }
    }
}
