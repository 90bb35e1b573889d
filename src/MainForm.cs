/*
 * Runs a borderless, fixed-size window that shows saved accounts as a grid of portraits. Clicking
 * one shows that account's last-played hero: its equipment, stats and skills. All drawing happens
 * in MainForm_Paint, into an offscreen bitmap, and the athome and loading flags decide which page
 * it draws. MainForm_MouseUp hit-tests fixed pixel regions that must match the coordinates Paint
 * draws at. It loads data on the UI thread, so before each slow load it paints a loading message
 * directly, because no queued repaint can run in the meantime. The window is moved by dragging it,
 * through the MouseDown, MouseMove and MouseUp handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using static Diablo3Rank.Helper;

namespace Diablo3Rank
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Client coordinates of the press that began the current drag.
        /// </summary>
        Point oldMouseLocation;
        /// <summary>
        /// Form position at the start of the drag. Each move advances it, so it always holds where
        /// the form now stands.
        /// </summary>
        Point oldFormLocation;
        /// <summary>
        /// True between a mouse press and its release. MouseMove moves the window only while it is
        /// set, and MouseUp clears it even while a load is running.
        /// </summary>
        bool isDown = false;

        /// <summary>
        /// Account opened from the home grid. Paint reads its NickName for the loading message, so
        /// it is set before MouseUp forces that paint.
        /// </summary>
        Profile currentProfile = null;


        /// <summary>
        /// Hero shown on the hero page, filled in by PopulateHeroData. Paint, the slot methods, the
        /// skill click and the refresh path read it without a null check; only the item click
        /// checks it.
        /// </summary>
        Hero currentHero = null;

        /// <summary>
        /// Nickname drawn beside the back button on the hero page, copied from currentProfile when
        /// that profile is opened.
        /// </summary>
        string currentName = string.Empty;
        /// <summary>
        /// Set while data loads on the UI thread. MouseUp ignores clicks, and Paint draws a loading
        /// message instead of the page.
        /// </summary>
        bool loading = false;
        /// <summary>
        /// Profile strings from Helper.GetProfiles, read again on every paint. A portrait's
        /// position in the home grid is its index here, and MouseUp relies on that.
        /// </summary>
        List<string> profiles = null;
        /// <summary>
        /// Key of the most recently clicked item; lastitem keeps the key that was clicked before
        /// it.
        /// </summary>
        string curitem = "test";
        string lastitem = "";
        /// <summary>
        /// Point of the last item click, stored after its tooltip closes.
        /// </summary>
        Point curlocation = new Point(0, 0);
        /// <summary>
        /// Chooses the page: true for the account grid, false for the hero page. Most branches of
        /// MouseUp check it before acting.
        /// </summary>
        bool athome = true;

        public MainForm()
        {            
            InitializeComponent();
            // Any exception left uncaught reaches this handler, including those rethrown by the
            // load paths in MouseUp, and its message and stack trace are shown in a box.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            this.MouseDown += new MouseEventHandler(MainForm_MouseDown);
            this.MouseUp += new MouseEventHandler(MainForm_MouseUp);
            this.MouseMove += new MouseEventHandler(MainForm_MouseMove);
            // The SizeChanged handler pins the window at 1203 by 711 pixels, so every layout
            // number below can be fixed.
            this.SizeChanged += new EventHandler(MainForm_SizeChanged);
            // InitializeComponent autoscaled the size before the handler above was attached.
            this.Size = new Size(1203, 711);
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Each move shifts the stored form position by the cursor's distance from the press point,
        /// in client coordinates. Once the form has moved, the cursor sits back at that same client
        /// offset, so each event adds only the newest step. Dragging 5 px right moves
        /// oldFormLocation 5 px, and the next event measures from the press point again.
        /// </summary>
        void MainForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDown)
            {
                oldFormLocation.Offset(e.X - oldMouseLocation.X, e.Y - oldMouseLocation.Y);
                this.Location = oldFormLocation;
            }
        }

        /// <summary>
        /// Records both the cursor's client position and the form's screen position. MouseMove
        /// needs both to turn cursor motion into window motion.
        /// </summary>
        private void MainForm_MouseDown(object sender, MouseEventArgs e)
        {
            isDown = true;
            oldMouseLocation = e.Location;
            oldFormLocation = this.Location;
        }

        internal void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // An ExceptionObject that is not an Exception is passed over without a message.
            if (e.ExceptionObject is Exception)
            {
                Exception ex = e.ExceptionObject as Exception;
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "愚蠢的涅法雷姆");
            }
        }

        /// <summary>
        /// Builds the home page. It turns on double-buffered user painting, shows the loading
        /// message, populates each saved profile, then clears loading and repaints.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // UserPaint with AllPaintingInWmPaint skips the separate background erase, and
            // OptimizedDoubleBuffer buffers the output. Together with Paint's own bitmap, this
            // keeps each redraw from flickering.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            athome = true;
            loading = true;
            this.Cursor = Cursors.WaitCursor;
            // Load blocks the UI thread until the profiles are populated, so a queued Invalidate
            // would not be painted in time. Paint is instead called directly on a Graphics from
            // CreateGraphics, which shows the loading message at once.
            using (Graphics graphics = this.CreateGraphics())
                this.MainForm_Paint(this, new PaintEventArgs(graphics, this.ClientRectangle));
            profiles = Helper.GetProfiles();

            // With no saved profile, a sample account is added through Helper.AddProfile. The
            // local list is not fetched again here, but every Paint reads the profiles again.
            if (profiles.Count < 1)
                Helper.AddProfile("us", "sampleuser#1000", "示例玩家");
            // Each profile's information is populated while the wait cursor shows. The Profile
            // objects themselves are not kept.
            foreach (var p in profiles)
            {
                var profile = new Profile(p);
                profile.PopulateInformation();
            }
            loading = false;
            this.Cursor = Cursors.Default;
            // Queues a normal repaint, which draws the grid now that loading is false.
            this.Invalidate();
        }
        /// <summary>
        /// Any size change is undone. Assigning the size the form already has raises no further
        /// SizeChanged, so the handler does not recurse.
        /// </summary>
        void MainForm_SizeChanged(object sender, EventArgs e)
        {
            this.Size = new Size(1203, 711);
        }

        /// <summary>
        /// Hit-tests the release point against fixed regions in order, and only the first match
        /// acts. Each region mirrors where Paint draws the matching control. The drag ends first;
        /// while loading is set, every other action is skipped.
        /// </summary>
        private void MainForm_MouseUp(object sender, MouseEventArgs e)
        {
            isDown = false;
            if(loading)
                return;
            var clickX = e.X;
            var clickY = e.Y;
            // Home grid: portraits start at (32, 210) in columns 180 px wide and rows 200 px tall,
            // and the y limit of 610 keeps row at 0 or 1. A release at (400, 450) gives column 368
            // / 180 = 2, row 240 / 200 = 1, and index 2 × 2 + 1 = 5, which opens the sixth profile
            // if there is one.
            if (clickX >= 32 && clickY>= 210 && clickY < 610 && athome)
            {
                var column = (clickX - 32) / 180;
                var row = (clickY - 210) / 200;
                var offset = 2 * column + row;
                // Cells past the end of the list, such as those right of the last portrait, do
                // nothing.
                if (offset < profiles.Count)
                {
                    Helper.WriteLog("click");
                    loading = true;
                    // athome is cleared before the forced paint, so that paint draws the hero-page
                    // header and the summoning message with currentProfile's nickname.
                    athome = false;
                    currentProfile = new Profile(profiles[offset]);
                    currentName = currentProfile.NickName;
                    this.Cursor = Cursors.WaitCursor;
                    // The same direct paint as in MainForm_Load, since the loads below block the
                    // UI thread.
                    using (Graphics graphics = this.CreateGraphics())
                        this.MainForm_Paint(this, new PaintEventArgs(graphics, this.ClientRectangle));
                    Helper.WriteLog("draw end");
                    try
                    {
                        // The steps run in this order because the hero comes from the populated
                        // profile. If LastPlayedHero is null, calling PopulateHeroData throws, and
                        // control goes to the catch below.
                        currentProfile.PopulateInformation();
                        currentHero = currentProfile.LastPlayedHero;
                        currentHero.PopulateHeroData();
                        Helper.WriteLog("data end");
                    }
                    catch
                    {
                        // A hero that failed to load can't be drawn, so the home page comes back
                        // and the error goes on to the error box.
                        athome = true;
                        throw;
                    }
                    finally
                    {
                        // Cleared on failure too, or every later click would be ignored.
                        loading = false;
                        this.Cursor = Cursors.Default;
                        this.Invalidate();
                    }
                    Helper.WriteLog("redraw");
                }
            }
            else if (clickX >= 24 && clickY >= 36 && clickX <= 88 && clickY <= 100 && !athome)
            {
                athome = true;
                this.Invalidate();
            }
            else if (clickX >= this.Width - 48 && clickX <= this.Width && clickY <= 48)
            {
                Application.Exit();
            }
            else if (clickX <= 310 && clickY >= 132 && !athome && clickY < this.Height - 64)
            {
                if (null == currentHero)
                    return;
                // Item rectangles are stored relative to the hero background, which Paint draws at
                // y 132, so 132 is added to their Y. A rectangle at Y 200 with height 118 answers
                // clicks from y 332 to 450.
                var dict = currentHero.ItemList;
                foreach (var key in dict.Keys)
                {
                    var item = dict[key];
                    if (clickX >= item.ImageRectangle.X && clickX <= item.ImageRectangle.X + item.ImageRectangle.Width &&
                        clickY >= item.ImageRectangle.Y + 132 && clickY <= item.ImageRectangle.Y + item.ImageRectangle.Height + 132)
                    {
                        // The tooltip is modal, so curlocation is stored only after it closes. If
                        // rectangles overlap, the loop opens one tooltip for each of them in turn.
                        lastitem = curitem;
                        curitem = key;
                        using (var tooltip = new TooltipForm(currentHero.GetTooltip(key)))
                            tooltip.ShowDialog();
                        curlocation = new Point(clickX, clickY);
                    }
                }
            }
            else if (clickX >= 320 && clickX < 1140 && clickY >= 16 && clickY <= 120 && !athome)
            {
                // Only clicks over the skill columns, from x 320 to 1140 where the third passive's
                // ends, open a tooltip.
                // The six active skills sit in three columns of 160 px from x 320, with two rows
                // of 56 px from y 20, using the same 2 × column + row index as the icons drawn in
                // MainForm_Paint. A click at (500, 90) gives column 1 and row 1, so skill 3.
                if (clickX < 840)
                {
                    var column = (clickX - 320) / 160;
                    var row = (clickY - 20) / 56;
                    var offset = 2 * column + row;
                    using (var tooltip = new TooltipForm(currentHero.SkillList[offset]))
                        tooltip.ShowDialog();
                }
                else
                {
                    // Passives sit in 100 px columns from x 840, and x below 1140 keeps the result
                    // between 0 and 2, which maps to SkillList indexes 6 to 8. A click at x 1000
                    // gives 160 / 100 = 1, so SkillList[7].
                    var offset = (clickX - 840) / 100;
                    using (var tooltip = new TooltipForm(currentHero.SkillList[offset + 6]))
                        tooltip.ShowDialog();
                }
            }
            else if (clickX >= this.Width - 64 && clickY >= this.Height - 64)
            {
                if (athome)
                {
                    // The editor gets a freshly read profile list. After it closes, the repaint
                    // reads the profiles again, so edits appear in the grid.
                    using (var editor = new ProfileEditForm(Helper.GetProfiles()))
                        editor.ShowDialog();
                    this.Invalidate();
                }
                else
                {
                    // Refresh follows the same pattern as opening a hero: set the flag, paint the
                    // loading message directly, load, then clear the flag and repaint in finally.
                    loading = true;
                    this.Cursor = Cursors.WaitCursor;
                    using (Graphics graphics = this.CreateGraphics())
                        this.MainForm_Paint(this, new PaintEventArgs(graphics, this.ClientRectangle));
                    try
                    {
                        currentHero.Refresh();
                    }
                    catch
                    {
                        // As when opening it: a hero that failed to reload goes back home.
                        athome = true;
                        throw;
                    }
                    finally
                    {
                        loading = false;
                        this.Cursor = Cursors.Default;
                        this.Invalidate();
                    }
                }
            }
            else if (clickX <= 56 && clickX >= 16 && clickY >= (this.Height - 64) && athome)
            {
                using (var about = new AboutForm())
                    about.ShowDialog();
            }
        }

        /// <summary>
        /// Draws everything into a bitmap the size of the form, then copies it to the target in one
        /// call. One of four pages is drawn: the home grid, the home loading message, the hero
        /// summoning message, or the full hero page. MouseUp also calls it directly while data
        /// loads.
        /// </summary>
        private void MainForm_Paint(object sender, PaintEventArgs e)
        {
            // Read on each paint, so additions from the editor or from MainForm_Load appear, and
            // MouseUp's grid indexes match what was last drawn.
            profiles = Helper.GetProfiles();

            Graphics g = e.Graphics;
            // A Bitmap cannot be created with a zero width or height, so a collapsed window paints
            // nothing.
            if (this.Width < 1 || this.Height < 1)
                return;
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            using (var offgc = Graphics.FromImage(bitmap))
            {
                offgc.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                offgc.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                offgc.Clear(this.BackColor);
                // The background image is optional; without it, the form's BackColor shows
                // through.
                if (System.IO.File.Exists(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images", "background.jpg")))
                {
                    using(var back = Image.FromFile(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images", "background.jpg")))
                    {
                        offgc.DrawImage(back, 0, 0, this.Width, this.Height);
                    }
                }
                using (var font = new Font("SimSun", 24))
                {
                    // Close mark, drawn inside the region that MouseUp treats as close.
                    offgc.DrawString("X", font, Brushes.Red, new PointF((this.Width - 36), 12));
                }
                if (athome)
                {
                    using (var headingFont = new Font("Palatino Linotype", 44, FontStyle.Bold))
                    {
                        offgc.DrawString("大菠萝3 狗熊榜", headingFont, Brushes.White, 322, 24);
                    }
                }
                else
                {
                    using (var nameFont = new Font("Palatino Linotype", 24, FontStyle.Bold))
                    {
                        offgc.DrawString(currentName, nameFont, Brushes.White, 124, 40);
                    }
                    using (var pen = new Pen(Color.White, 3))
                    {
                        // Back arrow: a circle with an arrowhead and a shaft, inside the square
                        // that MouseUp hit-tests for going home.
                        offgc.DrawEllipse(pen, new Rectangle(24, 36, 64, 64));
                        offgc.DrawLine(pen, 32, 68, 50, 48);
                        offgc.DrawLine(pen, 32, 68, 50, 88);
                        offgc.DrawLine(pen, 32, 68, 80, 68);
                    }
                }

                if (loading)
                {
                    if (athome)
                    {
                        using (var loadFont = new Font("Palatino Linotype", 44, FontStyle.Bold))
                        {
                            offgc.DrawString("努力加载中...", loadFont, Brushes.DarkOrange, 400, 320);
                        }
                    }
                    else
                    {
                        using (var loadFont = new Font("Palatino Linotype", 44, FontStyle.Bold))
                        {
                            // Centred across the window: x is half of the space left beside the
                            // measured text. currentProfile must already be set, as it is on both
                            // paths that paint while loading on the hero page.
                            var lstr = "正在召唤" + currentProfile.NickName + "...";
                            var size = offgc.MeasureString(lstr, loadFont);
                            offgc.DrawString(lstr, loadFont, Brushes.DarkOrange, (this.Width - size.Width) / 2, 320);
                        }
                    }
                }
                else
                {
                    if (athome)
                    {
                        int i = 0;
                        foreach (var p in profiles)
                        {
                            var profile = new Profile(p);
                            // A Profile is built and populated for each saved string, so this work
                            // runs again on every repaint of the home page.
                            profile.PopulateInformation();
                            // The portrait positions must match the hit grid in MainForm_MouseUp:
                            // index i goes to column i / 2 at 180 px and row i % 2 at 200 px.
                            // Index 3 lands at (212, 410). An account with no hero, or whose summary
                            // could not be downloaded, shows its nickname alone.
                            if (profile.LastPlayedHero != null)
                                offgc.DrawImage(profile.LastPlayedHero.HeadPicture, new Point(32 + 180 * (i / 2), 210 + 200 * (i % 2)));
                            using (var cnFont = new Font("SimSun", 16))
                            {
                                // The nickname is centred in a 100 px cell: x adds (100 − width) /
                                // 2, so a name 60 px wide starts 20 px into the cell. Row 0 draws
                                // at y 330 and row 1 at y 540.
                                var size = offgc.MeasureString(profile.NickName, cnFont);
                                offgc.DrawString(profile.NickName, cnFont, Brushes.White,
                                   new Point(32 + 180 * (i / 2) + (100 - (int)size.Width) / 2, 330 + 210 * (i % 2)));
                            }
                            i++;
                        }
                        using (var plusFont = new Font("SimSun", 28))
                        {
                            // These glyphs sit in the bottom corners that MouseUp maps to the
                            // about box and the profile editor.
                            offgc.DrawString("?", plusFont, Brushes.White, new Point(24, this.Height - 56));
                            offgc.DrawString("+", plusFont, Brushes.White, new Point(this.Width - 56, this.Height - 56));
                        }
                    }
                    else
                    {
                        // The stats panel image fills x 300 to 1208 and y 132 to 709. basic.png
                        // must exist, or Image.FromFile throws and the page cannot paint.
                        using (var basicPic = Image.FromFile(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images", "basic.png")))
                        {
                            offgc.DrawImage(basicPic, 300, 132, 908, 577);
                        }
                        // The hero background is drawn at its own size from y 132, the origin that
                        // MouseUp adds to the item rectangles.
                        offgc.DrawImage(currentHero.Background, new Rectangle(0, 132, currentHero.Background.Width, currentHero.Background.Height));
                        using (var cnFont1 = new Font("SimSun", 16))
                        {
                            // The level line and the name are centred in the left 340 px: x = (340
                            // − width) / 2.
                            var size = offgc.MeasureString(currentHero.LevelDescription, cnFont1);
                            offgc.DrawString(currentHero.LevelDescription, cnFont1, Brushes.White, new PointF((340 - size.Width) / 2, 156));
                        }
                        using (var cnFont2 = new Font("Palatino Linotype", 28, FontStyle.Bold))
                        {
                            var size = offgc.MeasureString(currentHero.Name, cnFont2);
                            offgc.DrawString(currentHero.Name, cnFont2, Brushes.White, new PointF((340 - size.Width) / 2, 188));
                        }

                        // The slot methods run in a fixed order, each drawing its slot and its
                        // socket gems. The count passed along ends as the socket count of the last
                        // slot that holds an item, or 0 if none does.
                        var count = 0;
                        count = DrawHead(offgc);
                        count = DrawTorso(offgc, count);
                        count = DrawShoulders(offgc, count);
                        count = DrawNeck(offgc, count);
                        count = DrawHands(offgc, count);
                        count = DrawBracers(offgc, count);
                        count = DrawWaist(offgc, count);
                        count = DrawLeftFinger(offgc, count);
                        count = DrawRightFinger(offgc, count);
                        count = DrawMainHand(offgc, count);
                        count = DrawLegs(offgc, count);
                        count = DrawFeet(offgc, count);
                        count = DrawOffHand(offgc, count);

                        // Origin of the stats panel; every title, label and value below is placed
                        // as an offset from (310, 132).
                        var oleft = 310;
                        var otop = 132;
                        using (var titleFont = new Font("SimSun", 24, FontStyle.Bold))
                        {
                            // Section titles, each underlined 250 px wide with a white line and a
                            // darker line one pixel below it.
                            offgc.DrawString("基本", titleFont, Brushes.White, 11 + oleft, 18 + otop);
                            offgc.DrawLine(Pens.White, 18 + oleft, 61 + otop, 18 + oleft + 250, 61 + otop);
                            offgc.DrawLine(Pens.Gray, 18 + oleft, 62 + otop, 18 + oleft + 250, 62 + otop);
                            offgc.DrawString("攻击", titleFont, Brushes.White, 11 + oleft, 346 + otop);
                            offgc.DrawLine(Pens.White, 18 + oleft, 390 + otop, 18 + oleft + 250, 390 + otop);
                            offgc.DrawLine(Pens.DarkGray, 18 + oleft, 391 + otop, 18 + oleft + 250, 391 + otop);
                            offgc.DrawString("防御", titleFont, Brushes.White, 309 + oleft, 18 + otop);
                            offgc.DrawLine(Pens.White, 316 + oleft, 61 + otop, 316 + oleft + 250, 61 + otop);
                            offgc.DrawLine(Pens.Gray, 316 + oleft, 62 + otop, 316 + oleft + 250, 62 + otop);
                            offgc.DrawString("生命", titleFont, Brushes.White, 604 + oleft, 18 + otop);
                            offgc.DrawLine(Pens.White, 611 + oleft, 61 + otop, 611 + oleft + 250, 61 + otop);
                            offgc.DrawLine(Pens.Gray, 611 + oleft, 62 + otop, 611 + oleft + 250, 62 + otop);
                            offgc.DrawString("人品", titleFont, Brushes.White, 604 + oleft, 261 + otop);
                            offgc.DrawLine(Pens.White, 611 + oleft, 305 + otop, 611 + oleft + 250, 305 + otop);
                            offgc.DrawLine(Pens.Gray, 611 + oleft, 306 + otop, 611 + oleft + 250, 306 + otop);
                        }
                        using (var subtitleFont = new Font("SimSun", 16, FontStyle.Bold))
                        {
                            // Labels sit in three columns at offsets 13, 311 and 605. Their values
                            // below are right-aligned in 122 by 27 boxes at 152, 449 and 743, on
                            // the same y as the label.
                            offgc.DrawString("力量", subtitleFont, Brushes.White, 13 + oleft, 79 + otop);
                            offgc.DrawString("体能", subtitleFont, Brushes.White, 13 + oleft, 121 + otop);
                            offgc.DrawString("智力", subtitleFont, Brushes.White, 13 + oleft, 163 + otop);
                            offgc.DrawString("敏捷", subtitleFont, Brushes.White, 13 + oleft, 206 + otop);
                            offgc.DrawString("护甲", subtitleFont, Brushes.White, 13 + oleft, 251 + otop);
                            offgc.DrawString("攻击值", subtitleFont, Brushes.White, 13 + oleft, 293 + otop);
                            offgc.DrawString("伤害加成", subtitleFont, Brushes.White, 13 + oleft, 409 + otop);
                            offgc.DrawString("攻速", subtitleFont, Brushes.White, 13 + oleft, 451 + otop);
                            offgc.DrawString("暴击概率", subtitleFont, Brushes.White, 13 + oleft, 493 + otop);
                            offgc.DrawString("暴击伤害", subtitleFont, Brushes.White, 13 + oleft, 531 + otop);
                            offgc.DrawString("格挡值", subtitleFont, Brushes.White, 311 + oleft, 79 + otop);
                            offgc.DrawString("格挡概率", subtitleFont, Brushes.White, 311 + oleft, 121 + otop);
                            offgc.DrawString("伤害减免", subtitleFont, Brushes.White, 311 + oleft, 163 + otop);
                            offgc.DrawString("物理抗性", subtitleFont, Brushes.White, 311 + oleft, 206 + otop);
                            offgc.DrawString("冰寒抗性", subtitleFont, Brushes.White, 311 + oleft, 251 + otop);
                            offgc.DrawString("火焰抗性", subtitleFont, Brushes.White, 311 + oleft, 293 + otop);
                            offgc.DrawString("电击抗性", subtitleFont, Brushes.White, 311 + oleft, 336 + otop);
                            offgc.DrawString("毒素抗性", subtitleFont, Brushes.White, 311 + oleft, 378 + otop);
                            offgc.DrawString("秘法抗性", subtitleFont, Brushes.White, 311 + oleft, 420 + otop);
                            offgc.DrawString("荆棘伤害", subtitleFont, Brushes.White, 311 + oleft, 458 + otop);
                            offgc.DrawString("生命值上限", subtitleFont, Brushes.White, 605 + oleft, 79 + otop);
                            offgc.DrawString("生命窃取", subtitleFont, Brushes.White, 605 + oleft, 121 + otop);
                            offgc.DrawString("击杀生命恢复", subtitleFont, Brushes.White, 605 + oleft, 163 + otop);
                            offgc.DrawString("击中生命恢复", subtitleFont, Brushes.White, 605 + oleft, 206 + otop);
                            offgc.DrawString("金币寻获率", subtitleFont, Brushes.White, 605 + oleft, 324 + otop);
                            offgc.DrawString("魔宝寻获率", subtitleFont, Brushes.White, 605 + oleft, 366 + otop);
                        }
                        using (var contFont = new Font("SimSun", 14, FontStyle.Bold))
                        {
                            using (var alignFar = new StringFormat())
                            {
                                // Far alignment places each number against its box's right edge,
                                // so numbers of different lengths line up.
                                alignFar.Alignment = StringAlignment.Far;
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.Strength), contFont, Brushes.White, new Rectangle(152 + oleft, 79 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.Vitality), contFont, Brushes.White, new Rectangle(152 + oleft, 121 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.Intelligence), contFont, Brushes.White, new Rectangle(152 + oleft, 163 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.Dexterity), contFont, Brushes.White, new Rectangle(152 + oleft, 206 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.Armor), contFont, Brushes.White, new Rectangle(152 + oleft, 251 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.Damage), contFont, Brushes.White, new Rectangle(152 + oleft, 293 + otop, 122, 27), alignFar);
                                // Fractions are scaled to percent with two decimals: a
                                // DamageIncrease of 0.125 shows as 12.50%.
                                offgc.DrawString(string.Format("{0:f2}%", currentHero.Stat.DamageIncrease * 100),
                                    contFont, Brushes.White, new Rectangle(152 + oleft, 409 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:f2}", currentHero.Stat.AttackSpeed), contFont, Brushes.White, new Rectangle(152 + oleft, 451 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:f2}%", currentHero.Stat.CritChance * 100),
                                    contFont, Brushes.White, new Rectangle(152 + oleft, 493 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:f2}%", currentHero.Stat.CritDamage * 100), contFont, Brushes.White, new Rectangle(152 + oleft, 531 + otop, 122, 27), alignFar);
                                // Block amount is shown as a min-max range with no number
                                // formatting.
                                offgc.DrawString(string.Format("{0}-{1}", currentHero.Stat.BlockAmountMin, currentHero.Stat.BlockAmountMax),
                                    contFont, Brushes.White, new Rectangle(449 + oleft, 79 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:f1}%", currentHero.Stat.BlockChance * 100), contFont, Brushes.White, new Rectangle(449 + oleft, 121 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:f2}%", currentHero.Stat.DamageReduction * 100), contFont, Brushes.White, new Rectangle(449 + oleft, 163 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.PhysicalResist), contFont, Brushes.White, new Rectangle(449 + oleft, 206 + otop, 122, 27), alignFar);
                                // Arcane resist is placed at y 420 to sit beside its label,
                                // although it is drawn before the cold resist line.
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.ArcaneResist), contFont, Brushes.White, new Rectangle(449 + oleft, 420 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.ColdResist), contFont, Brushes.White, new Rectangle(449 + oleft, 251 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.FireResist), contFont, Brushes.White, new Rectangle(449 + oleft, 293 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.LightningResist), contFont, Brushes.White, new Rectangle(449 + oleft, 336 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.PoisonResist), contFont, Brushes.White, new Rectangle(449 + oleft, 378 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.Thorns), contFont, Brushes.White, new Rectangle(449 + oleft, 458 + otop, 122, 27), alignFar);

                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.Life), contFont, Brushes.White, new Rectangle(743 + oleft, 79 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N2}%", currentHero.Stat.LifeSteal * 100), contFont, Brushes.White, new Rectangle(743 + oleft, 121 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.LifePerKill), contFont, Brushes.White, new Rectangle(743 + oleft, 163 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}", currentHero.Stat.LifeOnHit), contFont, Brushes.White, new Rectangle(743 + oleft, 206 + otop, 122, 27), alignFar);
                                // Gold and magic find are shown as whole percents: 0.25 shows as
                                // 25%.
                                offgc.DrawString(string.Format("{0:N0}%", currentHero.Stat.GoldFind * 100), contFont, Brushes.White, new Rectangle(743 + oleft, 323 + otop, 122, 27), alignFar);
                                offgc.DrawString(string.Format("{0:N0}%", currentHero.Stat.MagicFind * 100), contFont, Brushes.White, new Rectangle(743 + oleft, 365 + otop, 122, 27), alignFar);

                            }
                        }

                        // Six active skills: index k goes to column k / 2 at 160 px and row k % 2
                        // at 56 px, the layout that MouseUp inverts. k = 3 lands at (480, 76).
                        // Name and rune are drawn 52 px to the right of the icon, and skills with
                        // no icon are skipped.
                        for (var k = 0; k < 6; k++)
                        {
                            var skill = currentHero.SkillList[k];
                            if (!string.IsNullOrEmpty(skill.Icon))
                            {
                                using (var image = Image.FromFile(skill.IconPath))
                                {
                                    offgc.DrawImage(image, 320 + 160 * (k / 2), 20 + 56 * (k % 2));
                                    using (var sfont = new Font("SimSun", 9, FontStyle.Bold))
                                    {
                                        offgc.DrawString(skill.SkillName, sfont, Brushes.White, 372 + 160 * (k / 2), 24 + 56 * (k % 2));
                                        offgc.DrawString(skill.RuneName, sfont, Brushes.Gray, 372 + 160 * (k / 2), 48 + 56 * (k % 2));
                                    }
                                }

                            }
                        }
                        // Slots 6 to 8 are passives. Those with no icon are left blank; the others
                        // are drawn from their IconPath, which must exist on disk or Image.FromFile
                        // throws.
                        for (var k = 0; k < 3; k++)
                        {
                            var skill = currentHero.SkillList[k + 6];
                            if (string.IsNullOrEmpty(skill.Icon)) continue;
                            using (var image = Image.FromFile(skill.IconPath))
                            {
                                // Passive k sits at x 840 + 100 × k, matching MouseUp's 100 px
                                // columns. Its name starts 10 px left of the icon.
                                offgc.DrawImage(image, 840 + 100 * k, 38);
                                using (var sfont = new Font("SimSun", 9, FontStyle.Bold))
                                {
                                    offgc.DrawString(skill.SkillName, sfont, Brushes.White, 830 + 100 * k, 96);

                                }
                            }

                        }

                        using (var inFont = new Font("Webdings", 24, FontStyle.Bold | FontStyle.Italic))
                        {
                            // Glyph marking the corner where MouseUp refreshes the hero on the
                            // hero page.
                            offgc.DrawString("q", inFont, Brushes.DarkOrange, new Point(this.Width - 56, this.Height - 56));
                        }
                    }
                }
            }
            // The finished frame reaches the target in one draw. The bitmap is disposed by hand
            // because it is not in a using block.
            g.DrawImage(bitmap, new Point(0, 0));
            bitmap.Dispose();
        }

        /// <summary>
        /// Every slot method follows one pattern. A null border background means the slot is empty:
        /// nothing is drawn, and the incoming count is returned unchanged. Otherwise it draws the
        /// border, the background one pixel inside it, the item image, and the socket gems, then
        /// returns the number of sockets drawn.
        /// </summary>
        int DrawTorso(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["torso"];
            if (null != i)
            {
                // DrawRectangle takes a Pen, so the values in BorderBrushList are pens.
                g.DrawRectangle(currentHero.BorderBrushList["torso"], 116, 354, 84, 118);
                g.DrawImage(i, 117, 355, 83, 117);
                g.DrawImage(currentHero.ImageList["torso"], new Point(116, 332));
                count = 0;
                // Socket yields image file paths. Each file is opened, drawn and disposed on every
                // paint, stacked 32 px apart from y 364, so a second socket draws at y 396.
                foreach (var s in currentHero.ItemList["torso"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 142, 364 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Shoulders sit left of the torso; socket gems stack from (62, 320).
        /// </summary>
        int DrawShoulders(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["shoulders"];
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["shoulders"], 42, 307, 68, 90);
                g.DrawImage(i, 43, 308, 66, 88);
                g.DrawImage(currentHero.ImageList["shoulders"], new Point(46, 288));
                count = 0;
                foreach (var s in currentHero.ItemList["shoulders"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 62, 320 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Neck is a 58 px square right of the head; its item image overlaps the border, starting
        /// at (204, 326).
        /// </summary>
        int DrawNeck(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["neck"];
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["neck"], 206, 330, 58, 58);
                g.DrawImage(i, 207, 331, 56, 56);
                g.DrawImage(currentHero.ImageList["neck"], new Point(204, 326));
                count = 0;
                foreach (var s in currentHero.ItemList["neck"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 220, 358 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Hands sit at the far left below the shoulders; gems stack from (35, 424).
        /// </summary>
        int DrawHands(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["hands"];
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["hands"], 17, 408, 67, 88);
                g.DrawImage(i, 18, 409, 66, 86);
                g.DrawImage(currentHero.ImageList["hands"], new Point(19, 392));
                count = 0;
                foreach (var s in currentHero.ItemList["hands"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 35, 424 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Bracers mirror the hands on the right side; both gem stacks start at y 424.
        /// </summary>
        int DrawBracers(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["bracers"];
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["bracers"], 232, 406, 68, 90);
                g.DrawImage(i, 233, 407, 66, 88);
                g.DrawImage(currentHero.ImageList["bracers"], new Point(236, 392));
                count = 0;
                foreach (var s in currentHero.ItemList["bracers"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 252, 424 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Waist is a short, wide box under the torso; its single gem row starts at (144, 486).
        /// </summary>
        int DrawWaist(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["waist"];
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["waist"], 117, 474, 81, 36);
                g.DrawImage(i, 118, 475, 80, 35);
                g.DrawImage(currentHero.ImageList["waist"], new Point(128, 454));
                count = 0;
                foreach (var s in currentHero.ItemList["waist"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 144, 486 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Left finger is a 44 px square below the hands; its item image starts 8 px left of the
        /// border's left edge.
        /// </summary>
        int DrawLeftFinger(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["leftfinger"];
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["leftfinger"], 28, 505, 44, 44);
                g.DrawImage(i, 29, 506, 43, 43);
                g.DrawImage(currentHero.ImageList["leftfinger"], new Point(20, 496));
                count = 0;
                foreach (var s in currentHero.ItemList["leftfinger"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 36, 512 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Right finger mirrors the left one at x 244, with gems from (250, 512).
        /// </summary>
        int DrawRightFinger(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["rightfinger"];
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["rightfinger"], 244, 505, 44, 44);
                g.DrawImage(i, 245, 506, 43, 43);
                g.DrawImage(currentHero.ImageList["rightfinger"], new Point(234, 496));
                count = 0;
                foreach (var s in currentHero.ItemList["rightfinger"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 250, 512 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Main hand is the tall 72 by 128 box at the bottom left; gems stack from (35, 612).
        /// </summary>
        int DrawMainHand(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["mainhand"];
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["mainhand"], 16, 565, 72, 128);
                g.DrawImage(i, 17, 566, 71, 127);
                g.DrawImage(currentHero.ImageList["mainhand"], new Point(19, 564));
                count = 0;
                foreach (var s in currentHero.ItemList["mainhand"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 35, 612 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Feet sit at the bottom centre under the legs; gems stack from (142, 634).
        /// </summary>
        int DrawFeet(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["feet"];
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["feet"], 124, 603, 68, 90);
                g.DrawImage(i, 125, 604, 67, 89);
                g.DrawImage(currentHero.ImageList["feet"], new Point(126, 586));
                count = 0;
                foreach (var s in currentHero.ItemList["feet"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 142, 634 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Legs sit between the waist and the feet; gems stack from (142, 524).
        /// </summary>
        int DrawLegs(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["legs"];
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["legs"], 124, 512, 68, 88);
                g.DrawImage(i, 125, 513, 67, 87);
                g.DrawImage(currentHero.ImageList["legs"], new Point(126, 492));
                count = 0;
                foreach (var s in currentHero.ItemList["legs"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 142, 524 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Off hand mirrors the main hand at x 230, with gems from (249, 612).
        /// </summary>
        int DrawOffHand(Graphics g, int count)
        {
            Image i = currentHero.BorderBackgroundList["offhand"];
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["offhand"], 230, 565, 72, 128);
                g.DrawImage(i, 231, 566, 71, 127);
                g.DrawImage(currentHero.ImageList["offhand"], new Point(233, 564));
                count = 0;
                foreach (var s in currentHero.ItemList["offhand"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 249, 612 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Starts the slot chain, so it takes no count and begins from 0. An empty head slot
        /// returns 0.
        /// </summary>
        int DrawHead(Graphics g)
        {
            Image i = currentHero.BorderBackgroundList["head"];
            int count = 0;
            if (null != i)
            {
                g.DrawRectangle(currentHero.BorderBrushList["head"], 125, 287, 64, 64);
                g.DrawImage(i, 126, 288, 63, 63);
                g.DrawImage(currentHero.ImageList["head"], new Point(128, 256));
                count = 0;
                foreach (var s in currentHero.ItemList["head"].Socket)
                {
                    using (var image = Image.FromFile(s))
                    {
                        g.DrawImage(image, 144, 304 + 32 * count);
                        count++;
                    }
                }
            }
            return count;
        }        

    }
}
