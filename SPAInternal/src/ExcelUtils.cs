/*
 * Wrappers that open, save a copy of, and close Excel workbooks through COM interop, retrying
 * while Excel reports that it is busy. Each method makes up to the given number of attempts. On
 * three specific COM error codes it sleeps and tries again; on any other COM error it stops and
 * records the message and stack trace. The outcome is reported through the shared static
 * LastError, which every call resets first, so it must be read before the next call. The short
 * overloads use the public static defaults of 10 attempts and 1000 ms.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Threading;

namespace SPAInternal
{
    public class ExcelUtils
    {
        private object missing = System.Type.Missing;
        /// <summary>
        /// Changing these static defaults affects every later call through the short overloads,
        /// anywhere in the program.
        /// </summary>
        public static int defaultRetries = 10;
        public static int defaultDurationBetweenRetries = 1000;
        private static object otrue = true;
        private static object ofalse = false;

        public static Workbook TryOpenWorkbook(_Application app, string fileName)
        {
            return TryOpenWorkbook(app, fileName, defaultRetries, defaultDurationBetweenRetries);
        }

        public static Workbook TryOpenWorkbook(_Application app, string fileName,int retries, int durationBetweenRetries)
        {
            LastError = "";
            var missing = System.Type.Missing;
            var success = true;
            Workbook theWorkbook = null;
            if (!System.IO.File.Exists(fileName))
            {
                LastError = fileName + " could not be located";
                return null;
            }
            // The success flag really means "try again". It starts true, is cleared before each
            // attempt and is set again only by a retryable error, so a successful call or a
            // non-retryable error ends the loop on the next pass.
            for (int i = 0; i < retries; i++)
            {
                if (!success)
                    break;

                try
                {
                    success = false;
                    theWorkbook = app.Workbooks.Open(fileName, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // Only these codes are retried and any other COM error is final; exceptions
                    // that are not COMException are not caught here at all.
                    if (ex.ErrorCode == -2147417846 || ex.ErrorCode == -2147418111 || ex.ErrorCode == -2146777998)
                    {
                        Thread.Sleep(durationBetweenRetries);
                        success = true;
                    }
                    else
                    {
                        LastError = ex.Message + System.Environment.NewLine + ex.StackTrace;
                    }
                }

                // A retryable error on the final attempt is reported as a timeout. With the
                // defaults, that means ten failed tries and roughly ten seconds spent sleeping.
                if (success && i == retries-1)
                {
                    LastError = "Timed out waiting to open the workbook: " + fileName;
                }
            }

            // The result is null when the file is missing or every attempt failed, and LastError
            // says which. With zero or fewer retries nothing is tried, and LastError stays empty.
            return theWorkbook;
        }

        public static string TrySaveCopyAs(Workbook workbook, string fileName)
        {
            return TrySaveCopyAs(workbook, fileName, defaultRetries, defaultDurationBetweenRetries);
        }

        public static string TrySaveCopyAs(Workbook workbook, string fileName, int retries, int durationBetweenRetries)
        {
            LastError = "";
            var success = true;

            for (int i = 0; i < retries; i++)
            {
                if (!success)
                    break;

                try
                {
                    success = false;
                    workbook.SaveCopyAs(fileName);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    if (ex.ErrorCode == -2147417846 || ex.ErrorCode == -2147418111 || ex.ErrorCode == -2146777998)
                    {
                        Thread.Sleep(durationBetweenRetries);
                        success = true;
                    }
                    else
                    {
                        LastError = ex.Message + System.Environment.NewLine + ex.StackTrace;
                    }
                }
                if (success && i == retries - 1)
                {
                   LastError = "Timed out trying to save a workbook as : " + fileName;
                }
            }
            // An empty string means the copy was saved; otherwise the result is the error text or
            // the timeout message.
            return LastError;
        }

        public static string TryCloseWorkbook(Workbook workbook, bool saveChanges)
        {
            return TryCloseWorkbook(workbook, saveChanges, defaultRetries, defaultDurationBetweenRetries);
        }

        public static string TryCloseWorkbook(Workbook workbook, bool saveChanges, int retries, int durationBetweenRetries)
        {
            LastError = "";
            var missing = System.Type.Missing;
            var success = true;
            for (int i = 0; i < retries; i++)
            {
                if (!success)
                    break;

                try
                {
                    success = false;
                    // Close receives its save flag as an object, which the pre-boxed static values
                    // supply.
                    object save = saveChanges? otrue : ofalse;
                    workbook.Close(save, missing, missing);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    if (ex.ErrorCode == -2147417846 || ex.ErrorCode == -2147418111 || ex.ErrorCode == -2146777998)
                    {
                        Thread.Sleep(durationBetweenRetries);
                        success = true;
                    }
                    else
                    {
                        LastError = ex.Message + System.Environment.NewLine + ex.StackTrace;
                    }
                }
                if (success && i == retries - 1)
                {
                    LastError = "Timed out trying to close workbook";
                }
            }
            return LastError;
        }

        public static string LastError = "";
    }
}
