// Stand-in for the AutoUpdater.NET package (Autoupdater.NET.Official), which the NuGet registry here does not serve.
// It holds only the members that LicenseApp calls.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace AutoUpdaterDotNET
{
    public class UpdateInfoEventArgs : EventArgs
    {
        public bool IsUpdateAvailable { get; set; }
    }

    public static class AutoUpdater
    {
        public static event Action<UpdateInfoEventArgs> CheckForUpdateEvent;

        // Reads the update XML at appCast in the background, <item><version>…</version><url>…</url></item>,
        // and tells the subscribed handler whether its version is newer than the running program's.
        // With no handler, a newer version is downloaded into the temp folder, started and the program exits.
        public static void Start(string appCast)
        {
            Task.Run(async () =>
            {
                using (HttpClient client = new HttpClient())
                {
                    XElement item = XElement.Parse(await client.GetStringAsync(appCast));
                    UpdateInfoEventArgs args = new UpdateInfoEventArgs
                    {
                        IsUpdateAvailable = Version.Parse(item.Element("version").Value.Trim()) > Assembly.GetEntryAssembly().GetName().Version
                    };

                    Action<UpdateInfoEventArgs> handler = CheckForUpdateEvent;
                    if (handler != null)
                    {
                        handler(args);
                    }
                    else if (args.IsUpdateAvailable)
                    {
                        Uri downloadUrl = new Uri(item.Element("url").Value.Trim());
                        string installer = Path.Combine(Path.GetTempPath(), Path.GetFileName(downloadUrl.LocalPath));
                        File.WriteAllBytes(installer, await client.GetByteArrayAsync(downloadUrl));
                        Process.Start(new ProcessStartInfo(installer) { UseShellExecute = true });
                        Environment.Exit(0);
                    }
                }
            });
        }
    }
}
