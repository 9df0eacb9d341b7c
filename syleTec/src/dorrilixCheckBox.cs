using System;
using System.Drawing;
using System.Windows.Forms;

class dorrilixCheckBox : CheckBox {

	public Image disImage;
	public Color disColor;

	public Color orgForeColor;

	public bool disabled = false;

	public dorrilixCheckBox(Image disImage, Color disColor) {
		bool blnSucceeded = false;
		try {
			this.disImage = disImage;
			this.disColor = disColor;

			blnSucceeded = true;
		} finally {
			if (!blnSucceeded) {
				base.Dispose(true);
			}
		}
	}
	public dorrilixCheckBox() {
	}

	public virtual bool Enabled {
		get {
			return (disabled == false);
		}
		set {
			// The colour is saved only while the box is enabled, so disabling it twice never
			// records disColor as the colour to restore.
			if (disabled == false) {
				orgForeColor = ForeColor;
			}

			disabled = (value == false);
			if (disabled == true) {
				ForeColor = disColor;
			} else {
				ForeColor = orgForeColor;
			}
		}
	}

	public virtual bool ScaleChildren {
		get {
			return false;
		}
	}

	/// <summary>
	/// Clicks are dropped while disabled, so the check state cannot change through the mouse.
	/// </summary>
	protected override void OnClick(System.EventArgs e) {
		if (!disabled) {
			base.OnClick(e);
		}
	}
	protected override void OnMouseEnter(System.EventArgs e) {
		if (!disabled) {
			base.OnMouseEnter(e);
		}
	}

	protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
		base.OnPaint(e);
		if (this.disabled && (this.disImage != null)) {
			// The overlay is drawn after the base paint so it sits on top, as a 10x10 image one
			// pixel in from the corner. A box made without an image draws none.
			e.Graphics.DrawImage(this.disImage, 1.0f, 1.0f, 10.0f, 10.0f);
		}
	}
}
