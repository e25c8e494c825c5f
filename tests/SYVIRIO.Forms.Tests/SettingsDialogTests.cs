using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraTab;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Tests;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace SYVIRIO.Forms.Tests
{
    /// <summary>
    /// The settings dialog and categories on the settings database, whose settings name an update server (the
    /// update-server stand-in).
    /// </summary>
    public sealed class SettingsDialogTests : IDisposable
    {
        private readonly TestDatabase _database = new TestDatabase();
        private readonly string _wsusName = @"tmp\wsus-" + Guid.NewGuid().ToString("N");
        private readonly string _siteName = "settings-" + Guid.NewGuid().ToString("N") + ".site.local";

        public SettingsDialogTests()
        {
            new SettingsData { WsusServerName = _wsusName, WsusServerPort = 8530 }.SaveAsync(CancellationToken.None).GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            _database.Dispose();
            if (Directory.Exists(@"\\" + _wsusName))
                Directory.Delete(@"\\" + _wsusName, true);
        }

        /// <summary>
        /// The first run's wizard (no configuration options yet), opened through DialogPresenter: each page opens in
        /// turn, the languages page's choice is saved at Finish, and the next read of the settings returns it.
        /// </summary>
        [Fact]
        public void TheWizardOpensEachPageAndSavesTheLanguagesChoiceThatTheNextReadReturns()
        {
            File.Delete(new SettingsData().ConfigurationOptionsPath);
            ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
            site.SetSiteAndServer(_siteName);
            var pages = new List<string>();
            List<string> messages = Show(() => DialogPresenter.ShowSettingsDialog("pgGeneral", site), dialog =>
            {
                var tabs = (XtraTabControl)CveDialogTests.Find(dialog, "settingsTabControl");
                string page = tabs.Enabled && tabs.SelectedTabPage.Controls.Count > 0 ? tabs.SelectedTabPage.Controls[0].GetType().Name : null;
                if (page == null || page != pages.LastOrDefault())
                {
                    // A page is left once it has opened.
                    pages.AddRange(page == null ? new string[0] : new[] { page });
                    return;
                }

                if (page == "SettingsLanguages")
                    ((CheckEdit)CveDialogTests.Find(dialog, "rbLanguagesAll")).Checked = true;
                var finish = (Button)CveDialogTests.Find(dialog, "btnFinish");
                Button button = finish.Enabled ? finish : (Button)CveDialogTests.Find(dialog, "btnNext");
                dialog.BeginInvoke((Action)button.PerformClick);
            });

            SettingsData settings = SettingsDataFactory.GetSettingsForCurrentUserAsync(CancellationToken.None).GetAwaiter().GetResult();
            Assert.Empty(messages);
            Assert.Equal(new[] { "SettingsWelcome", "SettingsGeneral", "SettingsProxy", "SettingsLicense", "SettingsLanguages", "SettingsCatalogs", "SettingsVerify", "SettingsAbout" }, pages);
            Assert.Equal((LanguageDisplayOption.All, _wsusName), (settings.LanguageDisplayOption, settings.WsusServerName));
            Assert.True(File.Exists(settings.ConfigurationOptionsPath));
        }

        /// <summary>
        /// A second settings dialog, opened while the first is open, closes itself once it is shown.
        /// </summary>
        [Fact]
        public void ASecondSettingsDialogClosesItselfWhileTheFirstIsOpen()
        {
            ISccmConnection site = new SccmConnectionFactory().GetSccmConnection();
            site.SetSiteAndServer(_siteName);
            SettingsDialog second = null;
            bool secondClosed = false;
            List<string> messages = Show(() => DialogPresenter.ShowSettingsDialog("pgGeneral", site), dialog =>
            {
                if (second == null)
                {
                    second = new SettingsDialog("pgGeneral", site);
                    second.Show();
                    return;
                }

                secondClosed = second.IsDisposed || !second.Visible;
                dialog.BeginInvoke((Action)dialog.Close);
            });
            Ui.Run(() => second?.Dispose());

            Assert.Empty(messages);
            Assert.True(secondClosed);
        }

        /// <summary>
        /// Categories, opened by the console with its site connection, read the user's settings and reach their update
        /// server: the grid is filled, with no database or connection error.
        /// </summary>
        [Fact]
        public void CategoriesOpenPastTheDatabaseOnTheUpdateServerOfTheSettings()
        {
            bool filled = false;
            using (var connection = new WqlConnectionManager())
            {
                connection.Connect(_siteName);
                List<string> messages = Show(() =>
                {
                    using (var categories = new CategoriesDialog { ConnectionManager = connection })
                        categories.ShowDialog();
                }, dialog =>
                {
                    filled = ((GridControl)CveDialogTests.Find(dialog, "gridControl")).DataSource != null;
                    if (filled)
                        dialog.BeginInvoke((Action)dialog.Close);
                });
                Assert.Empty(messages);
            }

            Assert.True(filled);
        }

        /// <summary>
        /// Shows a dialog, stepping it on each tick; a message is read and answered (Exit where it asks to leave), and
        /// the dialog is closed after it or when two minutes have passed.
        /// </summary>
        private static List<string> Show(Action show, Action<Form> step)
        {
            var messages = new List<string>();
            Ui.Run(() =>
            {
                StateEventAggregator.InitDefault();
                var watch = Stopwatch.StartNew();
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form is Microsoft.ConfigurationManagement.AdminConsole.SmsCustomDialog && form.Visible);
                    Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form != dialog && form.Visible);
                    if (message != null)
                    {
                        List<Button> buttons = Ui.Descendants(message).OfType<Button>().ToList();
                        messages.Add(string.Join(" ", Ui.Descendants(message).Select(control => control.Text)));
                        (buttons.FirstOrDefault(button => button.Text == "Exit") ?? buttons.First()).PerformClick();
                        dialog?.BeginInvoke((Action)dialog.Close);
                    }
                    else if (dialog != null && watch.Elapsed > TimeSpan.FromMinutes(2))
                    {
                        dialog.BeginInvoke((Action)dialog.Close);
                    }
                    else if (dialog != null)
                    {
                        step(dialog);
                    }
                };
                timer.Start();
                show();
                timer.Dispose();
            });
            return messages;
        }
    }
}
