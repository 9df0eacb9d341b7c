/*
 * A blank 300 by 300 window that owns a component container; the constructor disposes the form if
 * setup throws, and disposal releases the container before the form itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Uninstall
{
	public class Form1 : Form
	{
		private Container components;

		public Form1()
		{
			bool blnSucceeded = false;
			try
			{
				this.InitializeComponent();
				blnSucceeded = true;
			}
			finally
			{
				// The exception still propagates after this.
				if (!blnSucceeded)
				{
					base.Dispose(true);
				}
			}
		}

		private void DisposeComponents()
		{
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.Size = new Size(300, 300);
			this.Text = "Form1";
			this.Padding = new Padding(0);
			base.AutoScaleMode = AutoScaleMode.Font;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DisposeComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				// Without disposing, the container is left alone.
				base.Dispose(false);
			}
		}
	}
}
