/*
 * Exercises syleTec's Form1 end to end, reaching its private fields and handlers by reflection.
 * Tests prepare the disks.txt machine, the saved selection and the batch files, then start the
 * form and click its buttons, links and tray items. Each disk's state is three words for power,
 * volumes and device, such as "standby offline disabled", and the tests read these back together
 * with button names, tray menu items and the dialogs shown. runMain runs Program.Main itself under
 * a polling timer. raise, clickItem and clickLink call protected On* methods directly, so events
 * fire without real input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;
using syleTec;

[TestFixture]
public class Form1Tests : Harness
{
    [Test]
    public void startListsTheMachinesDisks()
    {
        start();
        Assert.That(form.Visible);
        // The second disk's drive cell shows its letters joined by ';', as listDisks keeps them.
        Assert.That(cell(1, 1, false).Text, Is.EqualTo("E:;F:"));
        Assert.That(cell(2, 2, false).Text, Is.EqualTo("Charlie Disk"));
        Assert.That(field<ToolTip>("toolTip1").GetToolTip(cell(2, 0, false)), Is.EqualTo(alpha));
        // While no disk sleeps, the tray menu holds no disk items, so Exit sits at index 1.
        Assert.That(menu().Items[1].Text, Is.EqualTo("Exit"));
        Assert.That(dialogs, Is.Empty);
    }

    [Test]
    public void savedSettingsComeBackInTheRows()
    {
        // Bravo is saved with Sleep off and Offline and Deactivate on. getDisks finds the saved
        // entry by device path, so columns 1, 3 and 5 of row 1 show these values.
        saveSelection(saved(bravo, false, false, true, true));
        start();
        Assert.That(((CheckBox)cell(1, 1, true)).Checked, Is.False);
        Assert.That(((CheckBox)cell(3, 1, true)).Checked, Is.True);
        Assert.That(((CheckBox)cell(5, 1, true)).Checked, Is.True);
        // A disk seen for the first time is unselected, with Sleep checked.
        Assert.That(((CheckBox)cell(0, 0, false)).Checked, Is.False);
        Assert.That(((CheckBox)cell(1, 0, true)).Checked, Is.True);
        Assert.That(((CheckBox)cell(3, 0, true)).Checked, Is.False);
    }

    [Test]
    public void unreadableSettingsOrDisksAreShown()
    {
        // BinaryFormatter cannot deserialize this text, so getDisks reports the DataFile.dat
        // error. It still lists every disk, each with fresh settings.
        File.WriteAllText("DataFile.dat", "not a list of disks");
        start();
        Assert.That(dialogs[0], Is.StringContaining("DataFile.dat"));
        Assert.That(cell(2, 2, false).Text, Is.EqualTo("Charlie Disk"));
        form.Dispose();

        // With disks.txt gone, listDisks throws and getDisks returns before adding any disk.
        File.Delete("disks.txt");
        start();
        // dialogs keeps the first start's message, so this one is the second entry. With no disks
        // the table has 2 × 0 + 1 = 1 row.
        Assert.That(dialogs[1], Is.StringContaining("hard disks could not be read"));
        Assert.That(field<TableLayoutPanel>("tableLayoutPanel1").RowCount, Is.EqualTo(1));
    }

    [Test]
    public void checkingADiskEnablesItsRowAndDetailsShowAndHide()
    {
        start();
        ((CheckBox)cell(0, 1, false)).Checked = true;
        // Checking a disk's box enables its Go button in column 9.
        Assert.That(cell(9, 1, true).Enabled);
        // Sleep is checked, Offline is not: only Offline may change.
        CheckBox sleep = (CheckBox)cell(1, 1, true);
        CheckBox offline = (CheckBox)cell(3, 1, true);
        CheckBox deactivate = (CheckBox)cell(5, 1, true);
        // The pattern covers Sleep, Offline and Deactivate. Only Offline starts changeable, so the
        // other two show disabled.
        Assert.That(boxesEnabled(1), Is.EqualTo("-+-"));
        offline.Checked = true;
        Assert.That(boxesEnabled(1), Is.EqualTo("+++"));
        // Once Deactivate is on, the expected pattern leaves Offline disabled and makes the other
        // two changeable.
        deactivate.Checked = true;
        Assert.That(boxesEnabled(1), Is.EqualTo("+-+"));

        // Disk 1's link carries LinkData "3", that is 2 × 1 + 1.
        LinkLabel details = detailsLink(1);
        clickLink(details);
        Assert.That(details.Text, Is.EqualTo("Hide Details"));
        // Shown details make the Go button, Sleep and Deactivate visible, but not the control in
        // column 7.
        Assert.That(cell(9, 1, true).Visible && sleep.Visible && deactivate.Visible);
        Assert.That(cell(7, 1, true).Visible, Is.False);
        clickLink(details);
        Assert.That(details.Text, Is.EqualTo("Show Details"));
        Assert.That(cell(9, 1, true).Visible || sleep.Visible, Is.False);

        // A box made without an overlay image is drawn disabled, with no overlay.
        CheckBox plain = (CheckBox)Activator.CreateInstance(sleep.GetType());
        // DeclaredOnly picks the Enabled declared by the box's own class. Without it, a name
        // shared with Control.Enabled could make GetProperty ambiguous.
        plain.GetType().GetProperty("Enabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance |
            System.Reflection.BindingFlags.DeclaredOnly).SetValue(plain, false, null);
        // The bitmap is never inspected; the check is that drawing with no overlay image does not
        // throw.
        plain.DrawToBitmap(new Bitmap(plain.Width, plain.Height), new Rectangle(Point.Empty, plain.Size));
    }

    [Test]
    public void sleepButtonSleepsTheSelectedDisks()
    {
        start();
        // Alpha is set up for sleep alone and Charlie for all three steps, as the states asserted
        // below show; Bravo is left unselected.
        select(0, true, false, false);
        select(2, true, true, true);
        // The progress handler is hooked before the click, so it sees the whole sleep run.
        List<int> progress = recordProgress("sleepWorker");
        clickButton1();
        Assert.That(state(0), Is.EqualTo("standby online enabled"));
        Assert.That(state(1), Is.EqualTo("active online enabled"));
        Assert.That(state(2), Is.EqualTo("standby offline disabled"));
        // A finished run reports 100 as its last progress value.
        Assert.That(progress[progress.Count - 1], Is.EqualTo(100));
        Assert.That(field<Button>("button1").Name, Is.EqualTo("Wake"));
        // Each slept disk gets a checked tray item showing its drives and then its name.
        Assert.That(menuItems(), Is.EqualTo("+D: Alpha Disk|+G: Charlie Disk|"));
        // A slept disk's row button is renamed Stop; Bravo's, which did not sleep, keeps Go.
        Assert.That(new[] { cell(9, 0, true).Name, cell(9, 1, true).Name, cell(9, 2, true).Name },
                    Is.EqualTo(new[] { "Stop", "Go", "Stop" }));
        // The progress overlay is gone and the controls are back.
        Assert.That(form.Controls.Contains(field<Control>("panel2")), Is.False);
        Assert.That(field<Button>("button1").Visible);
        Assert.That(dialogs, Is.Empty);

        // The overlay's bar, as wide as Form1 makes it, goes forward in one-percent steps.
        Control bar = (Control)Activator.CreateInstance(typeof(Form1).Assembly.GetType("DorrilixProgressBar"));
        bar.Size = new Size(480, 40);
        int last = 0;
        for (int percent = 1; percent <= 5; percent++)
        {
            int x = (int)bar.GetType().GetMethod("reportProgress").Invoke(bar, new object[] { percent });
            Assert.That(x, Is.GreaterThan(last));
            last = x;
        }
        bar.Dispose();
    }

    [Test]
    public void wakeButtonWakesEveryProcessedDisk()
    {
        start();
        select(0, true, false, false);
        select(2, true, true, true);
        clickButton1();
        // The handler is hooked only after the sleep, so the list holds only the wake run's
        // progress.
        List<int> progress = recordProgress("wakeWorker");
        clickButton1();
        Assert.That(state(0), Is.EqualTo("active online enabled"));
        Assert.That(state(2), Is.EqualTo("active online enabled"));
        Assert.That(progress[progress.Count - 1], Is.EqualTo(100));
        Assert.That(field<Button>("button1").Name, Is.EqualTo("Sleep"));
        // Waking the whole run removes its disk items from the tray menu.
        Assert.That(menuItems(), Is.EqualTo(""));
        Assert.That(cell(9, 2, true).Name, Is.EqualTo("Go"));
        // Charlie, which had been deactivated, gets back an enabled Go button.
        Assert.That(cell(9, 2, true).Enabled);
    }

    [Test]
    public void oneDiskSleepsAndWakesByItsButtonAndMenuItem()
    {
        start();
        ((CheckBox)cell(0, 1, false)).Checked = true;
        Button go = (Button)cell(9, 1, true);
        // Button.PerformClick does nothing unless the button can be selected, so the details are
        // shown first to make Go visible.
        clickLink(detailsLink(1));
        go.PerformClick();
        waitIdle();
        Assert.That(state(1), Is.EqualTo("standby online enabled"));
        Assert.That(menuItems(), Is.EqualTo("+E:;F: Bravo Disk|"));
        Assert.That(go.Name, Is.EqualTo("Stop"));

        go.PerformClick();
        waitIdle();
        Assert.That(state(1), Is.EqualTo("active online enabled"));
        // Waking a single disk keeps its tray item but unchecks it.
        Assert.That(menuItems(), Is.EqualTo("-E:;F: Bravo Disk|"));
        Assert.That(go.Name, Is.EqualTo("Go"));

        // The same tray item toggles the disk: a click sleeps it, and a second click wakes it.
        clickItem(menu().Items[0]);
        Assert.That(state(1), Is.EqualTo("standby online enabled"));
        Assert.That(menuItems(), Is.EqualTo("+E:;F: Bravo Disk|"));
        clickItem(menu().Items[0]);
        Assert.That(state(1), Is.EqualTo("active online enabled"));
        Assert.That(menuItems(), Is.EqualTo("-E:;F: Bravo Disk|"));
        Assert.That(dialogs, Is.Empty);
    }

    [Test]
    public void savedSelectionSleepsAtStartAndGoesToTheTray()
    {
        // A disk saved as selected, with Sleep and Offline on, is processed at start, and the
        // window hides to the tray.
        saveSelection(saved(bravo, true, true, true, false));
        start();
        Assert.That(state(1), Is.EqualTo("standby offline enabled"));
        Assert.That(state(0), Is.EqualTo("active online enabled"));
        Assert.That(form.Visible, Is.False);
        Assert.That(menuItems(), Is.EqualTo("+E:;F: Bravo Disk|"));
    }

    [Test]
    public void reopenedDuringARunTheWindowShowsTheProgress()
    {
        // The one-second batch keeps the startup run going long enough for the window to be
        // reopened during it.
        writeBatch("beforeSleep.bat", "sleep 1");
        saveSelection(saved(bravo, true, true, false, false));
        // Built with MODE 0 and no device path, the form sleeps the saved selection on its own
        // when shown.
        form = new Form1(new hdControl(), 0, null);
        form.Show();
        waitFor(() => !form.Visible);
        // The tray menu stays disabled while a run is in progress.
        Assert.That(menu().Enabled, Is.False);
        call("notifyIcon1_MouseDoubleClick", null, null);
        Assert.That(form.Visible);
        Assert.That(form.Controls.Contains(field<Control>("panel2")));
        // During a run the progress overlay panel2 covers the window and button1 is hidden.
        Assert.That(field<Button>("button1").Visible, Is.False);
        waitIdle();
        Assert.That(form.Controls.Contains(field<Control>("panel2")), Is.False);
        Assert.That(field<Button>("button1").Visible);
        Assert.That(state(1), Is.EqualTo("standby online enabled"));
        // The window is loaded once, however often its handle is recreated.
        Assert.That(field<TableLayoutPanel>("tableLayoutPanel1").RowCount, Is.EqualTo(7));
        // A second run, started from the tray menu while the window is hidden, shows it too.
        writeBatch("afterSleep.bat", "sleep 1");
        // label4 hides the window. The tray item then starts Bravo's wake while the window is
        // hidden, and reopening it shows that run's overlay.
        raise(field<Label>("label4"), "OnClick", EventArgs.Empty);
        call("contextMenuStrip1_ItemClicked", menu(), new ToolStripItemClickedEventArgs(menu().Items[0]));
        call("notifyIcon1_MouseDoubleClick", null, null);
        Assert.That(form.Controls.Contains(field<Control>("panel2")));
        waitIdle();
        Assert.That(state(1), Is.EqualTo("active online enabled"));
    }

    [Test]
    public void refusedStepsAreShownAndTheRunGoesOn()
    {
        start();
        select(0, true, false, false);
        select(1, true, false, false);
        select(2, true, false, false);
        // Alpha is disabled and Charlie gone by the time they are sent to sleep.
        File.WriteAllText("disks.txt", "spindown 0\n" + disks.Replace("D:|active online enabled", "D:|active online disabled")
                                                             .Replace("13|" + charlie, "14|gone"));
        clickButton1();
        Assert.That(dialogs.Count, Is.EqualTo(2));
        // Each failure produces its own OK dialog, titled with the disk's name, and names the step
        // that failed.
        Assert.That(dialogs[0], Is.StringStarting("syleTec - Alpha Disk|OK|").And.StringContaining("send it to sleep"));
        Assert.That(dialogs[1], Is.StringStarting("syleTec - Charlie Disk|OK|"));
        Assert.That(state(1), Is.EqualTo("standby online enabled"));
        // Bravo still sleeps despite the two failures, and the run ends in the Wake state.
        Assert.That(field<Button>("button1").Name, Is.EqualTo("Wake"));
    }

    [Test]
    public void powerSchemeQuestionYesTurnsTheTimeoutOffAndCancelSleepsNothing()
    {
        // A 20-minute disk timeout makes pwrSchemeSpindownSet raise its question before any disk
        // is processed.
        File.WriteAllText("disks.txt", "spindown 20\n" + disks);
        start();
        select(0, true, false, false);
        answers.Enqueue(DialogResult.Cancel);
        clickButton1();
        // The question shows Cancel, No and Yes with OK hidden; Cancel leaves every disk awake and
        // the button still named Sleep.
        Assert.That(dialogs[0], Is.StringStarting("syleTec - Power scheme|Cancel No Yes|").And.StringContaining("20 minutes"));
        Assert.That(state(0), Is.EqualTo("active online enabled"));
        Assert.That(field<Button>("button1").Name, Is.EqualTo("Sleep"));

        answers.Enqueue(DialogResult.Yes);
        clickButton1();
        // Yes makes setSpindownMinutes write 0 to disks.txt's first line before the disk sleeps.
        Assert.That(File.ReadAllLines("disks.txt")[0], Is.EqualTo("spindown 0"));
        Assert.That(state(0), Is.EqualTo("standby online enabled"));

        // With the timeout now 0, the question returns code -1 and no dialog appears, so the count
        // stays at the two questions.
        clickButton1();
        clickButton1();
        Assert.That(state(0), Is.EqualTo("standby online enabled"));
        Assert.That(dialogs.Count, Is.EqualTo(2));
    }

    [Test]
    public void batchFilesRunBeforeSleepAndAfterWaking()
    {
        writeBatch("beforeSleep.bat", "echo before >> batch.log");
        writeBatch("afterSleep.bat", "echo after >> batch.log");
        start();
        select(0, true, false, false);
        clickButton1();
        // Trim drops the line end that echo writes, because only the before batch has run at this
        // point.
        Assert.That(File.ReadAllText("batch.log").Trim(), Is.EqualTo("before"));
        clickButton1();
        // Waking appends the after batch's line below the before line.
        Assert.That(File.ReadAllLines("batch.log"), Is.EqualTo(new[] { "before", "after" }));
    }

    [Test]
    public void commandLineSleepsTheDiskWhosePathHoldsThePart()
    {
        // MODE 10 is 8 + 2, which means sleep with volumes offline. The done check stops Main once
        // Bravo's tray item shows as checked.
        runMain(new[] { "10", "BRAVO" }, () => menuItems() == "+E:;F: Bravo Disk|");
        Assert.That(state(1), Is.EqualTo("standby offline enabled"));
        Assert.That(state(0), Is.EqualTo("active online enabled"));
    }

    [Test]
    public void dashHPrintsTheUsage()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            // With "-h", Main returns before Application.Run, so the timer never ticks and the
            // call ends at once.
            runMain(new[] { "-h" }, () => true);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.That(output.ToString(), Is.StringStarting("Usage: syleTec [MODE [DEVICEPATH]]").And.StringContaining("16  deactivate"));
    }

    [Test]
    public void exitWakesTheDisksSavesTheSettingsAndEnds()
    {
        saveSelection(saved(bravo, true, true, true, false));
        bool exiting = false, iconDisposed = false;
        // done always returns false, so Main must end through the Exit item. Otherwise the
        // 20-second limit fails the test.
        runMain(new String[0], delegate
        {
            if (!exiting && field<Button>("button1").Name == "Wake" && menu().Enabled)
            {
                exiting = true;
                // The Disposed handler records that disposing the form took the tray icon with it.
                field<NotifyIcon>("notifyIcon1").Disposed += delegate { iconDisposed = true; };
                field<ToolStripMenuItem>("exitToolStripMenuItem1").PerformClick();
            }
            return false;
        });
        Assert.That(state(1), Is.EqualTo("active online enabled"));
        Assert.That(form.IsDisposed && iconDisposed);
        // A fresh hdControl reads the DataFile.dat written on exit, so the assertions check the
        // settings that were saved.
        hdControl hdCl = new hdControl();
        hdCl.getDisks();
        Assert.That(hdCl.diskParamList[1].diskChecked && hdCl.diskParamList[1].offChecked);
        Assert.That(hdCl.diskParamList[0].diskChecked, Is.False);
    }

    /// <summary>
    /// Runs Program.Main until it ends, or until done, checked every 100 ms on its form, says
    /// that the test has seen what it waits for.
    /// </summary>
    private void runMain(String[] args, Func<bool> done)
    {
        // A Windows Forms timer ticks on the UI thread, and only while Main's message loop runs.
        System.Windows.Forms.Timer ticker = new System.Windows.Forms.Timer();
        DateTime end = DateTime.Now.AddSeconds(20);
        ticker.Interval = 100;
        ticker.Tick += delegate
        {
            foreach (Form open in Application.OpenForms)
            {
                // The form field takes whichever Form1 is open and keeps the previous one when
                // none is.
                form = (open as Form1) ?? form;
            }
            if (DateTime.Now > end || (form != null && done()))
            {
                // Application.Exit ends Main's Application.Run, after which Main's using block
                // disposes the form.
                Application.Exit();
            }
        };
        ticker.Start();
        try
        {
            // Main has no access modifier, so it is private and needs NonPublic | Static.
            typeof(Form1).Assembly.GetType("syleTec.Program").GetMethod("Main", System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Static).Invoke(null, new object[] { args });
        }
        finally
        {
            ticker.Dispose();
        }
        // Reaching the 20-second limit also ends the loop through Application.Exit, so this check
        // tells a timeout from a normal end.
        Assert.That(DateTime.Now, Is.LessThan(end), "the program did not end");
    }

    [Test]
    public void helpLabelOpensTheHelpDialog()
    {
        start();
        raise(field<Label>("label1"), "OnClick", EventArgs.Empty);
        Assert.That(dialogs.Count, Is.EqualTo(1));
        // The help dialog's title, OK button and text all arrive as one entry in dialogs.
        Assert.That(dialogs[0], Is.StringStarting("syleTec Information|OK|syleTec v. 0.4.0 Beta"));
        Assert.That(dialogs[0], Is.StringContaining("'beforeSleep.bat' or 'afterSleep.bat'"));
    }

    [Test]
    public void minimizeLabelHidesTheWindowAndTheTrayIconShowsIt()
    {
        start();
        raise(field<Label>("label4"), "OnClick", EventArgs.Empty);
        // Minimizing through label4 both hides the window and removes it from the taskbar.
        Assert.That(form.Visible || form.ShowInTaskbar, Is.False);
        call("notifyIcon1_MouseDoubleClick", null, null);
        waitIdle();
        Assert.That(form.Visible && form.ShowInTaskbar);
        Assert.That(form.WindowState, Is.EqualTo(FormWindowState.Normal));
        // Three disks give 2 × 3 + 1 = 7 rows; that count after reopening shows the table was not
        // built twice.
        Assert.That(field<TableLayoutPanel>("tableLayoutPanel1").RowCount, Is.EqualTo(7));
        form.WindowState = FormWindowState.Maximized;
        // The form does not stay maximized; setting Maximized returns it to Normal.
        Assert.That(form.WindowState, Is.EqualTo(FormWindowState.Normal));
    }

    [Test]
    public void mouseWheelScrollsTheDiskList()
    {
        // A second, altered copy of the disk lines doubles the list, so it needs scrolling.
        File.WriteAllText("disks.txt", "spindown 0\n" + disks + disks.Replace("|1", "|2").Replace("|T", "|U"));
        start();
        VScrollBar bar = field<VScrollBar>("vScrollBar1");
        // Maximum − LargeChange + 1 is the highest value a ScrollBar reaches by scrolling.
        int top = bar.Maximum - bar.LargeChange + 1;
        // One notch down moves 6 pixels, up to the highest value the bar reaches.
        raise(form, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 100, -120));
        Assert.That(bar.Value, Is.EqualTo(Math.Min(6, top)).And.GreaterThan(0));
        // Ten notches up clamp the bar at 0.
        raise(form, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 100, 120 * 10));
        Assert.That(bar.Value, Is.EqualTo(0));
    }

    [Test]
    public void windowIsDraggedFromTheFormAndFromARow()
    {
        start();
        Point location = form.Location;
        // A press at (10, 10) then a move to (30, 25) shifts the window by (20, 15).
        raise(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
        raise(form, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 30, 25, 0));
        Assert.That(form.Location, Is.EqualTo(new Point(location.X + 20, location.Y + 15)));
        Control drives = cell(1, 0, false);
        // In the drives cell, a press at (5, 5) then a move to (0, 0) shifts the window by (−5,
        // −5), to +15, +10 overall.
        raise(drives, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        raise(drives, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0));
        Assert.That(form.Location, Is.EqualTo(new Point(location.X + 15, location.Y + 10)));
        // Without the left button the window stays.
        raise(drives, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 50, 50, 0));
        Assert.That(form.Location, Is.EqualTo(new Point(location.X + 15, location.Y + 10)));
    }

    private void raise(Control control, String method, EventArgs e)
    {
        // The walk climbs from the control's type to the first base type that declares the method.
        // The method must exist somewhere in that chain, since the loop has no other exit.
        for (Type type = control.GetType(); ; type = type.BaseType)
        {
            System.Reflection.MethodInfo on = type.GetMethod(method, System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
            if (on != null)
            {
                on.Invoke(control, new object[] { e });
                return;
            }
        }
    }

    // A click on a shown menu item reaches the menu's ItemClicked.
    private void clickItem(ToolStripItem item)
    {
        // The menu is never shown, so ToolStrip.OnItemClicked is called on it directly to reach
        // Form1's ItemClicked handler.
        typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(menu(), new object[] { new ToolStripItemClickedEventArgs(item) });
        waitIdle();
    }

    private List<int> recordProgress(String worker)
    {
        List<int> progress = new List<int>();
        // Each progress report appends the value of the form's progress field at that moment.
        field<System.ComponentModel.BackgroundWorker>(worker).ProgressChanged += delegate { progress.Add(field<int>("progress")); };
        return progress;
    }

    // The disk items of the menu, each "+" when checked, else "-", with its text.
    private String menuItems()
    {
        String result = "";
        foreach (ToolStripItem item in menu().Items)
        {
            // Separators and Exit are skipped, so the result is "" when the menu has no disk
            // items.
            if (item is ToolStripMenuItem && item.Text != "Exit")
                result += (((ToolStripMenuItem)item).Checked ? "+" : "-") + item.Text + "|";
        }
        return result;
    }

    // Sleep, Offline and Deactivate of a disk, + when enabled (dorrilixCheckBox.Enabled).
    private String boxesEnabled(int disk)
    {
        String result = "";
        foreach (int column in new[] { 1, 3, 5 })
        {
            Control box = cell(column, disk, true);
            // The box's public field disabled gives "-", and its absence gives "+"; columns 1, 3
            // and 5 are Sleep, Offline and Deactivate.
            result += (bool)box.GetType().GetField("disabled").GetValue(box) ? "-" : "+";
        }
        return result;
    }

    private LinkLabel detailsLink(int disk)
    {
        foreach (Control c in field<TableLayoutPanel>("tableLayoutPanel1").Controls)
        {
            // Row r's link carries LinkData 2r + 1 as a string; null comes back when no link
            // matches.
            if (c is LinkLabel && ((LinkLabel)c).Links[0].LinkData.Equals((2 * disk + 1) + ""))
                return (LinkLabel)c;
        }
        return null;
    }

    // Mono does not place the link (README, "Known under Mono"), so its LinkClicked is raised here.
    private void clickLink(LinkLabel link)
    {
        // The event gets the link's first Link, whose LinkData identifies the row.
        typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
    }
}
