/*
 * Gives each NUnit test its own fresh temporary working folder holding a disks.txt, then drives
 * Form1 through reflection on its private fields and methods. A WinForms timer started in setUp
 * polls the open forms every 50 ms. It logs each visible errorMSG1 into dialogs and closes it with
 * the next queued answer. waitIdle and waitFor pump messages on the test thread, so that timer and
 * the form's background workers can make progress. tearDown disposes the form, puts back any batch
 * files replaced by writeBatch, and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using syleTec;

/// <summary>
/// Runs Form1 and hdControl as Program joins them, in a folder of the test's own with a disks.txt
/// for the stand-in machine. Each errorMSG1 shown is recorded as "title|buttons|text" and answered
/// from answers (OK when it is empty).
/// </summary>
public class Harness
{
    /// <summary>
    /// Null until start runs; tearDown disposes it only when it was set.
    /// </summary>
    protected Form1 form;
    protected List<String> dialogs = new List<String>();
    protected Queue<DialogResult> answers = new Queue<DialogResult>();
    private System.Windows.Forms.Timer watcher;
    private String folder;
    /// <summary>
    /// Maps each replaced batch file's full path to the text it held before the first writeBatch
    /// call on it.
    /// </summary>
    private Dictionary<String, String> batchFiles = new Dictionary<String, String>();

    protected const String alpha = @"\\?\TEST#DISK_ALPHA#1";
    protected const String bravo = @"\\?\TEST#DISK_BRAVO#2";
    protected const String charlie = @"\\?\TEST#DISK_CHARLIE#3";
    /// <summary>
    /// Fields on each line are number, device path, name, drive letters separated by ';', and
    /// state; state reads the fifth field.
    /// </summary>
    protected const String disks =
        "11|" + alpha + "|Alpha Disk|D:|active online enabled\n" +
        "12|" + bravo + "|Bravo Disk|E:;F:|active online enabled\n" +
        "13|" + charlie + "|Charlie Disk|G:|active online enabled\n";

    [SetUp]
    public void setUp()
    {
        folder = Path.Combine(Path.GetTempPath(), "syleTec-test-" + Guid.NewGuid());
        Directory.CreateDirectory(folder);
        // The working directory points here, so disks.txt, DataFile.dat and the reads in state all
        // resolve inside this folder.
        Environment.CurrentDirectory = folder;
        // The header line shifts every disk row down by one, which state relies on.
        File.WriteAllText("disks.txt", "spindown 0\n" + disks);
        dialogs.Clear();
        answers.Clear();
        form = null;
        watcher = new System.Windows.Forms.Timer();
        watcher.Interval = 50;
        watcher.Tick += answer;
        watcher.Start();
    }

    [TearDown]
    public void tearDown()
    {
        watcher.Dispose();
        if (form != null)
        {
            form.Dispose();
        }
        // Writes back the original text of every batch file that writeBatch replaced.
        foreach (KeyValuePair<String, String> batch in batchFiles)
        {
            File.WriteAllText(batch.Key, batch.Value);
        }
        // Leaves the folder first, since Windows refuses to delete a directory that is a process's
        // current directory.
        Environment.CurrentDirectory = Path.GetTempPath();
        Directory.Delete(folder, true);
    }

    private void answer(object sender, EventArgs e)
    {
        foreach (Form open in Application.OpenForms)
        {
            if (open is errorMSG1 && open.Visible)
            {
                String buttons = "";
                // Controls[1] is read as the button container and Controls[0] as the message text,
                // so errorMSG1's control order must match this; hidden buttons are skipped. For
                // example, visible OK and Cancel buttons give "OK Cancel".
                foreach (Control button in open.Controls[1].Controls)
                {
                    buttons += button.Visible ? button.Text + " " : "";
                }
                dialogs.Add(open.Text + "|" + buttons.Trim() + "|" + open.Controls[0].Text);
                // Setting DialogResult on a modally shown form closes it with that value; only one
                // dialog is handled per tick.
                open.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                return;
            }
        }
    }

    protected void start()
    {
        form = new Form1(new hdControl(), 0, null);
        form.Show();
        waitIdle();
    }

    /// <summary>Pumps messages until no worker runs and the GUI is unlocked.</summary>
    protected void waitIdle()
    {
        waitFor(() => menu().Enabled && !busy("sleepWorker") && !busy("wakeWorker") &&
                      !busy("sleepSingleWorker") && !busy("wakeSingleWorker"));
    }

    protected void waitFor(Func<bool> done)
    {
        // Each pass pumps messages once before testing done, and the assertion fails the test once
        // 20 seconds have passed.
        DateTime end = DateTime.Now.AddSeconds(20);
        do
        {
            Application.DoEvents();
            Thread.Sleep(10);
            Assert.That(DateTime.Now, Is.LessThan(end), "timed out");
        } while (!done());
    }

    private bool busy(String worker)
    {
        return field<System.ComponentModel.BackgroundWorker>(worker).IsBusy;
    }

    protected T field<T>(String name)
    {
        // Throws NullReferenceException if Form1 has no private instance field of that name.
        return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    protected object call(String name, params object[] args)
    {
        return typeof(Form1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
    }

    protected ContextMenuStrip menu()
    {
        return field<ContextMenuStrip>("contextMenuStrip1");
    }

    /// <summary>The control in a column of disk i's row (details false) or details row.</summary>
    protected Control cell(int column, int disk, bool details)
    {
        // Each disk takes two rows: row 2*disk is its main row and row 2*disk+1 its details row,
        // so disk 1's details are in row 3.
        return field<TableLayoutPanel>("tableLayoutPanel1").GetControlFromPosition(column, 2 * disk + (details ? 1 : 0));
    }

    protected void select(int disk, bool sleep, bool offline, bool deactivate)
    {
        ((CheckBox)cell(0, disk, false)).Checked = true;
        ((CheckBox)cell(1, disk, true)).Checked = sleep;
        ((CheckBox)cell(3, disk, true)).Checked = offline;
        ((CheckBox)cell(5, disk, true)).Checked = deactivate;
    }

    protected void clickButton1()
    {
        field<Button>("button1").PerformClick();
        waitIdle();
    }

    /// <summary>disk's state in disks.txt: "active online enabled" and the like.</summary>
    protected String state(int disk)
    {
        // Index disk + 1 skips the spindown header, so state(0) returns "active online enabled"
        // from the Alpha line.
        return File.ReadAllLines("disks.txt")[disk + 1].Split('|')[4];
    }

    /// <summary>Replaces a batch file beside syleTec.exe until the test ends.</summary>
    protected void writeBatch(String name, String commands)
    {
        String path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        if (!batchFiles.ContainsKey(path))
        {
            // Only the first original is kept, so repeated writes within one test still restore
            // the file as it was.
            batchFiles[path] = File.ReadAllText(path);
        }
        File.WriteAllText(path, "@echo off\nrem written by the test\n" + commands + "\n");
    }

    protected void saveSelection(params diskParam[] saved)
    {
        // Written to the current test folder, so it is deleted along with that folder.
        using (Stream file = new FileStream("DataFile.dat", FileMode.Create))
        {
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new List<diskParam>(saved));
        }
    }

    protected static diskParam saved(String devicePath, bool diskChecked, bool sleep, bool offline, bool deactivate)
    {
        diskParam dp = new diskParam();
        dp.devicePath = devicePath;
        dp.diskChecked = diskChecked;
        dp.sleepChecked = sleep;
        dp.offChecked = offline;
        dp.deactChecked = deactivate;
        return dp;
    }
}
