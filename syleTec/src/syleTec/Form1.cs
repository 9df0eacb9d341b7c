/*
 * Runs a borderless tray window that lists the disks found by hdCl.getDisks, with two table rows
 * per disk, and sends the chosen disks to sleep or wakes them through hdCl.sleepDisk and
 * hdCl.wakeDisk on four BackgroundWorkers. A click on button1, a row's Go button, a tray menu item
 * or a command-line mode first goes through updateDisks. updateDisks rebuilds hdCl.diskParamList
 * from the rows and writes it to DataFile.dat. Next, changeGUILock locks the window behind a
 * progress bar, and a worker starts. Each completion handler adjusts the tray menu, whose checked
 * disk items mark processed disks, then calls changeGUILock again to unlock.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace syleTec
{
    public unsafe partial class Form1 : Form
    {
        #region designerVariables
        /// <summary>
        /// Holds the designer components plus notifyIcon1, which the constructor adds;
        /// disposeComponents disposes them all from Dispose(true).
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ToolStripSeparator toolStripSeparator1;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem exitToolStripMenuItem1;
        /// <summary>
        /// Reassigned by btClick each time it creates a menu item for a disk, so it refers only to
        /// the last item created that way.
        /// </summary>
        private ToolStripMenuItem devToolStripMenuItem2;
        private Label label4;
        /// <summary>
        /// Its Name, not its text, holds the state "Sleep" or "Wake" that button1_Click, sleepBt
        /// and wakeBt branch on; changeGUILock sets the Name together with the matching image.
        /// </summary>
        private Button button1;
        private TableLayoutPanel tableLayoutPanel1;
        private ToolTip toolTip1;
        private Panel panel1;
        /// <summary>
        /// Created by deactivateForm for each locked run and disposed by activateForm, so it is
        /// null before the first run and disposed between runs; every caller tests both cases
        /// before use.
        /// </summary>
        private DorrilixProgressBar panel2;
        private Panel panel3;
        /// <summary>
        /// sleepWorker and wakeWorker process the whole list from an int start index, while the
        /// single workers process one menu item's disk; reportProgress tells the two kinds apart by
        /// which worker is busy.
        /// </summary>
        private BackgroundWorker sleepWorker;
        private BackgroundWorker wakeWorker;
        private BackgroundWorker sleepSingleWorker;
        private BackgroundWorker wakeSingleWorker;
        /// <summary>
        /// A one-pixel-high filler that Form1_Load places in the last table row; its presence in
        /// the table marks that Load has already run once.
        /// </summary>
        private Panel panel4;
        /// <summary>
        /// Drawn in place of the table's own vertical scrollbar, which is hidden; setScrollBar
        /// copies the table's scroll range into it and vScrollBar1_Scroll moves the table to its
        /// value.
        /// </summary>
        private VScrollBar vScrollBar1;
        private Image backImg;
        private Label label2;
        #endregion

        #region globalVariables
        /// <summary>
        /// Set by Form1_Load when any loaded disk is checked; it makes Load start a sleep run or a
        /// command-line run and makes Form1_Shown hide the window to the tray.
        /// </summary>
        private bool sleep;
        private Form cover;
        /// <summary>
        /// Last percentage computed by reportProgress. deactivateForm and
        /// notifyIcon1_MouseDoubleClick hand it to a newly created progress bar so the bar resumes
        /// where the run is; changeGUILock resets it to 0 on unlock.
        /// </summary>
        private int progress;
        /// <summary>
        /// Command-line bit flags; processParameters reads bits 0 to 4, and 0 means no command-line
        /// action at all.
        /// </summary>
        private ulong mode;
        /// <summary>
        /// Command-line disk path; when empty, sleepBt and wakeBt act on all disks through button1
        /// instead of one row.
        /// </summary>
        private String devicePath;
        /// <summary>
        /// Count of hdCl.diskParamList as the last updateDisks left it; it bounds the whole-list
        /// loop in processDisks and is the disk count that reportProgress divides by.
        /// </summary>
        private int diskParamListCount;
        /// <summary>
        /// Set by the Exit menu item; the wake completion then calls button1_Click again, which
        /// saves and quits once no disk item is left in the menu.
        /// </summary>
        private bool exit;
        /// <summary>
        /// Unmanaged Point allocated on the first left press and reused for later presses; null
        /// means no drag has begun yet, which Form1_MouseMove checks before moving the window.
        /// </summary>
        private Point* mouse_offset;
        private hdControl hdCl;
        private errorMSG1 errMsg;
        /// <summary>
        /// One-shot timer started by workerCompleted; removeBalloon stops it on its first tick, one
        /// second later.
        /// </summary>
        private Timer removeBalloonTip;
        #endregion

        #region nativeMethods
        /// <summary>
        /// Win32 SB_VERT: ShowScrollBar then acts on the vertical bar of the given window.
        /// </summary>
        private const int SB_VERT = 1;
        /// <summary>
        /// Win32 LOGPIXELSX index: GetDeviceCaps then returns the screen's horizontal dots per
        /// inch, which genCheckBox uses to pick the label font size.
        /// </summary>
        private const int LOGPIXELSX = 88;

        /// <summary>
        /// Used once in Form1_Load to hide the table's native vertical bar, because vScrollBar1 is
        /// drawn in its place.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);

        /// <summary>
        /// Called with IntPtr.Zero it returns the whole screen's device context, which must be
        /// handed back through ReleaseDC with the same window handle.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        #endregion


        /// <summary>
        /// Stores the disk controller and the command-line mode and path for Form1_Load and
        /// processParameters, builds the error dialog and the balloon timer, then the designer
        /// controls and the worker wiring.
        /// </summary>
        public Form1(hdControl hdCl, int mode, String devicePath)
        {
            this.hdCl = hdCl;
            this.mode = (ulong)mode;
            this.devicePath = devicePath;

            errMsg = new errorMSG1();

            // The timer is created and its tick wired here, but it stays off until workerCompleted
            // starts it after a run.
            removeBalloonTip = new Timer();
            removeBalloonTip.Enabled = false;
            removeBalloonTip.Tick += new System.EventHandler(this.removeBalloon);
            removeBalloonTip.Interval = 1000;

            progress = 0;
            // The workers must exist before InitializeBackgoundWorker attaches their events, and
            // notifyIcon1 before it can join the container.
            InitializeComponent();
            // Mono's NotifyIcon(IContainer) leaves the icon out of the container; added here, it is
            // disposed with the form, not by its finalizer after the X connection has closed.
            components.Add(notifyIcon1);

            // Black pixels of the resource image become transparent so the red BackColor shows
            // through them, and TransparencyKey red then makes those areas see-through, which
            // gives the borderless window its shape. activateForm and vScrollBar1_Scroll repeat
            // the same steps to restore this image.
            Bitmap backImg = ((System.Drawing.Bitmap)(new System.ComponentModel.ComponentResourceManager(typeof(Form1)).GetObject("$this.BackgroundImage")));
            backImg.MakeTransparent(Color.Black);
            BackgroundImage = backImg;

            TransparencyKey = Color.Red;

            InitializeBackgoundWorker();
            // The separator stays disabled for the life of the form; changeGUILock only toggles
            // whether it is visible.
            toolStripSeparator1.Enabled = false;
        }

        /// <summary>
        /// Called from Dispose(true) only; disposing the container also disposes notifyIcon1, which
        /// the constructor added to it.
        /// </summary>
        private void disposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Gives each of the four workers a DoWork method, a completion handler and reportProgress.
        /// The whole-list and single workers share DoWork methods, and processDisks tells them
        /// apart by whether the argument is a menu item (single run) or a boxed int start index
        /// (whole list).
        /// </summary>
        private void InitializeBackgoundWorker()
        {
            sleepWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(sleepWorker_Sleep);
            sleepWorker.RunWorkerCompleted +=
                new System.ComponentModel.RunWorkerCompletedEventHandler(sleepWorker_SleepWorkerCompleted);
            sleepWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(reportProgress);
            // ReportProgress throws unless WorkerReportsProgress is true, and processDisks reports
            // twice for every disk it handles.
            sleepWorker.WorkerReportsProgress = true;


            wakeWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(wakeWorker_Wake);
            wakeWorker.RunWorkerCompleted +=
                new System.ComponentModel.RunWorkerCompletedEventHandler(wakeWorker_WakeWorkerCompleted);
            wakeWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(reportProgress);
            wakeWorker.WorkerReportsProgress = true;


            sleepSingleWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(sleepWorker_Sleep);
            sleepSingleWorker.RunWorkerCompleted +=
                new System.ComponentModel.RunWorkerCompletedEventHandler(sleepSingleWorker_SleepSingleWorkerCompleted);
            sleepSingleWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(reportProgress);
            sleepSingleWorker.WorkerReportsProgress = true;


            wakeSingleWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(wakeWorker_Wake);
            wakeSingleWorker.RunWorkerCompleted +=
                new System.ComponentModel.RunWorkerCompletedEventHandler(wakeSingleWorker_WakeSingleWorkerCompleted);
            wakeSingleWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(reportProgress);
            wakeSingleWorker.WorkerReportsProgress = true;
        }

        /// <summary>
        /// DoWork of the all-disk and the single-disk sleep. The all-disk run gets the index 0 and
        /// goes up hdCl.diskParamList; a single run gets its disk's menu item, whose index in the
        /// menu is the disk's index in the list.
        /// </summary>
        private void sleepWorker_Sleep(object sender, DoWorkEventArgs e)
        {
            // The method group becomes the Func that processDisks applies to each diskParam; each
            // call returns an error, collected in the order the disks were processed.
            e.Result = processDisks((BackgroundWorker)sender, e.Argument, 1, hdCl.sleepDisk);
        }

        /// <summary>
        /// DoWork of the all-disk and the single-disk wake. The all-disk run gets the last index
        /// and goes down to 0.
        /// </summary>
        private void wakeWorker_Wake(object sender, DoWorkEventArgs e)
        {
            // Direction -1 walks the list backward, so a whole-list wake handles the disks in the
            // reverse of the whole-list sleep order.
            e.Result = processDisks((BackgroundWorker)sender, e.Argument, -1, hdCl.wakeDisk);
        }

        /// <summary>
        /// Reports two zero-based steps a disk, 2 * i before and 2 * i + direction after it, so
        /// that reportProgress reaches 100 with the last disk either way, and one disk 0 then 1.
        /// The worker thread shows nothing: the disk's item and the errors go back in the result.
        /// </summary>
        private Tuple<ToolStripMenuItem, List<error>> processDisks(BackgroundWorker worker, Object argument,
                                                                 int direction, Func<diskParam, error> action)
        {
            List<error> errors = new List<error>();
            // A menu item argument means a single run; for a whole-list run the cast yields null
            // and the argument is the boxed int start index.
            ToolStripMenuItem item = argument as ToolStripMenuItem;
            if (item != null)
            {
                worker.ReportProgress(0);
                // The item's position in the menu is used directly as the disk's index in
                // hdCl.diskParamList; btClick inserts items at the disk's list index and
                // updateDisks(-2) rebuilds the list from menu-item rows in row order, which this
                // lookup relies on.
                errors.Add(action(hdCl.diskParamList[contextMenuStrip1.Items.IndexOf(item)]));
                worker.ReportProgress(1);
            }
            else
            {
                // Walks from the start index while it stays between 0 and diskParamListCount - 1.
                // With three disks a sleep visits 0, 1, 2 and a wake started at 2 visits 2, 1, 0;
                // with an empty list the loop does not run and no errors are returned.
                for (int i = (int)argument; i >= 0 && i < diskParamListCount; i += direction)
                {
                    worker.ReportProgress(2 * i);
                    errors.Add(action(hdCl.diskParamList[i]));
                    worker.ReportProgress(2 * i + direction);
                }
            }
            // Item is null for a whole-list run, and workerCompleted uses that to unlock all disks
            // with -1.
            return Tuple.Create(item, errors);
        }

        private void sleepWorker_SleepWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Each slept disk gets a checked item before the separator, in hdCl.diskParamList
            // order, as updateDisks, btClick and changeGUILock find them.
            foreach (diskParam dp in hdCl.diskParamList)
            {
                // Menu text is the drive list, a space and the friendly name, with the device path
                // as tooltip; updateDisks, btClick and changeGUILock match items by exactly this
                // pair.
                ToolStripMenuItem newItem = new ToolStripMenuItem(arrayToStr(dp.drives) + " " + dp.friendlyName);
                newItem.ToolTipText = dp.devicePath;
                newItem.Checked = true;
                // Inserting at the separator's current index puts each new item after the items
                // just added, so menu order follows list order.
                contextMenuStrip1.Items.Insert(contextMenuStrip1.Items.IndexOf(toolStripSeparator1), newItem);
            }
            // The items are inserted before workerCompleted, so changeGUILock finds more than two
            // items and turns button1 into Wake.
            workerCompleted(e);
        }

        private void wakeWorker_WakeWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only the separator and Exit stay.
            while (contextMenuStrip1.Items.Count > 2)
            {
                // While more than two items remain, index 0 is always a disk item, since disk
                // items sit above the separator and Exit.
                contextMenuStrip1.Items.RemoveAt(0);
            }
            // The items are gone before workerCompleted runs, so changeGUILock sees two items,
            // hides the separator and resets button1 to Sleep.
            workerCompleted(e);
            // With no disk item left, button1_Click saves the settings and ends.
            if (exit == true)
            {
                button1_Click(null, null);
            }
        }

        /// <summary>
        /// Checks the slept disk's item, so a later click on the item wakes the disk and
        /// changeGUILock treats its row as asleep.
        /// </summary>
        private void sleepSingleWorker_SleepSingleWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((Tuple<ToolStripMenuItem, List<error>>)e.Result).Item1.Checked = true;
            workerCompleted(e);
        }

        /// <summary>
        /// Unchecks the item instead of removing it; a later click on the same item sleeps the disk
        /// again.
        /// </summary>
        private void wakeSingleWorker_WakeSingleWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((Tuple<ToolStripMenuItem, List<error>>)e.Result).Item1.Checked = false;
            workerCompleted(e);
        }

        /// <summary>
        /// Unlocks the GUI for all disks (-1) or for the single disk's index, lets the balloon go
        /// and shows the errors of the run.
        /// </summary>
        private void workerCompleted(RunWorkerCompletedEventArgs e)
        {
            Tuple<ToolStripMenuItem, List<error>> result = (Tuple<ToolStripMenuItem, List<error>>)e.Result;
            // The index is read from the menu at completion time, so it is the item's current
            // position, which changeGUILock uses as a list index.
            changeGUILock(result.Item1 == null ? -1 : contextMenuStrip1.Items.IndexOf(result.Item1));
            // The balloon shown when the run started is dropped one second later by removeBalloon.
            removeBalloonTip.Start();
            foreach (error err in result.Item2)
            {
                // Code 0 means success; each other error of the run goes to errMsg.showErrorMsg,
                // in the order the disks were processed.
                if (!err.errorCode.Equals(0))
                {
                    errMsg.showErrorMsg(err);
                }
            }
        }

        /* form init */

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.sleepWorker = new System.ComponentModel.BackgroundWorker();
            this.wakeWorker = new System.ComponentModel.BackgroundWorker();
            this.sleepSingleWorker = new System.ComponentModel.BackgroundWorker();
            this.wakeSingleWorker = new System.ComponentModel.BackgroundWorker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "syleTec";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.exitToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(94, 32);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(90, 6);
            this.toolStripSeparator1.Visible = false;
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Size = new System.Drawing.Size(93, 22);
            this.exitToolStripMenuItem1.Text = "Exit";
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Image = ((System.Drawing.Image)(resources.GetObject("label4.Image")));
            this.label4.Location = new System.Drawing.Point(474, 11);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(11, 9);
            this.label4.TabIndex = 7;
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
            this.label1.Location = new System.Drawing.Point(458, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 9);
            this.label1.TabIndex = 16;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.Transparent;
            this.button1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.button1.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = System.Drawing.Color.AliceBlue;
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Location = new System.Drawing.Point(104, 172);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(74, 21);
            this.button1.TabIndex = 1;
            this.toolTip1.SetToolTip(this.button1, "Sends selected hard disks to sleep or wakes them up by respecting selected settin" +
        "gs (resets settings when waking up hard disks)");
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Transparent;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(439, 1);
            this.panel4.TabIndex = 19;
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.ForeColor = System.Drawing.Color.Transparent;
            this.panel1.Location = new System.Drawing.Point(330, 36);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(75, 87);
            this.panel1.TabIndex = 20;
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Location = new System.Drawing.Point(472, 26);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(15, 136);
            this.vScrollBar1.TabIndex = 20;
            this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tableLayoutPanel1.BackgroundImage")));
            this.tableLayoutPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tableLayoutPanel1.ColumnCount = 10;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ForeColor = System.Drawing.Color.Blue;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(-2, 32);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.tableLayoutPanel1.MaximumSize = new System.Drawing.Size(0, 115);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(10, 0, 20, 0);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(30, 115);
            this.tableLayoutPanel1.TabIndex = 18;
            this.tableLayoutPanel1.Visible = false;
            this.tableLayoutPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.tableLayoutPanel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Courier New", 7.25F);
            this.label2.ForeColor = System.Drawing.Color.SteelBlue;
            this.label2.Location = new System.Drawing.Point(7, 184);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 14);
            this.label2.TabIndex = 21;
            this.label2.Text = "v. 0.4 Beta";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Red;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(500, 199);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.vScrollBar1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(500, 199);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "syleTec";
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Exit);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseWheel);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        
        /// <summary>
        /// While the error dialog is open, activating the main window brings the dialog forward
        /// instead.
        /// </summary>
        private void Form1_Activated(object sender, EventArgs e)
        {
            if (errMsg.Visible)
            {
                errMsg.Activate();
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Mono raises Load again each time the handle is recreated (ShowInTaskbar does that),
            // so the form loads once, as on .NET.
            if (tableLayoutPanel1.Controls.Contains(panel4))
            {
                return;
            }

            // The Name is the state flag for button1_Click; it starts as Sleep because no disk has
            // been processed yet.
            button1.Name = "Sleep";

            // Drops the designer's single row so disk rows start at row 0, which gives header rows
            // the even indices 0, 2, 4 that every row loop in this form steps through.
            tableLayoutPanel1.RowCount = 0;
            tableLayoutPanel1.RowStyles.Clear();

            // On a nonzero code the message is shown and loading goes on with whatever
            // diskParamList holds.
            error getDisksErr = hdCl.getDisks();
            if (!getDisksErr.errorCode.Equals(0))
            {
                errMsg.showErrorMsg(getDisksErr);
            }

            // Each disk adds a header row and a details row through genCheckBox; sleep ends true
            // when any saved disk is checked.
            foreach (diskParam dp in hdCl.diskParamList)
            {
                genCheckBox(dp.friendlyName, dp.devicePath, arrayToStr(dp.drives), dp.diskChecked, dp.offChecked,
                    dp.deactChecked, dp.sleepChecked, dp.timeout, dp.devInst);
                if (dp.diskChecked)
                {
                    sleep = true;
                }
            }

            // A closing zero-height row holds panel4. With n disks RowCount is then 2n + 1, which
            // is why the row loops stop at RowCount - 1.
            tableLayoutPanel1.RowCount = tableLayoutPanel1.RowCount + 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 0F));
            tableLayoutPanel1.Controls.Add(this.panel4, 0, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.SetColumnSpan(this.panel4, 11);
            // Centers the table horizontally: with the 500-pixel form and a 440-pixel table the
            // left edge is 250 - 220 = 30.
            tableLayoutPanel1.Location = new Point(this.Width / 2 - tableLayoutPanel1.Width / 2, tableLayoutPanel1.Location.Y);
            tableLayoutPanel1.Height = 125;
            SuspendLayout();
            // AutoScroll is turned on so the table computes its vertical range, the native bar is
            // hidden, and setScrollBar copies the range to vScrollBar1 before turning AutoScroll
            // off again.
            tableLayoutPanel1.AutoScroll = true;
            ShowScrollBar(tableLayoutPanel1.Handle, SB_VERT, false);
            setScrollBar();
            ResumeLayout(false);
            PerformLayout();
            // A command-line mode with a checked disk, or any command-line path, runs
            // processParameters and goes to the tray; a checked disk alone starts a sleep of all
            // checked disks; otherwise the window is shown normally.
            if ((mode != 0 && sleep) || !String.IsNullOrEmpty(devicePath))
            {
                // The table is made visible while processParameters clicks buttons inside it, and
                // hidden again right after.
                tableLayoutPanel1.Show();
                processParameters();
                // ShowInTaskbar comes first: Mono hangs recreating a minimized window in Load.
                this.ShowInTaskbar = false;
                this.WindowState = FormWindowState.Minimized;
                Hide();
                tableLayoutPanel1.Hide();
            }
            else if (sleep)
            {
                // ShowInTaskbar comes first: Mono hangs recreating a minimized window in Load.
                this.ShowInTaskbar = false;
                this.WindowState = FormWindowState.Minimized;
                Hide();
                tableLayoutPanel1.Hide();
                // button1.Name is Sleep here, so this call rebuilds the list from the checked rows
                // and starts sleepWorker.
                button1_Click(null, null);
            }
            else
            {
                this.WindowState = FormWindowState.Normal;
                this.ShowInTaskbar = true;
                this.Activate();
                this.Refresh();
                tableLayoutPanel1.Show();
            }
        }
        /// <summary>
        /// After a startup run the window is hidden to the tray once it has been shown, the same
        /// way label4 does it.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            if (sleep)
            {
                label4_Click(null, null);
            }
        }

        /// <summary>
        /// Returns false when the run must not start: when the dialog is answered with Cancel, or
        /// with Yes while the first call's code is not 0, in which case that error is shown once
        /// more. Any other answer, or no dialog for code -1, returns true.
        /// </summary>
        private Boolean checkPwrSchemeSpindown()
        {
            error pwrSchemeSpindownSetErr = hdCl.pwrSchemeSpindownSet();
            // A code of -1 shows no dialog. Any other code is shown so the user can answer. An
            // earlier dialog's answer is cleared first, so it is not taken for this one.
            errMsg.DialogResult = DialogResult.None;
            if (!pwrSchemeSpindownSetErr.errorCode.Equals(-1))
            {
                errMsg.showErrorMsg(pwrSchemeSpindownSetErr);
            }
            if (errMsg.DialogResult == DialogResult.Cancel)
            {
                return false;
            }
            else if (errMsg.DialogResult == DialogResult.Yes)
            {
                hdCl.pwrSchemeDeactivateSpindown();
                if (!pwrSchemeSpindownSetErr.errorCode.Equals(0))
                {
                    errMsg.showErrorMsg(pwrSchemeSpindownSetErr);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Branches on button1.Name and the exit flag. In the wake path the menu's disk items,
        /// Count minus the separator and Exit, decide what happens: with none left an exit saves
        /// and quits, otherwise all disks are woken from the last list index down. In the sleep
        /// path the list is rebuilt from the checked rows and slept from index 0 if it is not empty
        /// and the power-scheme check passes.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if ((button1.Name == "Wake") || exit == true)
            {
                if (contextMenuStrip1.Items.Count - 2 == 0)
                {
                    if (exit == true)
                    {
                        // Writes the current checked rows to DataFile.dat before the application
                        // quits.
                        updateDisks(-1);
                        Application.Exit();
                    }
                }
                else
                {
                    changeGUILock(-1);
                    notifyIcon1.ShowBalloonTip(30000, "syleTec - Wake drive(s) up", "Please wait for waking drive(s) up!",
                                        ToolTipIcon.Info);
                    // The wake path does not rebuild the list, so it wakes the disks in
                    // hdCl.diskParamList as the last updateDisks left it, starting at the last
                    // index.
                    wakeWorker.RunWorkerAsync(diskParamListCount - 1);
                }
            }
            else if (button1.Name == "Sleep")
            {
                // Counter -1 keeps every checked row plus every row that already has a menu item.
                updateDisks(-1);
                if (diskParamListCount != 0 && checkPwrSchemeSpindown())
                {
                    notifyIcon1.ShowBalloonTip(30000, "syleTec - Sleep drive(s)", "Please wait for sleeping drive(s)",
                                               ToolTipIcon.Info);
                    // Locking happens only after the power-scheme check, so a failed check leaves
                    // the window unlocked and no worker running.
                    changeGUILock(-1);
                    sleepWorker.RunWorkerAsync(0);
                }
            }
        }

        /// <summary>
        /// Handles disk items only: Exit runs its own Click handler and the separator has empty
        /// text. A checked item wakes its disk and an unchecked one sleeps it; both lock the GUI
        /// for the item's index and pass the item itself to a single worker.
        /// </summary>
        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if ((e.ClickedItem.Text != "Exit") && !(e.ClickedItem.Text).Equals(""))
            {
                // changeGUILock(index) reads hdCl.diskParamList[index], so this menu index has to
                // match the disk's list index.
                int index = contextMenuStrip1.Items.IndexOf(e.ClickedItem);
                if (((ToolStripMenuItem)e.ClickedItem).Checked)
                {
                    changeGUILock(index);
                    contextMenuStrip1.Close();
                    notifyIcon1.ShowBalloonTip(30000, "syleTec - Wake drive up",
                                               "Please wait for waking drive " + e.ClickedItem.Text + " up!",
                                               ToolTipIcon.Info);
                    wakeSingleWorker.RunWorkerAsync(e.ClickedItem as ToolStripMenuItem);
                }
                else
                {
                    contextMenuStrip1.Close();
                    // -2 equals no row index, so the list is rebuilt only from rows that have a
                    // menu item, this one included; list and menu positions then line up for
                    // changeGUILock and processDisks.
                    updateDisks(-2);
                    // If the check fails the menu keeps the item unchecked and nothing is locked
                    // or started.
                    if (checkPwrSchemeSpindown())
                    {
                        changeGUILock(index);
                        notifyIcon1.ShowBalloonTip(30000, "syleTec - Sleep drive",
                                                   "Please wait for sleeping drive " + e.ClickedItem.Text,
                                                   ToolTipIcon.Info);
                        sleepSingleWorker.RunWorkerAsync(e.ClickedItem as ToolStripMenuItem);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one disk's two table rows. The header row holds the disk box in column 0, the
        /// drive list in 1, the name in 2 and the details link; the details row, hidden at height
        /// 0, holds the Sleep, Offline, Deactivate and rollback boxes with their labels in columns
        /// 1 to 8 and the Go button in 9. Every other method finds these controls only by row and
        /// column, so this layout must stay as it is.
        /// </summary>
        private void genCheckBox(String diskName, String devicePath, String drive, Boolean diskChecked,
                                 Boolean offChecked, Boolean deactChecked, Boolean sleepChecked, String timerText, UInt32 devInst)
        {
            // Images come from syleTec.res in this assembly; the manager is disposed before the
            // method returns.
            ResourceManager rm = new ResourceManager("syleTec.res", this.GetType().Assembly);
            /* Controls */

            // Checkboxes
            dorrilixCheckBox chDisk = new dorrilixCheckBox((Image)rm.GetObject("disabled"),
                                                      Color.FromArgb(152, 160, 177));
            dorrilixCheckBox chSleep = new dorrilixCheckBox((Image)rm.GetObject("disabled"),
                                                      Color.FromArgb(152, 160, 177));
            dorrilixCheckBox chOff = new dorrilixCheckBox((Image)rm.GetObject("disabled"),
                                                      Color.FromArgb(152, 160, 177));
            dorrilixCheckBox chDeact = new dorrilixCheckBox((Image)rm.GetObject("disabled"),
                                                      Color.FromArgb(152, 160, 177));
            dorrilixCheckBox chRollback = new dorrilixCheckBox((Image)rm.GetObject("disabled"),
                                                      Color.FromArgb(152, 160, 177));

            // label_DiskName
            Label label_DiskName = new Label();

            // label_Drives
            Label label_Drives = new Label();

            // label_Sleep
            Label label_Sleep = new Label();

            // label_Offline
            Label label_Offline = new Label();

            // label_Deactivate
            Label label_Deactivate = new Label();

            // label_Timeout
            Label label_Timeout = new Label();

            // label_Rollback
            Label label_Rollback = new Label();

            // linkLabel_Details
            LinkLabel linkLabel_Details = new LinkLabel();

            // Textbox timerControl
            TextBox timerControl = new TextBox();

            // Go Button
            Button btGo = new Button();

            /* hook up move and down events to former control */
            label_DiskName.MouseMove += new MouseEventHandler(Form1_MouseMove);
            // Wiring the labels to the form's drag handlers lets a drag that starts on a label
            // move the borderless window like one on the form.
            label_DiskName.MouseDown += new MouseEventHandler(Form1_MouseDown);
            label_Drives.MouseMove += new MouseEventHandler(Form1_MouseMove);
            label_Drives.MouseDown += new MouseEventHandler(Form1_MouseDown);
            label_Sleep.MouseMove += new MouseEventHandler(Form1_MouseMove);
            label_Sleep.MouseDown += new MouseEventHandler(Form1_MouseDown);
            label_Offline.MouseMove += new MouseEventHandler(Form1_MouseMove);
            label_Offline.MouseDown += new MouseEventHandler(Form1_MouseDown);
            label_Deactivate.MouseMove += new MouseEventHandler(Form1_MouseMove);
            label_Deactivate.MouseDown += new MouseEventHandler(Form1_MouseDown);
            label_Timeout.MouseMove += new MouseEventHandler(Form1_MouseMove);
            label_Timeout.MouseDown += new MouseEventHandler(Form1_MouseDown);
            label_Rollback.MouseMove += new MouseEventHandler(Form1_MouseMove);
            label_Rollback.MouseDown += new MouseEventHandler(Form1_MouseDown);

            // add events
            chSleep.CheckedChanged += new EventHandler(checkedChangedMode);
            // All three mode boxes share checkedChangedMode, which recomputes which of them may
            // still change.
            chOff.CheckedChanged += new EventHandler(checkedChangedMode);
            chDeact.CheckedChanged += new EventHandler(checkedChangedMode);

            // btGo
            btGo.BackColor = Color.Transparent;
            btGo.Anchor = AnchorStyles.Right;
            btGo.BackgroundImageLayout = ImageLayout.Center;
            btGo.FlatAppearance.BorderColor = Color.FromArgb(64, 64, 64);
            btGo.FlatAppearance.BorderSize = 0;
            btGo.FlatAppearance.MouseDownBackColor = Color.FromArgb(64, 64, 64);
            btGo.FlatAppearance.MouseOverBackColor = Color.FromArgb(64, 64, 64);
            btGo.FlatStyle = FlatStyle.Flat;
            btGo.Font = new Font("Arial", 6.75F, FontStyle.Bold,
                                         GraphicsUnit.Point, ((Byte)(0)));
            btGo.ForeColor = Color.AliceBlue;
            btGo.Image = ((Image)rm.GetObject("go_d"));
            btGo.Size = new System.Drawing.Size(34, 16);
            btGo.Margin = new Padding(0, 0, 10, 5);
            // Every Go button shares btClick, which finds its disk from the button's cell in the
            // table.
            btGo.Click += new EventHandler(this.btClick);
            // changeGUILock toggles this Name between Go and Stop; sleepBt and wakeBt read it to
            // know whether the disk is currently processed.
            btGo.Name = "Go";
            // Starts disabled; checkedChangedDisk enables it when the disk box becomes checked.
            btGo.Enabled = false;

            // label_DiskName, with the device path as its tooltip
            float fontSize = 9F;
            // Screens above 96 dpi get an 8-pixel font instead of 9; at 120 dpi, for example, all
            // row labels use 8 pixels.
            IntPtr screenDC = GetDC(IntPtr.Zero);
            if (GetDeviceCaps(screenDC, LOGPIXELSX) > 96)
                fontSize = 8F;
            ReleaseDC(IntPtr.Zero, screenDC);
            label_DiskName.Font = new Font("Microsoft Sans Serif", fontSize, FontStyle.Bold, GraphicsUnit.Pixel, ((Byte)(0)));
            label_DiskName.ForeColor = Color.FromArgb(228, 232, 235);
            label_DiskName.AutoSize = false;
            label_DiskName.Size = new System.Drawing.Size(300, 12);
            label_DiskName.AutoSize = true;
            label_DiskName.AutoEllipsis = true;
            label_DiskName.Anchor = AnchorStyles.Left;
            label_DiskName.Margin = new Padding(0, 0, 0, 0);
            label_DiskName.Text = diskName;
            label_DiskName.Name = label_DiskName.Text;
            label_DiskName.TextAlign = ContentAlignment.MiddleLeft;

            // label_Drives
            label_Drives.Font = new Font("Microsoft Sans Serif", fontSize, FontStyle.Bold, GraphicsUnit.Pixel, ((Byte)(0)));
            label_Drives.ForeColor = Color.FromArgb(228, 232, 235);
            label_Drives.AutoSize = true;
            // Drive lists wider than 65 pixels are cut with an ellipsis on screen, but Text keeps
            // the full list, which updateDisks splits back into drives.
            label_Drives.MaximumSize = new System.Drawing.Size(65, 12);
            label_Drives.AutoEllipsis = true;
            label_Drives.Anchor = AnchorStyles.None;
            label_Drives.Margin = new Padding(0, 0, 0, 0);
            label_Drives.Text = drive;
            label_Drives.Name = drive;
            label_Drives.TextAlign = ContentAlignment.MiddleLeft;

            // label_Sleep
            label_Sleep.Font = new Font("Microsoft Sans Serif", fontSize, FontStyle.Bold, GraphicsUnit.Pixel, ((Byte)(0)));
            label_Sleep.ForeColor = Color.FromArgb(228, 232, 235);
            label_Sleep.AutoSize = true;
            label_Sleep.Anchor = AnchorStyles.Right;
            label_Sleep.Margin = new Padding(0, 0, 10, 5);
            label_Sleep.Text = "Sleep";
            label_Sleep.Name = label_Sleep.Text;
            label_Sleep.Enabled = false;

            // label_Offline
            label_Offline.Font = new Font("Microsoft Sans Serif", fontSize, FontStyle.Bold, GraphicsUnit.Pixel, ((Byte)(0)));
            label_Offline.ForeColor = Color.FromArgb(228, 232, 235);
            label_Offline.AutoSize = true;
            label_Offline.Anchor = AnchorStyles.None;
            label_Offline.Margin = new Padding(0, 0, 10, 5);
            label_Offline.Text = "Offline";
            label_Offline.Name = "Take volume(s) offline";
            label_Offline.Enabled = false;

            // label_Deactivate
            label_Deactivate.Font = new Font("Microsoft Sans Serif", fontSize, FontStyle.Bold, GraphicsUnit.Pixel, ((Byte)(0)));
            label_Deactivate.ForeColor = Color.FromArgb(228, 232, 235);
            label_Deactivate.AutoSize = true;
            label_Deactivate.Anchor = AnchorStyles.None;
            label_Deactivate.Margin = new Padding(0, 0, 10, 5);
            label_Deactivate.Text = "Deactivate";
            label_Deactivate.Name = label_Deactivate.Text;
            label_Deactivate.Enabled = false;

            // label_Timeout
            label_Timeout.Font = new Font("Microsoft Sans Serif", fontSize, FontStyle.Bold, GraphicsUnit.Pixel, ((Byte)(0)));
            label_Timeout.ForeColor = Color.FromArgb(228, 232, 235);
            label_Timeout.AutoSize = true;
            label_Timeout.Anchor = AnchorStyles.None;
            label_Timeout.Margin = new Padding(0, 0, 0, 5);
            label_Timeout.Text = "Timeout:";
            label_Timeout.Name = label_Timeout.Text;
            label_Timeout.Enabled = false;

            // label_Rollback
            label_Rollback.Font = new Font("Microsoft Sans Serif", fontSize, FontStyle.Bold, GraphicsUnit.Pixel, ((Byte)(0)));
            label_Rollback.ForeColor = Color.FromArgb(228, 232, 235);
            label_Rollback.AutoSize = true;
            label_Rollback.Anchor = AnchorStyles.Left;
            label_Rollback.Margin = new Padding(0, 0, 0, 5);
            label_Rollback.Text = "Rolbback Timeout";
            label_Rollback.Name = label_Rollback.Text;
            label_Rollback.Enabled = false;

            // linkLabel_Details
            linkLabel_Details.Anchor = AnchorStyles.Right;
            linkLabel_Details.Font = new Font("Microsoft Sans Serif", fontSize, FontStyle.Bold, GraphicsUnit.Pixel, ((Byte)(0)));
            linkLabel_Details.ForeColor = Color.FromArgb(228, 232, 235);
            linkLabel_Details.LinkColor = Color.FromArgb(228, 232, 235);
            linkLabel_Details.ActiveLinkColor = Color.FromArgb(204, 227, 238);
            linkLabel_Details.AutoSize = true;
            linkLabel_Details.Margin = new Padding(0, 0, 0, 0);
            linkLabel_Details.Text = "Show Details";
            linkLabel_Details.Name = linkLabel_Details.Text;
            // LinkData holds the details row's index: RowCount is still this disk's header row
            // index here, so RowCount + 1 is the details row added below it. linkLabel_LinkClicked
            // reads only this data from the link.
            linkLabel_Details.Links.Add(0, 0, (tableLayoutPanel1.RowCount + 1) + "");
            linkLabel_Details.LinkClicked +=
                  new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);

            // Checkbox style
            chDisk.FlatStyle = FlatStyle.Flat;
            chDisk.ForeColor = Color.FromArgb(44, 115, 142);
            chDisk.Size = new System.Drawing.Size(12, 12);
            chDisk.CheckAlign = ContentAlignment.MiddleCenter;
            chDisk.Anchor = AnchorStyles.None;
            chDisk.Margin = new Padding(0, 0, 0, 0);
            chDisk.UseVisualStyleBackColor = false;

            chSleep.FlatStyle = FlatStyle.Flat;
            chSleep.ForeColor = Color.FromArgb(44, 115, 142);
            chSleep.Size = new System.Drawing.Size(12, 12);
            chSleep.CheckAlign = ContentAlignment.MiddleCenter;
            chSleep.Anchor = AnchorStyles.None;
            chSleep.Margin = new Padding(0, 0, 0, 5);
            chSleep.UseVisualStyleBackColor = false;
            chSleep.Enabled = false;

            chOff.FlatStyle = FlatStyle.Flat;
            chOff.ForeColor = Color.FromArgb(44, 115, 142);
            chOff.Size = new System.Drawing.Size(12, 12);
            chOff.CheckAlign = ContentAlignment.MiddleCenter;
            chOff.Anchor = AnchorStyles.None;
            chOff.Margin = new Padding(0, 0, 0, 5);
            chOff.UseVisualStyleBackColor = false;
            chOff.Enabled = false;

            chDeact.FlatStyle = FlatStyle.Flat;
            chDeact.ForeColor = Color.FromArgb(44, 115, 142);
            chDeact.Size = new System.Drawing.Size(12, 12);
            chDeact.CheckAlign = ContentAlignment.MiddleCenter;
            chDeact.Anchor = AnchorStyles.None;
            chDeact.Margin = new Padding(0, 0, 0, 5);
            chDeact.UseVisualStyleBackColor = false;
            chDeact.Enabled = false;

            chRollback.FlatStyle = FlatStyle.Flat;
            chRollback.ForeColor = Color.FromArgb(44, 115, 142);
            chRollback.Size = new System.Drawing.Size(12, 12);
            chRollback.CheckAlign = ContentAlignment.MiddleRight;
            chRollback.Anchor = AnchorStyles.Left;
            chRollback.Margin = new Padding(0, 0, 0, 5);
            chRollback.UseVisualStyleBackColor = false;
            chRollback.Enabled = false;

            // Textbox style
            timerControl.BackColor = Color.FromArgb(75, 116, 146);
            timerControl.BorderStyle = BorderStyle.None;
            timerControl.Anchor = AnchorStyles.None;
            timerControl.Font = new Font("Microsoft Sans Serif", fontSize, FontStyle.Bold, GraphicsUnit.Pixel, ((Byte)(0)));
            timerControl.ForeColor = Color.FromArgb(228, 232, 235);
            timerControl.Margin = new Padding(0, 0, 8, 5);
            // Sets the width to 30 while keeping the height the text box takes from its font.
            timerControl.Size = new System.Drawing.Size(30, timerControl.Height);
            timerControl.Enabled = false;

            // fill TableLayersPanel
            tableLayoutPanel1.RowCount = tableLayoutPanel1.RowCount + 1;
            // Header row, 20 pixels high.
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Controls.Add(chDisk, 0, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(label_Drives, 1, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(label_DiskName, 2, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(linkLabel_Details, 3, tableLayoutPanel1.RowCount - 1);
            // The name spans seven columns, 2 through 8.
            tableLayoutPanel1.SetColumnSpan(label_DiskName, 7);

            tableLayoutPanel1.RowCount = tableLayoutPanel1.RowCount + 1;
            // The details row starts at height 0, so its controls stay out of view until
            // linkLabel_LinkClicked sets it to 25.
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 0F));
            tableLayoutPanel1.Controls.Add(chSleep, 1, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(label_Sleep, 2, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(chOff, 3, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(label_Offline, 4, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(chDeact, 5, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(label_Deactivate, 6, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(chRollback, 7, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(label_Rollback, 8, tableLayoutPanel1.RowCount - 1);
            tableLayoutPanel1.Controls.Add(btGo, 9, tableLayoutPanel1.RowCount - 1);

            // Everything in the details row starts hidden; linkLabel_LinkClicked later shows
            // columns 1 to 6 and 9.
            timerControl.Visible = false;
            btGo.Visible = false;
            label_Sleep.Visible = false;
            label_Offline.Visible = false;
            label_Deactivate.Visible = false;
            label_Timeout.Visible = false;

            chSleep.Visible = false;
            chOff.Visible = false;
            chDeact.Visible = false;
            label_Rollback.Visible = false;
            chRollback.Visible = false;

            /* Fill Control properties */
            chDisk.CheckedChanged += new EventHandler(checkedChangedDisk);
            chDisk.Checked = diskChecked;
            // devInst is stored as the box's Name; updateDisks parses it back into
            // diskParam.devInst.
            chDisk.Name = devInst+"";
            // Setting the mode boxes fires checkedChangedMode, which re-applies the enable rules
            // to the loaded values.
            chSleep.Checked = sleepChecked;

            timerControl.Text = timerText;
            chOff.Name = chOff.Text;
            chOff.Checked = offChecked;
            chDeact.Name = chDeact.Text;
            chDeact.Checked = deactChecked;

            toolTip1.SetToolTip(chDisk, "Selects the hard disk for sleep action when checked");
            toolTip1.SetToolTip(label_DiskName, devicePath);
            toolTip1.SetToolTip(label_Drives, devicePath);
            toolTip1.SetToolTip(label_Sleep, "Activates sleep mode during sleep action when checked");
            toolTip1.SetToolTip(chSleep, "Activates sleep mode during sleep action when checked");
            toolTip1.SetToolTip(chOff, "Takes volume(s) offline during sleep action when checked");
            toolTip1.SetToolTip(label_Offline, "Takes volume(s) offline during sleep action when checked");
            toolTip1.SetToolTip(chDeact, "Deactivates the hard disk during sleep action when checked (may cause the hard disk to be woken up again - see Help for more information)");
            toolTip1.SetToolTip(label_Deactivate, "Deactivates the hard disk during sleep action when checked (may cause the hard disk to be woken up again - see Help for more information)");
            toolTip1.SetToolTip(btGo, "Sends given hard disk to sleep or wakes it up by respecting selected settings (resets settings when waking up disks)");

            // ResourceManager has to be disposed here manually
            (rm as IDisposable)?.Dispose();

            /* set vertical scrollbar */
            //Set the maximum value the scroll bar.	
            vScrollBar1.Minimum = 0;
            // A first range from the table's display height; setScrollBar later replaces it with
            // the table's own scroll values.
            vScrollBar1.Maximum = tableLayoutPanel1.DisplayRectangle.Height;

            // Integer division: with Maximum 230 and the designer height 136, linesScrolled is 1,
            // and LargeChange becomes the table height plus 1.
            int linesScrolled = vScrollBar1.Maximum / vScrollBar1.Height;

            //Display the control's current value in the scroll bar.
            vScrollBar1.LargeChange = tableLayoutPanel1.Height + linesScrolled;
            vScrollBar1.SmallChange = 15;
            vScrollBar1.Value = Math.Abs(tableLayoutPanel1.AutoScrollPosition.Y);
        }

        /// <summary>
        /// Toggles one disk's details row between height 0 and 25: (0 + 25) % 50 = 25 opens it, (25
        /// + 25) % 50 = 0 closes it. The table is hidden with AutoScroll off while the row changes,
        /// then AutoScroll returns so setScrollBar can read the new range before it turns
        /// AutoScroll off again.
        /// </summary>
        private void linkLabel_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            tableLayoutPanel1.Hide();
            tableLayoutPanel1.AutoScroll = false;
            if (tableLayoutPanel1.RowStyles[Convert.ToInt32(e.Link.LinkData)].Height == 0)
            {
                for (int i = 1; i < 10; i++)
                {
                    // Columns 7 and 8, the rollback box and label, stay hidden when the row opens,
                    // while closing hides all columns 1 to 9.
                    if (i < 7 || i > 8)
                    {
                        tableLayoutPanel1.GetControlFromPosition(i, Convert.ToInt32(e.Link.LinkData)).Show();
                        ((LinkLabel)sender).Text = "Hide Details";
                    }
                }
            }
            else
            {
                for (int i = 1; i < 10; i++)
                {
                    tableLayoutPanel1.GetControlFromPosition(i, Convert.ToInt32(e.Link.LinkData)).Hide();
                }
                ((LinkLabel)sender).Text = "Show Details";
            }

            tableLayoutPanel1.RowStyles[Convert.ToInt32(e.Link.LinkData)].Height =
                (((int)(tableLayoutPanel1.RowStyles[Convert.ToInt32(e.Link.LinkData)].Height) + 25) % 50);
            SuspendLayout();
            tableLayoutPanel1.AutoScroll = true;
            // Scrolls the changed row's Sleep box into view while AutoScroll is on.
            tableLayoutPanel1.ScrollControlIntoView(tableLayoutPanel1.GetControlFromPosition(1, Convert.ToInt32(e.Link.LinkData)));

            setScrollBar();
            // Moves the table to the value setScrollBar has just copied into vScrollBar1.
            vScrollBar1_Scroll(null, null);
            tableLayoutPanel1.Show();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The Go button sits in the details row, so its header row is one above. The disk is
        /// matched by the name label's tooltip, its device path. If the menu has no item for it,
        /// one is created unchecked at the disk's list index so menu and list indices agree; the
        /// click then goes through contextMenuStrip1_ItemClicked, where an unchecked item sleeps
        /// the disk and a checked one wakes it.
        /// </summary>
        private void btClick(Object sender, EventArgs e)
        {
            int rowFromBt = tableLayoutPanel1.GetCellPosition((Button)sender).Row;
            // Rebuilds the list from the menu-item rows plus this row, whether or not its disk box
            // is checked.
            updateDisks(rowFromBt - 1);
            int index = -1;
            foreach (diskParam dp in hdCl.diskParamList)
            {
                if (dp.devicePath.Equals(toolTip1.GetToolTip(tableLayoutPanel1.GetControlFromPosition(2,
                    tableLayoutPanel1.GetCellPosition((Button)sender).Row -
                    1))))
                {
                    foreach (ToolStripItem tssi in contextMenuStrip1.Items)
                    {
                        if (tssi.Text.Equals(arrayToStr(dp.drives) + " " + dp.friendlyName) &&
                            tssi.ToolTipText.Equals(dp.devicePath) &&
                            tssi.ToolTipText.Equals(dp.devicePath))
                        {
                            index = contextMenuStrip1.Items.IndexOf(tssi);
                            break;
                        }
                    }
                    if (index == -1)
                    {
                        devToolStripMenuItem2 = new ToolStripMenuItem();
                        devToolStripMenuItem2.Name = "devToolStripMenuItem2";
                        devToolStripMenuItem2.Size = new System.Drawing.Size(104, 22);
                        devToolStripMenuItem2.Text = arrayToStr(dp.drives) + " " + dp.friendlyName;
                        devToolStripMenuItem2.ToolTipText = dp.devicePath;

                        // Placed at the disk's list index, because processDisks and changeGUILock
                        // read the menu index as the list index.
                        contextMenuStrip1.Items.Insert(hdCl.diskParamList.IndexOf(dp),
                                                       devToolStripMenuItem2);
                        index = hdCl.diskParamList.IndexOf(dp);
                    }
                    break;
                }
            }
            // The click is routed through the menu handler so a row button and a menu item share
            // one path. The handler is called itself: Mono's PerformClick raises no ItemClicked.
            contextMenuStrip1_ItemClicked(contextMenuStrip1, new ToolStripItemClickedEventArgs(contextMenuStrip1.Items[index]));
        }

        /// <summary>
        /// Applies a command-line sleep. An empty path clicks button1 if it reads Sleep, which
        /// sleeps all checked disks. Otherwise the header row whose name tooltip contains the path
        /// is looked up; if its Go button still reads Go, the disk box and the three mode boxes
        /// take the arguments and the Go button is clicked. Returns false only when no row matches
        /// or an empty path meets a Wake button.
        /// </summary>
        private Boolean sleepBt(String devicePath, Boolean sleep, Boolean offline, Boolean deactivate)
        {
            /* No Disk found return */
            if (String.IsNullOrEmpty(devicePath))
            {
                if (button1.Name == "Sleep")
                {
                    button1.PerformClick();
                    return true;
                }
                else
                    return false;
            }

            /* Disk found. Search control rows for it, set settings and execute button event */
            int i = 0;
            for (; i < tableLayoutPanel1.RowCount - 1; i = i + 2)
            {
                // Uses Contains, not equality, so the first header row whose path contains the
                // given text is taken.
                if ((toolTip1.GetToolTip(tableLayoutPanel1.GetControlFromPosition(2, i))).Contains(devicePath))
                    break;
            }
            // i steps over 0, 2, 4 and ends at RowCount - 1, the panel4 row, when no header row
            // matched.
            if (i >= tableLayoutPanel1.RowCount - 1)
            {
                return false;
            }

            int btRow = i + 1;
            if (((Button)tableLayoutPanel1.GetControlFromPosition(9, btRow)).Name == "Go")
            {
                dorrilixCheckBox chDisk =
                    (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(0, i);
                dorrilixCheckBox chSleep =
                    (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(1, btRow);
                dorrilixCheckBox chOff =
                    (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(3, btRow);
                dorrilixCheckBox chDeact =
                    (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(5, btRow);
                Button btGo = (Button)tableLayoutPanel1.GetControlFromPosition(9, btRow);

                // If the box was unchecked, checking it fires checkedChangedDisk, which enables
                // the row's boxes and Go button before the click.
                chDisk.Checked = true;
                chSleep.Checked = sleep;
                chOff.Checked = offline;
                chDeact.Checked = deactivate;
                // The button is made visible for the click, since PerformClick acts only on a
                // button that can be selected, and its visibility is put back afterwards.
                Boolean isVisible = btGo.Visible;
                btGo.Show();
                btGo.PerformClick();
                btGo.Visible = isVisible;
                return true;
            }
            // A button reading Stop means the disk is already processed; that also counts as
            // success.
            return true;
        }
        /// <summary>
        /// Counterpart of sleepBt for waking: an empty path clicks button1 only if it reads Wake,
        /// and a matched row's button is clicked only when it reads Stop.
        /// </summary>
        private Boolean wakeBt(String devicePath)
        {
            /* No Disk found return */
            if (String.IsNullOrEmpty(devicePath))
            {
                if (button1.Name == "Wake")
                {
                    button1.PerformClick();
                    return true;
                }
                else
                    return false;
            }

            /* Disk found. Search control rows for it and execute button event */
            int i = 0;
            for (; i < tableLayoutPanel1.RowCount - 1; i = i + 2)
            {
                if ((toolTip1.GetToolTip(tableLayoutPanel1.GetControlFromPosition(2, i))).Contains(devicePath))
                    break;
            }
            if (i >= tableLayoutPanel1.RowCount - 1)
            {
                return false;
            }

            int btRow = i + 1;
            Button btGo =
                (Button)tableLayoutPanel1.GetControlFromPosition(9, btRow);
            if (btGo.Name == "Stop")
            {
                bool isVisible = btGo.Visible;
                btGo.Visible = true;
                btGo.PerformClick();
                btGo.Visible = isVisible;
                return true;
            }
            return true;
        }

        /// <summary>
        /// Runs when a disk box changes. In the details row below, the boxes in columns 1, 3, 5 and
        /// 7 follow the disk box, while the labels and the Go button in columns 2, 4, 6, 8 and 9
        /// are toggled, so each change of the box flips them once. checkedChangedMode then narrows
        /// columns 1, 3 and 5, and the Go button gets the enabled or the dimmed image.
        /// </summary>
        private void checkedChangedDisk(Object sender, EventArgs e)
        {
            for (int i = 1; i < 10; i++)
            {
                switch (i)
                {
                    case 1:
                    case 3:
                    case 5:
                    case 7:
                        {
                            ((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(i,
                              tableLayoutPanel1.GetCellPosition((CheckBox)sender).Row + 1)).Enabled =
                              ((dorrilixCheckBox)sender).Checked;
                        }
                        break;
                    default:
                        {
                            tableLayoutPanel1.GetControlFromPosition(i,
                              tableLayoutPanel1.GetCellPosition((CheckBox)sender).Row + 1).Enabled = !(
                              tableLayoutPanel1.GetControlFromPosition(i,
                              tableLayoutPanel1.GetCellPosition((CheckBox)sender).Row + 1).Enabled);
                        }
                        break;
                }
            }

            // The Sleep box is passed as sender so checkedChangedMode finds the details row from
            // it.
            checkedChangedMode(tableLayoutPanel1.GetControlFromPosition(1,
              tableLayoutPanel1.GetCellPosition((CheckBox)sender).Row + 1), e);

            // Images come from syleTec.res and the manager is disposed at the end of the method.
            ResourceManager rm = new ResourceManager("syleTec.res", this.GetType().Assembly);
            if (tableLayoutPanel1.GetControlFromPosition(9,
                                                    tableLayoutPanel1.GetCellPosition((CheckBox)sender).Row +
                                                    1).Enabled)
            {
                ((Button)tableLayoutPanel1.GetControlFromPosition(9, tableLayoutPanel1.GetCellPosition((CheckBox)sender).Row +
                                                                 1)).Image = ((Image)rm.GetObject("go"));
            }
            else
            {
                ((Button)tableLayoutPanel1.GetControlFromPosition(9, tableLayoutPanel1.GetCellPosition((CheckBox)sender).Row +
                                                                 1)).Image = ((Image)rm.GetObject("go_d"));
            }

            // ResourceManager has to be disposed here manually
            (rm as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Works from any control in a details row. enable is true when any of the three boxes is
        /// enabled, so after checkedChangedDisk has disabled all three, changeModeGUILock keeps
        /// them disabled.
        /// </summary>
        private void checkedChangedMode(Object sender, EventArgs e)
        {
            dorrilixCheckBox chSleep =
                (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(1,
                                                                  tableLayoutPanel1.GetCellPosition(
                                                                      (CheckBox)sender).Row);
            dorrilixCheckBox chOff =
                (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(3,
                                                                  tableLayoutPanel1.GetCellPosition(
                                                                      (CheckBox)sender).Row);
            dorrilixCheckBox chDeact =
                (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(5,
                                                                  tableLayoutPanel1.GetCellPosition(
                                                                      (CheckBox)sender).Row);
            Boolean enable;
            if (!chSleep.Enabled && !chOff.Enabled && !chDeact.Enabled)
            {
                enable = false;
            }
            else
            {
                enable = true;
            }
            changeModeGUILock(chSleep, chOff, chDeact, enable);

        }

        /// <summary>
        /// Sleep and Deactivate may change when Sleep is unchecked or both Sleep and Offline are
        /// checked; Offline may change when it is unchecked or when Sleep and Offline are checked
        /// without Deactivate. Example: Sleep checked, Offline unchecked leaves only Offline
        /// changeable; checking Offline enables all three; checking Deactivate then disables
        /// Offline. With enable false all three are disabled.
        /// </summary>
        private void changeModeGUILock(dorrilixCheckBox chSleep, dorrilixCheckBox chOff, dorrilixCheckBox chDeact,
                                       Boolean enable)
        {
            // Sleep
            chSleep.Enabled = (enable && (chOff.Checked && chSleep.Checked || !chSleep.Checked));

            // off
            chOff.Enabled = (enable && (chOff.Checked && chSleep.Checked && !chDeact.Checked || !chOff.Checked));

            // deact
            chDeact.Enabled = (enable && (chOff.Checked && chSleep.Checked || !chSleep.Checked));
        }

        /// <summary>
        /// Rebuilds hdCl.diskParamList from the table and saves it. A header row is kept when a
        /// menu item has its text and path, when counter is -1 and its disk box is checked, or when
        /// counter equals its row index; -2 therefore keeps menu-item rows only. Kept disks are
        /// read back from their rows in row order, serialized to DataFile.dat, and counted into
        /// diskParamListCount.
        /// </summary>
        private void updateDisks(int counter)
        {
            hdCl.diskParamList.Clear();
            for (int i = 0; i < tableLayoutPanel1.RowCount - 1; i += 2)
            {
                Boolean ctxItemChecked = false;
                foreach (ToolStripItem tssi in contextMenuStrip1.Items)
                {
                    // Menu item text is the drive list, a space and the name, as the completion
                    // handlers and btClick build it; the tooltip holds the device path.
                    if (tssi.Text.Equals(tableLayoutPanel1.GetControlFromPosition(1, i).Text + " " +
                        tableLayoutPanel1.GetControlFromPosition(2, i).Text) &&
                        tssi.ToolTipText.Equals(toolTip1.GetToolTip(tableLayoutPanel1.GetControlFromPosition(2,
                            i))))
                    {
                        ctxItemChecked = true;
                        break;
                    }
                }
                if (ctxItemChecked ||
                    ((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(0, i)).Checked &&
                    counter == -1 ||
                    i == counter)
                {
                    diskParam dp = new diskParam();
                    dp.friendlyName = tableLayoutPanel1.GetControlFromPosition(2, i).Text;
                    dp.devicePath =
                        toolTip1.GetToolTip(tableLayoutPanel1.GetControlFromPosition(2, i));
                    // Splits the ';'-joined text that arrayToStr produced back into separate
                    // drives.
                    dp.drives = tableLayoutPanel1.GetControlFromPosition(1, i).Text.Split(';');
                    dp.diskChecked = ((CheckBox)tableLayoutPanel1.GetControlFromPosition(0, i)).Checked;

                    // Reads back the devInst that genCheckBox stored in the disk box's Name.
                    dp.devInst = (uint)Convert.ToInt32(tableLayoutPanel1.GetControlFromPosition(0, i).Name);
                    int btRow;
                    btRow = i + 1;
                    dp.offChecked = ((CheckBox)tableLayoutPanel1.GetControlFromPosition(3, btRow)).Checked;
                    dp.deactChecked = ((CheckBox)tableLayoutPanel1.GetControlFromPosition(5, btRow)).Checked;
                    dp.sleepChecked = ((CheckBox)tableLayoutPanel1.GetControlFromPosition(1, btRow)).Checked;
                    dp.timeout =
                        tableLayoutPanel1.GetControlFromPosition(6, btRow).
                            Text;
                    hdCl.diskParamList.Add(dp);
                }
            }
            Stream fileDataStream;
            // FileMode.Create replaces an existing file, and the relative name places it in the
            // current working directory.
            fileDataStream = new FileStream("DataFile.dat", FileMode.Create);
            BinaryFormatter binFormatter = new BinaryFormatter();
            binFormatter.Serialize(fileDataStream, hdCl.diskParamList);
            fileDataStream.Close();
            diskParamListCount = hdCl.diskParamList.Count;
        }

        /// <summary>
        /// Called in pairs around every run: each call flips contextMenuStrip1.Enabled, which
        /// serves as the lock flag and is false while a run is in progress. Locking hides the
        /// controls behind a progress bar. Unlocking restores them and, for -1, sets button1 from
        /// the item count and flips every checked row of the finished run; for a menu index it
        /// flips only that disk's row. A flip toggles the row's Enabled states and swaps Go and
        /// Stop.
        /// </summary>
        private void changeGUILock(int counter)
        {

            int i;
            int btRow;
            ResourceManager rm = new ResourceManager("syleTec.res", this.GetType().Assembly);
            ComponentResourceManager resources =
                new ComponentResourceManager(typeof(Form1));

            //context menu
            contextMenuStrip1.Enabled = !(contextMenuStrip1.Enabled);
            // Count 2 means only the separator and Exit remain; the separator is visible whenever
            // disk items exist or a run is in progress.
            if (contextMenuStrip1.Items.Count == 2 && contextMenuStrip1.Enabled)
            {
                toolStripSeparator1.Visible = false;
            }
            else
            {
                toolStripSeparator1.Visible = true;
            }

            //Hide/Show DorrilixProgressBar
            if (contextMenuStrip1.Enabled)
            {
                progress = 0;
                // Before the first run panel2 is null and there is nothing to restore.
                if (panel2 != null)
                {
                    if (!(panel2.IsDisposed))
                    {
                        // Fills the bar to the end before activateForm removes and disposes it.
                        panel2.reportProgress(100);
                    }
                    activateForm();
                }
            }
            else
            {
                // A hidden window gets no progress bar; notifyIcon1_MouseDoubleClick creates one
                // if the window is opened during the run.
                if (this.Visible)
                {
                    deactivateForm();
                }
            }
            // Go button too remove and not all hard disks
            // -1 is All hard disks
            if (counter == -1)
            {
                //reset button text to sleep
                if (contextMenuStrip1.Items.Count == 2 && contextMenuStrip1.Enabled)
                {
                    button1.Image = ((Image)resources.GetObject("button1.Image"));
                    button1.Name = "Sleep";
                }
                else
                {
                    if (contextMenuStrip1.Enabled)
                    {
                        button1.Image = ((Image)rm.GetObject("wake"));
                        button1.Name = "Wake";
                    }
                }

                if (contextMenuStrip1.Enabled)
                {
                    //After doing a changeGui(-1) lock we want to unlock the controls
                    for (i = 0; i < tableLayoutPanel1.RowCount - 1; i += 2)
                    {
                        // After a whole-list sleep button1 reads Wake, so every checked row
                        // qualifies; after a whole-list wake it reads Sleep, so only checked rows
                        // whose Go button reads Stop are flipped back.
                        if (((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(0, i)).Checked &&
                            (button1.Name == "Wake" ||
                            tableLayoutPanel1.GetControlFromPosition(9, (i + 1)).Name == "Stop"))
                        {
                            // selected marks a row that has an unchecked menu item while its drive
                            // label is still enabled, meaning the disk is not processed and the
                            // row is still editable; such a row is not flipped.
                            Boolean selected = false;
                            foreach (ToolStripItem tssi in contextMenuStrip1.Items)
                            {
                                if (tssi.Text.Equals(tableLayoutPanel1.GetControlFromPosition(1, i).Text + " " +
                                    tableLayoutPanel1.GetControlFromPosition(2, i).Text) &&
                                    tssi.ToolTipText.Equals(toolTip1.GetToolTip(tableLayoutPanel1.GetControlFromPosition(2,
                                    i))) && !(((ToolStripMenuItem)tssi).Checked) &&
                                    tableLayoutPanel1.GetControlFromPosition(1, i).Enabled)
                                {
                                    selected = true;
                                    break;
                                }
                            }
                            if (!selected)
                            {
                                //disk
                                tableLayoutPanel1.GetControlFromPosition(1, i).Enabled = !(tableLayoutPanel1.GetControlFromPosition(1, i).Enabled);
                                tableLayoutPanel1.GetControlFromPosition(2, i).Enabled = !(tableLayoutPanel1.GetControlFromPosition(2, i).Enabled);
                                ((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(0, i)).Enabled =
                                    !(((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(0, i)).Enabled);

                                //choose mode
                                tableLayoutPanel1.GetControlFromPosition(2, i + 1).Enabled =
                                    !(tableLayoutPanel1.GetControlFromPosition(2, i + 1).Enabled);

                                //rollbacker
                                ((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(7, i + 1)).Enabled =
                                    !(((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(7, i + 1)).Enabled);

                                // The last argument is true when all three mode boxes are
                                // disabled, so this call re-enables them under the mode rules when
                                // the row was locked and disables them all when it was editable.
                                changeModeGUILock(
                                    (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(1, i + 1),
                                    (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(3, i + 1),
                                    (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(5, i + 1),
                                    (!((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(1, i + 1)).Enabled &&
                                     !((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(3, i + 1)).Enabled &&
                                     !((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(5, i + 1)).Enabled));

                                //Timeout
                                tableLayoutPanel1.GetControlFromPosition(4, i + 1).Enabled =
                                    !(tableLayoutPanel1.GetControlFromPosition(4, i + 1).Enabled);

                                tableLayoutPanel1.GetControlFromPosition(5, i + 1).Enabled =
                                    !(tableLayoutPanel1.GetControlFromPosition(5, i + 1).Enabled);

                                tableLayoutPanel1.GetControlFromPosition(6, i + 1).Enabled =
                                    !(tableLayoutPanel1.GetControlFromPosition(6, i + 1).Enabled);

                                tableLayoutPanel1.GetControlFromPosition(8, i + 1).Enabled =
                                    !(tableLayoutPanel1.GetControlFromPosition(8, i + 1).Enabled);

                                //button
                                if (tableLayoutPanel1.GetControlFromPosition(9, i + 1).Name == "Go")
                                {
                                    ((Button)tableLayoutPanel1.GetControlFromPosition(9, i + 1)).Image = ((Image)rm.GetObject("stop"));
                                    // The Name records the row's state for sleepBt, wakeBt and the
                                    // row test above.
                                    tableLayoutPanel1.GetControlFromPosition(9, i + 1).Name = "Stop";
                                }
                                else
                                {
                                    ((Button)tableLayoutPanel1.GetControlFromPosition(9, i + 1)).Image = ((Image)rm.GetObject("go"));
                                    tableLayoutPanel1.GetControlFromPosition(9, i + 1).Name = "Go";
                                }

                            }
                        }
                    }
                }
            }
            else
            {
                if (contextMenuStrip1.Enabled)
                {
                    // A single-disk unlock always sets button1 to Wake, because the disk's menu
                    // item stays in the menu after the run.
                    button1.Image = ((Image)rm.GetObject("wake"));
                    button1.Name = "Wake";
                    for (btRow = 0; btRow < tableLayoutPanel1.RowCount - 1; btRow += 2)
                    {
                        // counter is the menu index, used here as an index into hdCl.diskParamList
                        // to find the disk's header row by its path.
                        if (hdCl.diskParamList[counter].devicePath ==
                               (toolTip1.GetToolTip(tableLayoutPanel1.GetControlFromPosition(2, btRow))))
                        {
                            Boolean selected = false;
                            foreach (ToolStripItem tssi in contextMenuStrip1.Items)
                            {
                                if (tssi.Text.Equals(arrayToStr(hdCl.diskParamList[counter].drives) + " " +
                                    hdCl.diskParamList[counter].friendlyName) && tssi.ToolTipText.Equals(hdCl.diskParamList[counter].devicePath) &&
                                    !(((ToolStripMenuItem)tssi).Checked) && tableLayoutPanel1.GetControlFromPosition(1, btRow).Enabled)
                                {
                                    selected = true;
                                    break;
                                }
                            }

                            ((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(0, btRow)).Checked = true;
                            if (!selected)
                            {
                                //disk
                                tableLayoutPanel1.GetControlFromPosition(1, btRow).Enabled = !(tableLayoutPanel1.GetControlFromPosition(1, btRow).Enabled);
                                tableLayoutPanel1.GetControlFromPosition(2, btRow).Enabled = !(tableLayoutPanel1.GetControlFromPosition(2, btRow).Enabled);
                                ((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(0, btRow)).Enabled =
                                              !(((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(0, btRow)).Enabled);

                                //choose mode
                                tableLayoutPanel1.GetControlFromPosition(2, btRow + 1).Enabled =
                                    !(tableLayoutPanel1.GetControlFromPosition(2, btRow + 1).Enabled);

                                //rollbacker
                                ((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(7, btRow + 1)).Enabled =
                                    !(((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(7, btRow + 1)).Enabled);

                                changeModeGUILock(
                                    (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(1, btRow + 1),
                                    (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(3, btRow + 1),
                                    (dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(5, btRow + 1),
                                    (!((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(1, btRow + 1)).Enabled &&
                                     !((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(3, btRow + 1)).Enabled &&
                                     !((dorrilixCheckBox)tableLayoutPanel1.GetControlFromPosition(5, btRow + 1)).Enabled));


                                //Timeout
                                tableLayoutPanel1.GetControlFromPosition(4, btRow + 1).Enabled =
                                    !(tableLayoutPanel1.GetControlFromPosition(4, btRow + 1).Enabled);

                                tableLayoutPanel1.GetControlFromPosition(5, btRow + 1).Enabled =
                                    !(tableLayoutPanel1.GetControlFromPosition(5, btRow + 1).Enabled);

                                tableLayoutPanel1.GetControlFromPosition(6, btRow + 1).Enabled =
                                    !(tableLayoutPanel1.GetControlFromPosition(6, btRow + 1).Enabled);

                                tableLayoutPanel1.GetControlFromPosition(8, btRow + 1).Enabled =
                                    !(tableLayoutPanel1.GetControlFromPosition(8, btRow + 1).Enabled);

                                if (tableLayoutPanel1.GetControlFromPosition(9, btRow + 1).Name == "Go")
                                {
                                    ((Button)tableLayoutPanel1.GetControlFromPosition(9, btRow + 1)).Image = ((Image)rm.GetObject("stop"));
                                    tableLayoutPanel1.GetControlFromPosition(9, btRow + 1).Name = "Stop";
                                }
                                else
                                {
                                    ((Button)tableLayoutPanel1.GetControlFromPosition(9, btRow + 1)).Image = ((Image)rm.GetObject("go"));
                                    tableLayoutPanel1.GetControlFromPosition(9, btRow + 1).Name = "Go";
                                }
                            }
                            // Only the first row with the disk's path is handled.
                            break;
                        }
                    }
                }
            }
            // The row changes can alter the table's size, so vScrollBar1 is refreshed; on unlock
            // activateForm has just turned AutoScroll on, which setScrollBar reads from.
            setScrollBar();
            this.Refresh();

            // ResourceManager has to be disposed here manually
            (rm as IDisposable)?.Dispose();
            (resources as IDisposable)?.Dispose();
            return;
        }

        //Timer event
        private void removeBalloon(Object sender, EventArgs e)
        {
            // Stops first, so the timer fires only once for each Start.
            this.removeBalloonTip.Stop();
            // Hiding and re-showing the icon drops a balloon that is still open while the icon
            // itself stays in the tray.
            notifyIcon1.Visible = false; //REMOVE THE SYSTEM TRAY ICON 
            notifyIcon1.Visible = true;

        }

        /// <summary>
        /// With disk items left, this wakes them all and wakeWorker's completion calls
        /// button1_Click again to quit; with none left it saves and quits at once.
        /// </summary>
        private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            exit = true;
            button1_Click(null, null);
        }

        private void Form1_Exit(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Minimizes and hides the window to the tray, hiding the table with it.
        /// </summary>
        private void label4_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = false;
            tableLayoutPanel1.Hide();
            this.Hide();
        }

        /// <summary>
        /// The window stays closed while the error dialog is open; the dialog is brought forward
        /// either way.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!errMsg.Visible)
            {
                this.WindowState = FormWindowState.Normal;
                this.ShowInTaskbar = true;
                this.Activate();
                this.Show();
                this.Refresh();
                // While a run locks the window, the table stays hidden behind the progress bar.
                if (contextMenuStrip1.Enabled)
                {
                    tableLayoutPanel1.Show();
                }
                this.Refresh();

                // activateForm leaves a disposed panel2 after a run: the next run needs a new one.
                if ((panel2 == null || panel2.IsDisposed) && !(contextMenuStrip1.Enabled))
                {
                    deactivateForm();
                    panel2.reportProgress(progress);
                }
            }
            errMsg.Activate();
        }

        /// <summary>
        /// Shows the usage text through the error dialog, as an error with code 0.
        /// </summary>
        private void label1_Click(object sender, EventArgs e)
        {
            error error = new error(0);
            error.title = "syleTec Information";
            error.text = "syleTec v. 0.4.0 Beta\n\n" +
                         "Copyright © 2007-2020 by dorrilix. All rights reserved.\n\n" +
                         "Usage of syleTec:\n" +
                         "1. When you start syleTec, a system tray icon is displayed in your taskbar.\n" +
                         "2. You can double-click the system tray icon in order to display the program's user interface.\n" +
                         "3. Here you can specify the hard disks that you want to send to sleep, take offline or deactivate (no software raid yet).\n" +
                         "4. You can select the settings for each individual hard disk (click on 'Show details') and send it to sleep.\n" +
                         "5. By right-clicking the tray icon, you can activate or deactivate the specified settings for each processed hard disk (or use the corresponding buttons in the user interface).\n" +
                         "6. All settings you have made are automatically saved.\n" +
                         "7. Every time you start syleTec, the sleep mode of your hard disks is automatically activated taking into account the saved settings.\n" +
                         "8. You can also specify command line parameters to send individual hard disks to sleep or to wake them up (just run 'syleTec -h' in the CLI for more information).\n" +
                         "9. Every time a hard disk is sent to sleep or woken up, the batch file 'beforeSleep.bat' or 'afterSleep.bat' is executed.\n" +
                         "Please check the given batch files in syleTec program directory for more information.\n\n" +
                         "PLEASE NOTE: There might be issues with deactivating a hard disk as this can cause it to be woken up again (possibly since Windows 10).\n" +
                         "In this case, please only use the offline setting together with the sleep setting to avoid waking up a hard disk immediately.\n\n" +
                         "For more Information please visit: https://www.disksleep.example/\nSupport: http://support.disksleep.example";
            errMsg.showErrorMsg(error);

            // dispose the error object if it is disposable
            (error as IDisposable)?.Dispose();
        }

        /// <summary>
        /// The tray menu does not open while the error dialog is shown; the dialog is activated
        /// instead.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (errMsg.Visible)
            {
                e.Cancel = true;
                errMsg.Activate();
            }
        }
        /// <summary>
        /// MaximizeBox is off, but any maximize request that still arrives is undone here.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Records the window's position relative to the pointer in screen coordinates. Example:
        /// with the window at (100, 100) and a press at screen (150, 120), the offset is (-50,
        /// -20).
        /// </summary>
        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (mouse_offset == null)
                {
                    // Allocated on the first left press and kept for every later press.
                    mouse_offset = (Point*)Marshal.AllocHGlobal(sizeof(Point));
                }
                // The offset is taken in screen coordinates, so the drag works alike from the form
                // and from each control wired to it.
                Point pointer = ((Control)sender).PointToScreen(e.Location);
                *mouse_offset = new Point(Location.X - pointer.X, Location.Y - pointer.Y);
            }
        }

        /// <summary>
        /// Adds the stored offset to the pointer's screen position. Example: with offset (-50, -20)
        /// and the pointer at (200, 130), the window moves to (150, 110).
        /// </summary>
        private void Form1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && mouse_offset != null)
            {
                Point pointer = ((Control)sender).PointToScreen(e.Location);
                Location = new Point(pointer.X + mouse_offset->X, pointer.Y + mouse_offset->Y);
            }
        }

        private void Form1_MouseWheel(object sender, MouseEventArgs e)
        {
            // One wheel notch up has Delta 120; with 3 scroll lines that is 120 * 3 / 60 = 6
            // pixels, and scrollDelta moves the view up by 6.
            int numberOfPixelsToMove = (e.Delta * SystemInformation.MouseWheelScrollLines / 60);
            scrollDelta(numberOfPixelsToMove);

        }

        /// <summary>
        /// Clamps Value - delta into Minimum through Maximum - LargeChange + 1, the highest value
        /// the bar itself reaches. Example: Maximum 200 and LargeChange 116 give an upper bound of
        /// 85, so Value 50 with delta -60 gives 110, clamped to 85. A zero delta changes nothing.
        /// </summary>
        private void scrollDelta(int numberOfPixelsToMove)
        {
            int position = vScrollBar1.Value - numberOfPixelsToMove;
            if (numberOfPixelsToMove != 0)
            {
                vScrollBar1.Value = (position < vScrollBar1.Maximum - vScrollBar1.LargeChange + 1 ? position :
                                           (vScrollBar1.Maximum - vScrollBar1.LargeChange + 1)) >
                                          vScrollBar1.Minimum
                                          ? (position < vScrollBar1.Maximum - vScrollBar1.LargeChange + 1 ? position :
                                           (vScrollBar1.Maximum - vScrollBar1.LargeChange + 1))
                                          : vScrollBar1.Minimum;
                // Applies the new value to the table.
                vScrollBar1_Scroll(null, null);
            }
        }

        /// <summary>
        /// Joins the drives with ';' and then removes the trailing separator: {"C:", "D:"} gives
        /// "C:;D:".
        /// </summary>
        private String arrayToStr(String[] arr)
        {
            String result = "";
            for (int i = 0; i < arr.Length; i++)
            {
                result = result + arr[i] + ";";
            }
            return !(result.Equals("")) ? result.Remove(result.Length - 1) : result;
        }

        /// <summary>
        /// Maps a worker's zero-based step to a percentage. A whole-list sleep of 2 disks reports 0
        /// to 3, so realProgress runs 1 to 4 and progress 25, 50, 75, 100. A wake reports 2, 1, 0,
        /// -1, realProgress 3 down to 0, which 4 - realProgress turns into 1 to 4, giving the same
        /// rise. A single run reports 0 then 1: 100 / 2 = 50, then 100 / 1 = 100.
        /// </summary>
        private void reportProgress(Object sender, ProgressChangedEventArgs e)
        {
            int realProgress = e.ProgressPercentage + 1;
            // While a single worker runs, the single-disk step pattern applies whatever
            // diskParamListCount holds.
            if (!sleepSingleWorker.IsBusy && !wakeSingleWorker.IsBusy)
            {
                if (wakeWorker.IsBusy)
                {
                    realProgress = diskParamListCount * 2 - realProgress;
                }
                progress = (int)(((float)realProgress /
                                 (diskParamListCount * 2)) * 100d);
            }
            else
            {
                progress = (int)((100 / (float)((realProgress % 2) + 1)));
            }
            if ((panel2 != null) && !(panel2.IsDisposed))
            {
                panel2.reportProgress(progress);
            }
        }

        /// <summary>
        /// Undoes deactivateForm: puts back the resource background with the constructor's
        /// transparency steps, removes and disposes panel2, shows every control, and turns
        /// AutoScroll on for the setScrollBar call that changeGUILock makes afterwards.
        /// </summary>
        private void activateForm()
        {
            ComponentResourceManager resources =
                new ComponentResourceManager(typeof(Form1));
            Bitmap backImg = ((Bitmap)resources.GetObject("$this.BackgroundImage"));
            backImg.MakeTransparent(Color.Black);
            BackgroundImage = backImg;

            TransparencyKey = Color.Red;
            Controls.Remove(panel2);

            // Dispose
            panel2?.Dispose();
            (resources as IDisposable)?.Dispose();

            foreach (Control c in Controls)
            {
                c.Show();
            }

            tableLayoutPanel1.AutoScroll = true;
        }

        /// <summary>
        /// Replaces the window's look with a darkened picture of itself and a progress bar. The
        /// picture is taken before the controls are hidden, so they appear in it; black pixels
        /// become holes and TransparencyKey red keeps the window's shape. Every control is then
        /// hidden, panel2 is added after that loop so it stays visible, and a run already under way
        /// resumes at progress.
        /// </summary>
        private void deactivateForm()
        {
            SuspendLayout();
            panel2 = new DorrilixProgressBar();
            panel2.BackColor = Color.Transparent;
            panel2.ForeColor = Color.FromArgb(48, 138, 173);
            panel2.Location = new Point(7, 136);
            panel2.Margin = new Padding(0);
            panel2.Name = "panel2";
            panel2.Padding = new Padding(0, 15, 0, 15);
            panel2.Size = new Size(480, 40);
            panel2.TabIndex = 20;

            panel2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // The bar passes drags on to the form the same way the labels do.
            panel2.MouseDown += new MouseEventHandler(Form1_MouseDown);
            panel2.MouseMove += new MouseEventHandler(Form1_MouseMove);

            //shadow application's background
            Bitmap shot = new Bitmap(Width, Height); //the window located at 0,0

            // make effective to get screenshot
            Rectangle rect = Rectangle.FromLTRB(0, 0, this.Width, this.Height);
            this.DrawToBitmap(shot, rect);

            // make it darker
            Bitmap snapshot = shot;
            // shot now refers to the new darkened copy, so the captured picture, kept in snapshot,
            // can be disposed.
            shot = darker(shot);
            snapshot.Dispose();

            // make holes
            shot.MakeTransparent(Color.Black);

            BackgroundImage = shot;

            // makes background transparent
            TransparencyKey = Color.Red;

            foreach (Control c in Controls)
            {
                c.Hide();
            }

            Show();

            //add dorrilixProgressBar
            this.Controls.Add(this.panel2);
           
            //foreground
            panel2.BringToFront();

            if (progress != 0)
            {
                panel2.reportProgress(progress);
            }
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Returns a darkened copy of bmp. bmpnew is cloned as 32-bit ARGB before any drawing. A
        /// black pen with alpha 100, twice the image width, is then stroked corner to corner over
        /// bmp; half that width exceeds every pixel's distance from the diagonal, so all of bmp is
        /// darkened in place. bmp is finally drawn over bmpnew through a color key from the pen
        /// color to red and gamma 0.9. The caller disposes bmp.
        /// </summary>
        private Bitmap darker(Bitmap bmp)
        {
            //Draw on the original image
            Graphics gr1 = Graphics.FromImage(bmp);

            //Clone the image
            Bitmap bmpnew = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics gr2 = Graphics.FromImage(bmpnew);

            //The set of image attributes to use when drawing the alpha-blended image. 
            System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();

            // Alpha blending Pen
            Pen p = new Pen(Color.FromArgb(100, 0, 0, 0), bmp.Width * 2);

            gr1.DrawLine(p, 0, 0, bmp.Width, bmp.Height);

            gr1.Save();
            gr1.Dispose();

            // remove the defined alpha blending colour
            ia.SetColorKey(p.Color, Color.Red);

            // makes image darker to somewhat black
            ia.SetGamma(0.9F);

            // draw cloned image to original image
            gr2.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, ia);
            gr2.Save();
            gr2.Dispose();
            p.Dispose();
            ia.Dispose();

            return bmpnew;
        }

        /// <summary>
        /// Reads the low 32 bits of mode. Bit 0 wakes devicePath's disk, or all disks when the path
        /// is empty. Otherwise a sleep runs when bit 1 is set, or bit 2 with no path or with bit 3
        /// or 4; sleep comes from bit 1, offline from bit 3 or 4, deactivate from bit 4. Example:
        /// mode 10 sets bits 1 and 3, giving sleep and offline without deactivate; mode 4 with a
        /// path does nothing.
        /// </summary>
        private void processParameters()
        {
            if (mode != 0)
            {
                BitArray modeBits = new BitArray(new int[] { (int)mode });
                if (modeBits[0] == true)
                {
                    wakeBt(devicePath);
                }
                else
                {
                    if ((modeBits[1] == true) ||
                        ((modeBits[2] == true) && (String.IsNullOrEmpty(devicePath) ||
                        (modeBits[3] == true) || (modeBits[4] == true))))
                    {
                        Boolean offline, deactivate;
                        if ((modeBits[3] == false) && (modeBits[4] == false))
                            offline = false;
                        else
                            offline = true;
                        deactivate = modeBits[4];
                        sleepBt(devicePath, modeBits[1], offline, deactivate);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the table's built-in vertical range and position to vScrollBar1 and puts it along
        /// the table's right edge, or hides it when the table needs no scrolling. Callers turn
        /// AutoScroll on first so the table has computed its range; turning it off at the end keeps
        /// the table's own bar away, and scrolling then goes through AutoScrollPosition in
        /// vScrollBar1_Scroll.
        /// </summary>
        private void setScrollBar()
        {
            if (tableLayoutPanel1.VerticalScroll.Visible)
            {
                vScrollBar1.Show();

                //Set the maximum value the scroll bar.	
                vScrollBar1.Minimum = tableLayoutPanel1.VerticalScroll.Minimum;
                vScrollBar1.Maximum = tableLayoutPanel1.VerticalScroll.Maximum;

                //Display the control's current value in the scroll bar.
                vScrollBar1.LargeChange = tableLayoutPanel1.VerticalScroll.LargeChange;
                vScrollBar1.SmallChange = 15;
                vScrollBar1.Value = tableLayoutPanel1.VerticalScroll.Value;
                vScrollBar1.Height = tableLayoutPanel1.Height;
                vScrollBar1.Location = new Point(tableLayoutPanel1.Location.X + tableLayoutPanel1.Width - vScrollBar1.Width,
                                                 tableLayoutPanel1.Location.Y);
            }
            else
            {
                vScrollBar1.Hide();
            }
            tableLayoutPanel1.AutoScroll = false;
        }

        /// <summary>
        /// Resets the background image from resources with the constructor's transparency steps,
        /// then scrolls the table. A null e, as from scrollDelta and linkLabel_LinkClicked, takes
        /// the bar's current value instead of the event's.
        /// </summary>
        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            ComponentResourceManager resources =
                new ComponentResourceManager(typeof(Form1));

            Bitmap backImg =
                ((Bitmap)resources.GetObject("$this.BackgroundImage"));
            backImg.MakeTransparent(Color.Black);
            BackgroundImage = backImg;
            TransparencyKey = Color.Red;

            // Dispose
            (resources as IDisposable)?.Dispose();

            tableLayoutPanel1.AutoScroll = false;
            if (e != null)
            {
                tableLayoutPanel1.AutoScrollPosition = new Point(0, e.NewValue);
            }
            else
            {
                tableLayoutPanel1.AutoScrollPosition = new Point(0, vScrollBar1.Value);
            }
        }

        #region doubleBuffering
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // WS_EX_COMPOSITED makes Windows paint the window and its children with double
                // buffering, which keeps the row toggles and scrolling from flickering.
                cp.ExStyle |= 0x02000000; //WS_EX_COMPOSITED       
                return cp;
            }
        }
        #endregion
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// On an explicit dispose the container, and notifyIcon1 with it, is disposed; base.Dispose
        /// runs in finally so the form's own cleanup happens even if that throws. A finalizer call
        /// only passes on to the base.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    disposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
