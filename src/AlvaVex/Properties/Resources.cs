/*
 * Typed access to the program's resources in Resources.resx; the tray icon is the blank
 * placeholder Leer.ico until real art exists.
 */
using System.Drawing;
using System.Resources;

namespace AlvaVex.Properties
{
    internal static class Resources
    {
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("AlvaVex.Properties.Resources", typeof(Resources).Assembly);

        internal static Icon MTrayIcon1 => (Icon)ResourceManager.GetObject("MTrayIcon1");
    }
}
