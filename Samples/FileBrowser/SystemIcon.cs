using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infralution.Controls.VirtualTree.Samples
{
    /// <summary>
    /// Gives the icons of files and folders, at the small or large size
    /// </summary>
    public class SystemIcon
    {
        /// <summary>
        /// The size of an icon: Small is 16x16, Large 32x32
        /// </summary>
        public enum IconSize
        {
            Small,
            Large
        }

        // icons already made, by path (or folder state) and size
        private static Dictionary<string, Icon> _icons = new Dictionary<string, Icon>();

        /// <summary>
        /// Get the icon this platform associates with a file
        /// </summary>
        /// <param name="path">The path of the file</param>
        /// <param name="size">The size of icon wanted</param>
        /// <param name="linkOverlay">True to mark links; this platform's icons have no overlay</param>
        public static Icon GetFileIcon(string path, IconSize size, bool linkOverlay)
        {
            return GetIcon(path, size, delegate { return Icon.ExtractAssociatedIcon(path); });
        }

        /// <summary>
        /// Get the icon of a closed or open folder (placeholder art, the same for every folder)
        /// </summary>
        public static Icon GetFolderIcon(string path, IconSize size, bool open)
        {
            string name = open ? "FolderOpen.ico" : "FolderClosed.ico";
            return GetIcon(name, size, delegate { return new Icon(typeof(SystemIcon), name); });
        }

        private static Icon GetIcon(string key, IconSize size, Func<Icon> load)
        {
            Icon icon;
            key += size;
            if (!_icons.TryGetValue(key, out icon))
            {
                int pixels = (size == IconSize.Small) ? 16 : 32;
                icon = new Icon(load(), pixels, pixels);
                _icons[key] = icon;
            }
            return icon;
        }
    }
}
