/*
 * Drives the main window and the settings dialog against a real BsmApp and checks their private
 * state, which it reaches through reflection by name. The tray test runs jobs against a FeedServer
 * and waits for their statuses before it refreshes the window. The dialog test opens the dialog
 * twice on one settings object to compare a cancelled close with an accepted one.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BSM.core;
using Xunit;

namespace BSM.Tests
{
    /// <summary>
    /// What the main window and the application settings dialog make of BsmApp's state.
    /// </summary>
    public class FormTests
    {
        /// <summary>
        /// Only finds private fields declared on the object's own runtime type; a wrong name makes
        /// GetField return null and the call throw NullReferenceException.
        /// </summary>
        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void TrayMenuListsThePinnedJobsInOrderAndTheIconKeyFollowsTheirStatusLetters()
        {
            using (FeedServer server = new FeedServer())
            using (AppFolder folder = new AppFolder())
            {
                server.Body = FeedServer.Atom("build #1 (unstable)", 10);
                folder.SaveJob("B", server.Url, 300, true, true, 5000);
                // The test expects A, polling port 1 of the loopback address, to end Red and B,
                // with its one unstable entry, to end Yellow. B is saved first, so the expected
                // menu order A, B does not follow save order.
                folder.SaveJob("A", "http://127.0.0.1:1/rssAll", 300, true, true);
                MainFrame frame = new MainFrame();
                BsmApp app = Field<BsmApp>(frame, "bsmApp");
                try
                {
                    Assert.True(AppFolder.WaitUntil(() => app.GetJobStatus("A").Code == Status.StatusCode.Red && app.GetJobStatus("B").Code == Status.StatusCode.Yellow));
                    // UpdateForm is private and is invoked directly so that the tray menu and icon
                    // reflect the statuses just reached before they are read.
                    frame.GetType().GetMethod("UpdateForm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frame, null);

                    List<ToolStripMenuItem> items = Field<List<ToolStripMenuItem>>(frame, "jobsOnTrayMenu");
                    Assert.Equal(new object[] { "A", "B" }, items.ConvertAll(item => item.Tag).ToArray());
                    Icon icon = Field<NotifyIcon>(frame, "tray").Icon;
                    // The key is R for A and Y for B in menu order, then two U; Assert.Same
                    // requires the very Icon stored under it.
                    Assert.Same(Field<Dictionary<string, Icon>>(frame, "trayIconList")["RYUU"], icon);
                }
                finally
                {
                    // This runs even when an assertion fails, and before the using blocks dispose
                    // the server and folder.
                    app.Close();
                    frame.Dispose();
                }
            }
        }

        [Fact]
        public void ConfigureApplicationClosedWithOkWritesTheChoicesAndWithCancelLeavesThem()
        {
            BsmApplicationSettings settings = new BsmApplicationSettings();

            Choose(settings, false, ActionOnClick.Configure, DialogResult.Cancel);
            Assert.True(settings.DisplayMessageOnError);
            Assert.Equal(ActionOnClick.Launch, settings.TrayActionOnClick);

            Choose(settings, false, ActionOnClick.Configure, DialogResult.OK);
            Assert.False(settings.DisplayMessageOnError);
            Assert.Equal(ActionOnClick.Configure, settings.TrayActionOnClick);
            Assert.Equal(ActionOnClick.Launch, settings.MainFormActionOnClick);
        }

        /// <summary>
        /// Opens the dialog on the settings, makes the choices in its controls and closes it.
        /// </summary>
        private static void Choose(BsmApplicationSettings settings, bool displayOnError, ActionOnClick trayAction, DialogResult result)
        {
            ConfigureBsmFrame frame = new ConfigureBsmFrame(settings, FormStartPosition.CenterScreen);
            frame.Show();
            Field<CheckBox>(frame, "chkDisplayErrorMessage").Checked = displayOnError;
            // The cast assumes the combo lists its items in the order of ActionOnClick's values.
            Field<ComboBox>(frame, "cmbTrayActionOnClick").SelectedIndex = (int)trayAction;
            frame.DialogResult = result;
            frame.Close();
        }
    }
}
