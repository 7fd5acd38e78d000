/*
 * Writes a shortcut file holding the target path's length, a '#', and the quoted path. For
 * example, C:\a.exe is written as 8#"C:\a.exe". Any exception is caught and reported as false
 * rather than thrown.
 */
using System;
using System.IO;

namespace PelmeDor.Mobile.Common
{
    public class ShortcutHelper
    {
        public static bool CreateShortcut(string targetPath, string shortcutPath)
        {
            try
            {
                String content = string.Format("{0}#\"{1}\"", targetPath.Length, targetPath);
                // FileMode.Create overwrites an existing shortcut at this path.
                using (FileStream fs = File.Open(shortcutPath, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(content);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
