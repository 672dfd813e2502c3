/*
 * Installed browsers are recognised by their keys under HKLM (Mono's registry here).
 */
using System;
using Microsoft.Win32;
using PribeNex.Bibliothek;
using Xunit;

namespace AlvaVex.Tests
{
    public class BrowserErkennungTests
    {
        [Fact]
        public void Browser_WerdenAnIhremRegistrySchluesselErkannt()
        {
            // The form is constructed only after a fresh database has been prepared for this test.
            Umgebung.NeueDatenbank();
            using (var form = new CodeFragmentsBrowserForm())
            {
                // Each case pairs one registry path with the detection method expected to report
                // it, so covering another browser means adding one pair here.
                var faelle = new (string Schluessel, Func<bool> Erkannt)[]
                {
                    (@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\msedge.exe", form.IsEdgeInstalled),
                    (@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Google Chrome", form.IsChromeInstalled),
                    (@"SOFTWARE\Mozilla\Mozilla Firefox", form.IsFirefoxInstalled)
                };

                foreach (var fall in faelle)
                {
                    // Deleting first, with throwOnMissing false, makes the negative check
                    // independent of keys left on the machine or by an earlier run; detection must
                    // then report false.
                    Registry.LocalMachine.DeleteSubKeyTree(fall.Schluessel, false);
                    Assert.False(fall.Erkannt());
                    // CreateSubKey returns an open key, disposed at once because only the key's
                    // existence is checked.
                    Registry.LocalMachine.CreateSubKey(fall.Schluessel).Dispose();
                    try
                    {
                        Assert.True(fall.Erkannt());
                    }
                    finally
                    {
                        // The key is removed even when the positive assertion fails, so the next
                        // case and later runs start without it.
                        Registry.LocalMachine.DeleteSubKeyTree(fall.Schluessel, false);
                    }
                }
            }
        }
    }
}
