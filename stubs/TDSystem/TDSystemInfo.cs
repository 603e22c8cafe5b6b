// Stand-in for the author's TDSystem library (facts about the running system): TDSystemInfo.
using System;
using System.IO;

namespace TDSystem
{
    public static class TDSystemInfo
    {
        /// <summary>True when the process runs with administrator rights (root: effective user id 0).</summary>
        public static bool IsAdmin
        {
            get
            {
                try
                {
                    foreach (string Line in File.ReadAllLines("/proc/self/status"))
                        if (Line.StartsWith("Uid:"))
                            return Line.Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries)[2] == "0";
                }
                catch (Exception)
                {
                }
                return Environment.UserName == "root";
            }
        }
    }
}
