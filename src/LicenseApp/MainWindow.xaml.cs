/*
 * Shows a system ID derived from the machine, checks a license key against it, and looks for
 * application updates. The constructor computes the ID first, because both license checks hash it
 * together with the secret field. It then reads any saved key from license.txt and registers for
 * update results. Activation compares the typed key with the expected hash and, on a match, writes
 * it to license.txt so the next start finds it. An update result only reveals the update button,
 * and clicking that button unsubscribes the handler before starting the updater again.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using AutoUpdaterDotNET;

namespace LicenseApp
{
    public partial class MainWindow : Window
    {
        private string systemId;
        private string secretKey = "YOUR_SECRET_KEY";

        public MainWindow()
        {
            InitializeComponent();
            systemId = GenerateSystemId();
            SystemIdTextBox.Text = systemId;
            CheckIfActivated();
            CheckForUpdates();
        }

        /// <summary>
        /// Hashes the machine name plus the user name with SHA-256 and keeps the first 16 hex
        /// digits, so the ID is 16 uppercase characters and the same machine and user always give
        /// the same ID.
        /// </summary>
        private string GenerateSystemId()
        {
            string rawId = Environment.MachineName + Environment.UserName;
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hash = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(rawId));
                return BitConverter.ToString(hash).Replace("-", "").Substring(0, 16).ToUpper();
            }
        }

        /// <summary>
        /// The expected key is the full SHA-256 of systemId followed by secretKey, 64 uppercase hex
        /// digits, so systemId must already be set.
        /// </summary>
        private string GenerateLicenseKey()
        {
            string combined = systemId + secretKey;
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hash = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(combined));
                return BitConverter.ToString(hash).Replace("-", "").ToUpper();
            }
        }

        private void CopySystemId_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(SystemIdTextBox.Text);
            MessageBox.Show("System ID copied!", "Copied", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void Activate_Click(object sender, RoutedEventArgs e)
        {
            // Trim ignores surrounding spaces, but the comparison is case-sensitive, so a key
            // typed in lowercase is rejected.
            string inputKey = LicenseKeyTextBox.Text.Trim();
            string expectedKey = GenerateLicenseKey();

            if (inputKey == expectedKey)
            {
                // The path is relative, so the file is written to the current working directory.
                File.WriteAllText("license.txt", inputKey);
                StatusLabel.Content = "✔ Activated!";
            }
            else
            {
                StatusLabel.Content = "❌ Invalid License Key.";
            }
        }

        private void CheckIfActivated()
        {
            if (File.Exists("license.txt"))
            {
                // A saved key that no longer matches, such as one copied from another machine,
                // reports invalid rather than not activated.
                string content = File.ReadAllText("license.txt").Trim();
                if (content == GenerateLicenseKey())
                {
                    StatusLabel.Content = "✔ Activated!";
                }
                else
                {
                    StatusLabel.Content = "❌ License Invalid.";
                }
            }
            else
            {
                StatusLabel.Content = "🔒 Not Activated";
            }
        }

        private void CheckForUpdates()
        {
            AutoUpdater.CheckForUpdateEvent += AutoUpdaterOnCheckForUpdateEvent;
            AutoUpdater.Start("https://raw.githubusercontent.com/YourUsername/YourRepo/main/update.xml");
        }

        private void AutoUpdaterOnCheckForUpdateEvent(UpdateInfoEventArgs args)
        {
            if (args.IsUpdateAvailable)
            {
                // Dispatcher.Invoke runs the button changes on the window's UI thread.
                Dispatcher.Invoke(() =>
                {
                    UpdateButton.Visibility = Visibility.Visible;
                    UpdateButton.Content = "⚡ آپدیت موجود است!";
                    UpdateButton.Background = System.Windows.Media.Brushes.Orange;
                });
            }
        }

        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
            // With the handler removed, this second Start call is handled by AutoUpdater's
            // built-in dialog instead of only changing the button.
            AutoUpdater.CheckForUpdateEvent -= AutoUpdaterOnCheckForUpdateEvent;
            AutoUpdater.Start("https://raw.githubusercontent.com/YourUsername/YourRepo/main/update.xml");
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
