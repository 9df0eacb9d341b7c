using System;
using System.Windows.Forms;
using System.Drawing;

// Class DorrilixProgressBar
partial class DorrilixProgressBar : Panel {
	private int x;
	private int width;
	private int limit;

	public System.Windows.Forms.Timer step;
	public SolidBrush brush;

	public int xStep;
	public int div;

	public DorrilixProgressBar() {
		bool blnSucceeded = false;
		try {
			x = 0;
			limit = 0;

			xStep = 4;
			div = 2;

			step = new System.Windows.Forms.Timer();

			step.Enabled = false;

			// Each tick advances x by xStep, so with the defaults the bar grows 4 pixels every 20
			// ms.
			step.Interval = 20;

			step.Tick += new System.EventHandler(this.performStep);

			// Paint
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.paintProgress);

			blnSucceeded = true;
		} finally {
			if (!blnSucceeded) {
				base.Dispose(true);
			}
		}
	}


	// Methods
	public int reportProgress(int v) {
		int p;

		width = this.Width - this.Padding.Left;
		width -=  this.Padding.Right;
			
		if (step.Enabled) {
			step.Stop();

			// A running animation snaps to its target rounded down to a multiple of xStep, e.g.
			// limit 103 with xStep 4 gives 100.
			x = (limit / xStep) * xStep;
			paintProgress(null, null);
		}

		step.Stop();

		// The percentage is mapped onto the inner width, e.g. width 200 at 50 gives 100.
		p = (int)((float)(width / (double)100) * (double)v);

		if (limit != p) {
			limit = p;

			// If the target is within one step plus div of x, the bar is drawn at the target at
			// once; a farther one is animated on from x. Both wait for the message loop.
			if ((div + xStep + x) >= p) {
				x = p;
				paintProgress(null, null);
			} else {
				step.Start();
			}
		}

		return x;
	}

	public void init() {
		x = -1;
		paintProgress(null, null);

		x = 0;
	}


	// Methods which are not in the public interface
	private void performStep(object sender, System.EventArgs e) {
		x = (xStep + x);

		// Stepping stops once the next position would come within div of limit.
		if ((div + x) < limit) {

			paintProgress(null, null);

		} else {
			step.Stop();
		}
	}

	// Called by code with (null, null), the panel is repainted through its Paint event: the
	// background clears it, then the bar is drawn in ForeColor from the left padding to x, between
	// the top and bottom padding. With x at -1 nothing is drawn.
	private void paintProgress(object sender, PaintEventArgs e) {
		if (e == null) {
			Invalidate();
			return;
		}
		if (x > 0) {
			if ((brush == null) || (brush.Color != ForeColor)) {
				brush = new SolidBrush(ForeColor);
			}
			e.Graphics.FillRectangle(brush, Padding.Left, Padding.Top, x, Height - Padding.Top - Padding.Bottom);
		}
	}
}
