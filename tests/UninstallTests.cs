/*
 * Checks that Uninstall.Program.Main shows a visible 300 by 300 Form1 titled Form1, and returns
 * once that window is closed, leaving the form disposed.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

[TestFixture]
public class UninstallTests
{
    [Test]
    public void startOpensItsWindowAndEndsWhenItIsClosed()
    {
        Form shown = null;
        String seen = null;
        System.Windows.Forms.Timer ticker = new System.Windows.Forms.Timer();
        ticker.Interval = 100;
        ticker.Tick += delegate
        {
            // Stopped first so it runs once; it fires while Main is still running, records the
            // newest open form and closes it, which lets Invoke return.
            ticker.Stop();
            shown = Application.OpenForms[Application.OpenForms.Count - 1];
            seen = shown.Visible + " " + shown.Text + " " + shown.Size;
            shown.Close();
        };
        ticker.Start();
        // Main is non-public and static, so it is reached by reflection through the Uninstall
        // assembly.
        typeof(Uninstall.Form1).Assembly.GetType("Uninstall.Program")
            .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        ticker.Dispose();
        Assert.That(shown, Is.InstanceOf<Uninstall.Form1>());
        Assert.That(seen, Is.EqualTo("True Form1 " + new Size(300, 300)));
        Assert.That(shown.IsDisposed);
    }
}
