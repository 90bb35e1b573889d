/*
 * Drives MainForm as a user would, by raising mouse events at window coordinates. It checks window
 * size, saved profiles, dialogs, closing and dragging. Window pumps messages after each action and
 * fails on any error routed to Application.ThreadException. Dialog catches a modal dialog opened
 * by a click and closes it so the click can return.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Diablo3Rank.Tests
{
    public class FormTests
    {
        /// <summary>
        /// MainForm with its mouse events raised as a person's would be. An error in a handler or
        /// a paint, which the message loop hands to Application.ThreadException, fails the test.
        /// </summary>
        class Window : MainForm
        {
            /// <summary>
            /// The field is static because the handler is registered once per process. Only the
            /// first error since the last reset is kept.
            /// </summary>
            static Exception failure;

            static Window()
            {
                Application.ThreadException += (s, e) => failure = failure ?? e.Exception;
            }

            public new void Show()
            {
                // The reset stops an earlier window's error from failing this one. DoEvents lets
                // the first paint run before the check.
                failure = null;
                base.Show();
                Application.DoEvents();
                Assert.Null(failure);
            }

            /// <summary>
            /// These call the protected handlers directly, so an exception thrown in them reaches
            /// the caller, not ThreadException.
            /// </summary>
            public void Press(int x, int y) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            public void DragTo(int x, int y) => OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
            public void ClickAt(int x, int y)
            {
                Press(x, y);
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                Application.DoEvents();
                Assert.Null(failure);
            }
        }

        /// <summary>
        /// Runs click and returns the dialog of type T it opened, closed again, or null.
        /// </summary>
        static T Dialog<T>(Action click) where T : Form
        {
            T found = null;
            // A Windows Forms timer ticks on the UI thread, so it still fires inside the modal
            // loop the click starts. If nothing opens, the click returns, the timer is disposed
            // and null comes back.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    found = Application.OpenForms.OfType<T>().FirstOrDefault();
                    if (found == null) return;
                    timer.Stop();
                    found.Close();
                };
                timer.Start();
                click();
            }
            return found;
        }

        static Window Start()
        {
            Window window = new Window();
            window.Show();
            return window;
        }

        [Fact]
        public void FirstStartSavesAndShowsTheSampleAccount()
        {
            string cache = Stand.Use();
            using (Window window = Start())
            {
                // The first start sizes the window 1203 by 711, saves the sample account as the
                // only profile and caches its reply.
                Assert.Equal(new Size(1203, 711), window.Size);
                Assert.Equal(new[] { "us,sampleuser#1000,示例玩家" }, Helper.GetProfiles());
                Assert.True(File.Exists(Path.Combine(cache, "sampleuser-1000.json")));
            }
        }

        [Fact]
        public void FirstStartWithoutTheServersShowsHomeAndStillCloses()
        {
            Stand.Use();
            Stand.Unreachable();
            // There is no using block, because clicking the cross disposes the window, even when
            // nothing could be loaded.
            Window window = Start();
            window.ClickAt(1190, 20);
            Assert.True(window.IsDisposed);
        }

        [Fact]
        public void PortraitOpensTheHeroPageWhoseTooltipsReloadAndArrowWork()
        {
            Stand.Use();
            using (Window window = Start())
            {
                // Opens the hero page from the first portrait. Three spots then open tooltips and
                // two do not.
                window.ClickAt(60, 260);
                Assert.NotNull(Dialog<TooltipForm>(() => window.ClickAt(150, 400)));
                Assert.NotNull(Dialog<TooltipForm>(() => window.ClickAt(500, 90)));
                Assert.NotNull(Dialog<TooltipForm>(() => window.ClickAt(1050, 60)));
                Assert.Null(Dialog<TooltipForm>(() => window.ClickAt(130, 50)));
                Assert.Null(Dialog<TooltipForm>(() => window.ClickAt(1145, 60)));
                // After the click at (1180, 690), the About spot does nothing until (50, 60) is
                // clicked. About then shows the window's title.
                window.ClickAt(1180, 690);
                Assert.Null(Dialog<AboutForm>(() => window.ClickAt(30, 690)));
                window.ClickAt(50, 60);
                Assert.Equal(window.Text, Dialog<AboutForm>(() => window.ClickAt(30, 690)).nameLabel.Text);
            }
        }

        [Fact]
        public void AHeroThatFailsToLoadGoesBackHomeWhereClicksWork()
        {
            Stand.Use();
            using (Window window = Start())
            {
                window.ClickAt(60, 260);
                // With the servers gone, loading throws straight out of ClickAt, yet the window
                // must end on the home page, where About still opens.
                Stand.Unreachable();
                Assert.Throws<Exception>(() => window.ClickAt(1180, 690));
                Assert.Throws<Exception>(() => window.ClickAt(60, 260));
                Assert.NotNull(Dialog<AboutForm>(() => window.ClickAt(30, 690)));
            }
        }

        [Fact]
        public void PlusOpensTheEditorWithTheSavedAccounts()
        {
            Stand.Use();
            using (Window window = Start())
            {
                ProfileEditForm editor = Dialog<ProfileEditForm>(() => window.ClickAt(1180, 690));
                Assert.Equal(new[] { "us,sampleuser#1000,示例玩家" }, editor.profileListBox.Items.Cast<string>());
            }
        }

        [Fact]
        public void EditorSavesAKnownAccountAndListsIt()
        {
            Stand.Use();
            // No MainForm runs here, so after Add both lists hold only the new account.
            using (ProfileEditForm editor = new ProfileEditForm(Helper.GetProfiles()))
            {
                editor.Show();
                editor.areaTextBox.Text = "eu";
                editor.tagTextBox.Text = "hunter#2000";
                editor.nickNameTextBox.Text = "猎手";
                editor.addButton.PerformClick();
                Assert.Equal(new[] { "eu,hunter#2000,猎手" }, Helper.GetProfiles());
                Assert.Equal(new[] { "eu,hunter#2000,猎手" }, editor.profileListBox.Items.Cast<string>());
            }
        }

        [Fact]
        public void CrossClosesTheWindow()
        {
            Stand.Use();
            Window window = Start();
            window.ClickAt(1190, 20);
            Assert.True(window.IsDisposed);
        }

        [Fact]
        public void DraggingMovesTheWindow()
        {
            Stand.Use();
            using (Window window = Start())
            {
                Point before = window.Location;
                window.Press(400, 300);
                window.DragTo(450, 330);
                // A press followed by a move of (50, 30) shifts the window by the same amount.
                Assert.Equal(new Point(before.X + 50, before.Y + 30), window.Location);
            }
        }
    }
}
