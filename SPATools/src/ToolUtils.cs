using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Interop.MSProject;
using MSProject = Microsoft.Office.Interop.MSProject;
using pculib;

namespace SPA.Tools
{
    /// <summary>
    /// Utility functions for manipluating a Microsoft Project MPP file.
    /// It uses the successor/predecessor relationships to create virtual successor/predecessor
    /// relationships between activities such as between summary activities and between activities
    /// whose connecting dependencies have been removed between our schedules
    /// </summary>
    class ToolUtils
    {
        private const int maxFileSize = 1000000000;
        private MSProject.Project project;
        private int totalNodes;
        private string appDataFolder = "";

        private Dictionary<string, List<string>> successors;
        private Dictionary<string, List<string>> predecessors;
        private int jobNumber;

        private long numWrites = 0;
        private TextReader reader;
        private int readerNumber;
        private string readerFilename;
        private TextWriter writer;
        private int writerNumber;
        private string writerFilename;

        // create tables
        private ArrayList summaries;
        private Dictionary<string, int> durations;
        private Dictionary<string, Task> tasks;
        private Dictionary<string, int> slackOf;
        private Dictionary<string, string> linkTypeTable;
        private Dictionary<string, int> linkLagTable;

        private bool excludeSummaries;

        /// <summary>
        /// Create an instance of the ToolUtils
        /// and initialize base values
        /// </summary>
        /// <param name="excludeSummaries">Should summaries be inclulded in graph?</param>
        public ToolUtils(bool excludeSummaries, string appDataFolder)
        {
            PCUtil pcUtil = new PCUtil();
            Microsoft.Office.Interop.MSProject.Application apl = pcUtil.LaunchProject();
            if (apl != null)
                project = apl.ActiveProject;
            this.excludeSummaries = excludeSummaries;
            this.appDataFolder = appDataFolder;

            Random random = new Random();
            jobNumber = random.Next(100000, 999999);          
        }

        /// <summary>
        /// Return the total number of relationships in all activities created
        /// by method buildSuccessors()
        /// </summary>
        public int TotalNodes
        {
            get { return totalNodes; }
        }

        /// <summary>
        /// Return the jobNumber of this run
        /// </summary>
        public int JobNumber
        {
            get { return jobNumber; }
        }

        /// <summary>
        /// Build the supporting tables
        /// </summary>
        public void buildData()
        {
            MSProject.Tasks tasks = (MSProject.Tasks)project.Tasks;

            // create tables
            summaries = new ArrayList();
            durations = new Dictionary<string, int>();
            this.tasks = new Dictionary<string, Task>();
            slackOf = new Dictionary<string, int>();
            linkTypeTable = new Dictionary<string, string>();
            linkLagTable = new Dictionary<string, int>();

            foreach (MSProject.Task task in tasks)
            {
                if (task != null && task.Subproject.Length <= 0)
                {
                    string taskUID = task.UniqueID.ToString();

                    if ((bool)task.Summary)
                    {
                        summaries.Add(taskUID);
                    }

                    durations.Add(taskUID, (int)task.Duration);
                    this.tasks.Add(taskUID, task);
                    slackOf.Add(taskUID, (int)task.TotalSlack);
                }
            }
        }

        /// <summary>
        /// Return whether or not this activity is a summary activity
        /// </summary>
        /// <param name="uid">unique id of activity</param>
        /// <returns>true if this is a summary activity otherwise false</returns>
        public bool isSummary(String uid)
        {
            return summaries.Contains(uid);
        }

        /// <summary>
        /// Return the length of this activity
        /// </summary>
        /// <param name="uid">unique id of activity</param>
        /// <returns>The length of this activity.</returns>
        public int duration(String uid)
        {
            return durations[uid];
        }

        /// <summary>
        /// Return the slack of this activity
        /// </summary>
        /// <param name="uid">unique id of activity</param>
        /// <returns>The slack of this activity.</returns>
        public int slack(String uid)
        {
            return slackOf[uid];
        }

        /// <summary>
        /// Return the MPP activity associated with this unique id. This
        /// permits the retrieval of ALL values not simply those placed in the
        /// supporting Hashtables
        /// </summary>
        /// <param name="uid">unique id of activity</param>
        /// <returns>The MPP activity associated with this unique id.</returns>
        public Task task(String uid)
        {
            return tasks[uid];
        }

        /// <summary>
        /// Return the link type between the specified activities
        /// (if any) between pred and succ in the format predUID/succUID
        /// </summary>
        /// <param name="pred"></param>
        /// <param name="succ"></param>
        /// <returns>The type of the link between pred and succ</returns>
        public string linkType(string pred, string succ)
        {
            string key = pred + "/" + succ;
            if (linkTypeTable.ContainsKey(key))
            {
                return linkTypeTable[key];
            }

            return "";
        }

        /// <summary>
        /// Return the link lag (in minutes) between the specified activities
        /// (if any) between pred and succ in the format predUID/succUID
        /// </summary>
        /// <param name="pred"></param>
        /// <param name="succ"></param>
        /// <returns>The lag in minutes between pred and succ</returns>
        public int linkLag(string pred, string succ)
        {
            string key = pred + "/" + succ;
            if (linkLagTable.ContainsKey(key))
            {
                return linkLagTable[key];
            }

            return 0;
        }

        /// <summary>
        /// This method is called to initially build the successors
        /// Hashtable which maps the Unique IDs of MSP activities
        /// to its successor Unique IDs (when used to build a virtual networkwhich
        /// are stored in an ArrayList.
        /// </summary>
        /// <returns>return successors Dictionary</returns>
        public Dictionary<string, List<string>> buildSuccessors()
        {
            totalNodes = 0;
            Dictionary<string, string> uniqueTable = new Dictionary<string, string>();
            successors = new Dictionary<string, List<string>>();

            MSProject.Tasks tasks = (MSProject.Tasks)project.Tasks;

            // when tasks unique id is not used as part of link
            // they refer to the dependency tag "ID"
            foreach (MSProject.Task task in tasks)
            {
                if (task != null && task.Subproject.Length <= 0 && !(bool)task.ExternalTask)
                {
                    uniqueTable.Add(task.Project + "\\" + task.ID, task.UniqueID.ToString());
                }
            }

            // Outer loop for searching MSP tasks - skip summaries and sub projects
            foreach (MSProject.Task task in tasks)
            {
                if (task != null && task.Subproject.Length <= 0)
                {
                    if (excludeSummaries && (bool)task.Summary) // skip summaries if excludeSummaries is set to true
                    { }
                    else
                    {
                        List<String> succ = new List<String>();

                        if (task.Successors.Length > 0)
                        {

                            char[] charArray = { ',' };
                            // Loop for each occurrence of successor found in the list
                            string[] array = task.Successors.Split(charArray);
                            foreach (string tag in array)
                            {
                                // check that task in list and not already added
                                // FS, SF etc
                                string linkType = getLinkType(tag);

                                int lag = getLinkLag(tag); // in minutes
                                if (tag.EndsWith("%"))
                                    lag = lag * (int)task.Duration / 100; // a share of this predecessor's duration

                                string succUID = trimDep(tag);

                                if (!succUID.Contains("\\"))
                                {
                                    succUID = task.Project + "\\" + succUID;
                                }
                                else if (tag.Contains("\\"))
                                {
                                    succUID = convertSuccessor(succUID);
                                }

                                if (uniqueTable.ContainsKey(succUID) && !succ.Contains(uniqueTable[succUID]))
                                {
                                    string succID = uniqueTable[succUID];
                                    linkTypeTable.Add(task.UniqueID.ToString() + "/" + succID, linkType);
                                    linkLagTable.Add(task.UniqueID.ToString() + "/" + succID, lag);

                                    if (excludeSummaries && isSummary(succID)) // skip summaries if excludeSummaries is set to true
                                    { }
                                    else
                                    {
                                        // Add task to list of successors found
                                        succ.Add(uniqueTable[succUID]);
                                    }
                                }
                            }
                        }

                        successors.Add(task.UniqueID.ToString(), succ);
                        totalNodes += 1;
                    }
                }
            }

            // return Hashtable with Unique IDs and its successor Unique IDs
            return successors;
        }

        /// <summary>
        /// Get the valid dep id from the MSP successor tag
        /// </summary>
        /// <param name="tag">tag read from MSP</param>
        /// <returns>return dep portion of tag</returns>
        private static String trimDep(String tag)
        {
            int startpos = 0;
            // check for project\dep tag and remove project

            int posStartDep = tag.LastIndexOf('\\');
            if (posStartDep >= 0)
            {
                startpos = posStartDep + 1;
            }

            // check for links
            int leng = tag.Length - 1;

            int posPlus = tag.IndexOf('+', startpos);
            if (posPlus >= 0)
            {
                leng = posPlus - 1;
            }

            int posMinus = tag.IndexOf('-', startpos);
            if (posMinus >= 0)
            {
                leng = posMinus - 1;
            }

            while (!char.IsNumber(tag[leng]))
                leng--;

            return tag.Substring(0, leng + 1);
        }

        /// <summary>
        /// Get the link type FS, FF, SF, SS from the MSP successor tag
        /// </summary>
        /// <param name="tag">tag read from MSP</param>
        /// <returns>return dep link type</returns>
        private static String getLinkType(String tag)
        {
            string linkType;
            int startpos = 0;
            // check for project\dep tag and remove project

            int posStartDep = tag.LastIndexOf('\\');
            if (posStartDep >= 0)
            {
                startpos = posStartDep + 1;
            }

            // check for links
            int leng = tag.Length - 1;

            int posPlus = tag.IndexOf('+', startpos);
            if (posPlus >= 0)
            {
                leng = posPlus - 1;
            }

            int posMinus = tag.IndexOf('-', startpos);
            if (posMinus >= 0)
            {
                leng = posMinus - 1;
            }

            if (char.IsNumber(tag[leng]))
            {
                linkType = "FS";
            }
            else
            {
                linkType = tag.Substring(leng - 1, 2);
            }

            return linkType;
        }

        /// <summary>
        /// Get the link lag in minutes from the MSP successor tag
        /// </summary>
        /// <param name="tag">tag read from MSP</param>
        /// <returns>return dep link type</returns>
        private static int getLinkLag(String tag)
        {
            double ret = 0;
            int convert = 0;

            try
            {
                int startpos = 0;
                // check for project\dep tag and remove project

                int posStartDep = tag.LastIndexOf('\\');
                if (posStartDep >= 0)
                {
                    startpos = posStartDep + 1;
                }

                // check for links
                int posPlus = tag.IndexOf('+', startpos);
                if (posPlus >= 0)
                {
                    startpos = posPlus;
                }

                int posMinus = tag.IndexOf('-', startpos);
                if (posMinus >= 0)
                {
                    startpos = posMinus;
                }

                if ((posPlus < 0) && (posMinus < 0))
                {
                    // no lag
                    return 0;
                }

                tag = tag.Substring(startpos);

                int space = tag.IndexOf(' ');
                string ld = "";
                string unit = "";
                if (space != -1)
                {
                    ld = tag.Substring(0, space);
                    unit = tag.Substring(space + 1);
                }
                else
                {
                    int ii = tag.Length - 1;
                    for (; ii > -1; ii--)
                    {
                        if (char.IsDigit(tag[ii]))
                        {
                            break;
                        }
                    }

                    unit = tag.Substring(ii + 1, tag.Length - ii - 1);
                    ld = tag.Substring(0, ii + 1);
                }

                switch (unit)
                {
                    case "h":
                    case "hr":
                    case "hrs":
                    case "hour":
                    case "hours":
                    case "ehr":
                    case "ehrs":
                        convert = 60;
                        break;
                    case "m":
                    case "min":
                    case "mins":
                    case "emin":
                    case "emins":
                        convert = 1;
                        break;

                    case "d":
                    case "day":
                    case "days":
                    case "ed":
                    case "edays":
                        convert = 8 * 60;
                        break;

                    case "w":
                    case "wk":
                    case "wks":
                    case "week":
                    case "weeks":
                    case "ewk":
                    case "ewks":
                        convert = 40 * 60; // 40 hours per week
                        break;

                    case "mo":
                    case "mon":
                    case "mons":
                        convert = 20 * 8 * 60; // 20 days per month
                        break;

                    case "%":
                        convert = 1;
                        break;

                    default:
                        break;
                }

                try
                {
                    ret = double.Parse(ld);
                }
                catch (Exception)
                {
                    ret = 0;
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return (int)Math.Round(ret * convert);
        }

        /// <summary>
        /// Convert tag with format project\ID\UID to format Project\UID
        /// where ID is the ID of an external subproject and UID is the activity id in the supporting subproject
        /// </summary>
        /// <param name="tag">tag to convert</param>
        /// <returns>Return the converted tag</returns>
        private static string convertSuccessor(string tag)
        {
            char[] delim1 = { '\\' };
            string[] partsArray;

            partsArray = tag.Split(delim1);

            int length = partsArray.Length;
            string part1 = partsArray[length - 2];
            string part2 = part1.Substring(0, part1.Length - 4);

            return part2 + "\\" + partsArray[length - 1];
        }

        /// <summary>
        /// This method is called to initially build the predecessors
        /// Hashtable which maps the Unique IDs of MSP activities
        /// to its predecessor Unique IDs (when used to build a virtual networkwhich
        /// are stored in an ArrayList.
        /// </summary>
        /// <returns>return predecessors Dictionary</returns>
        public Dictionary<string, List<string>> buildPredecessors()
        {
            // instantiate member Dictionary
            predecessors = new Dictionary<string, List<string>>();

            // loop through all entries in Dictionary
            foreach (string key in successors.Keys)
            {
                // retrieve ArrayList with successors for current task
                List<string> arraySuccessors = successors[key];

                // loop through all successors
                foreach (string successorKey in arraySuccessors)
                {
                    // add pred/succ relation
                    if (predecessors.ContainsKey(successorKey))
                    {
                        List<string> arrayPredecessors = predecessors[successorKey];
                        arrayPredecessors.Add(key);
                    }
                    else
                    {
                        List<string> arrayPredecessors = new List<string>();
                        arrayPredecessors.Add(key);
                        predecessors.Add(successorKey, arrayPredecessors);
                    }
                }
            }

            // return Hashtable with Unique IDs and its predecessor Unique IDs
            return predecessors;
        }

        /// <summary>
        /// Buffer write to /tmp file logical values rather than keeping them in 
        /// memory.
        /// </summary>
        /// <param name="str"></param>
        public void bufferedWriteLine(string str)
        {
            // create file if this is the first write
            if (writer == null)
            {
                writerFilename = appDataFolder + @"\job-" + jobNumber + "-" + writerNumber++ + ".dat";
                writer = new StreamWriter(writerFilename);
                readerFilename = writerFilename;

                FileStream fs = new FileStream(readerFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                reader = new StreamReader(fs);
            }

            // split file if detection is hit
            if (numWrites++ == 1000000)
            {
                FileInfo info = new FileInfo(writerFilename);
                long fileLength = info.Length;
                if (fileLength > maxFileSize) // if > 1 GB - close, rename, and re-open file
                {
                    writer.Close();
                    writer.Dispose();
                    writer = null;

                    GC.Collect();

                    writerFilename = appDataFolder + @"\job-" + jobNumber + "-" + writerNumber++ + ".dat";
                    writer = new StreamWriter(writerFilename);
                }

                numWrites = 0;
            }

            writer.WriteLine(str);
            writer.Flush();
        }

        /// <summary>
        /// Read from /tmp file a single line. Return null when
        /// all lines have been read
        /// </summary>
        /// <returns>a single line</returns>
        public string bufferedReadLine()
        {
            // create file if this is the first write
            if (reader == null)
            {
                writerFilename = appDataFolder + @"\job-" + jobNumber + "-" + writerNumber++ + ".dat";
                writer = new StreamWriter(writerFilename);
                readerFilename = writerFilename;

                FileStream fs = new FileStream(readerFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                reader = new StreamReader(fs);
            }

            // read a single line
            string str = reader.ReadLine();

            // when reach end of file, close and re-open for next rafare data
            if (str == null)
            {
                if (writerFilename == readerFilename) // file stream is also being used for writes
                {
                    writer.Close();
                    writer.Dispose();
                    writer = null;

                    GC.Collect();
                }

                reader.Close();
                reader.Dispose();
                reader = null;

                GC.Collect();

                System.IO.File.Delete(readerFilename);

                // open next
                readerFilename = appDataFolder + @"\job-" + jobNumber + "-" + ++readerNumber + ".dat";

                if (System.IO.File.Exists(readerFilename))
                {
                    FileStream fs = new FileStream(readerFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    reader = new StreamReader(fs);

                    // read a single line
                    str = reader.ReadLine();
                }
                else
                {
                    return null;
                }
            }

            return str;
        }
    }
}
