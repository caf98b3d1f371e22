using System;
using System.Collections;
using System.IO;

namespace Infralution.Controls.VirtualTree.Samples.FolderTree
{
    /// <summary>
    /// The computer shown at the root of a FolderTree
    /// </summary>
    public class Computer
    {
        /// <summary>
        /// The name of the computer
        /// </summary>
        public string Name
        {
            get { return Environment.MachineName; }
        }

        /// <summary>
        /// The root folders of the computer's logical drives
        /// </summary>
        public IList Drives
        {
            get
            {
                ArrayList drives = new ArrayList();
                foreach (string drive in Environment.GetLogicalDrives())
                {
                    drives.Add(new DirectoryInfo(drive));
                }
                return drives;
            }
        }
    }
}
