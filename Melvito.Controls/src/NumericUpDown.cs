/*
 * A WinForms control shows an integer between Minimum and Maximum in a centered label, with a left
 * and a right button shape that step it down or up by one. Each button carries an arrow icon
 * placed inside its bounds. Icon and button send clicks and mouse events to the same handlers, and
 * the icon is mapped back to its button so the button shows the pressed look. Every change goes
 * through the Value setter, which range-checks the value, updates the label and raises
 * ValueChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Melvito.Controls;
namespace Melvito.Controls
{
	public class NumericUpDown : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblValue;
		private IconShape iconRight;
		private Shape btnRight;
		private IconShape iconLeft;
		private Shape btnLeft;
		private int _min = 0;
		private int _max = 100;
		private int _value = 0;
		/// <summary>
		/// Raised from the Value setter on every accepted assignment, even one that keeps the same
		/// number, and through Minimum or Maximum when they clamp Value.
		/// </summary>
		public event ValueChangedEventHandler ValueChanged;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public NumericUpDown()
		{
			InitializeComponent();
		}
		public int Minimum
		{
			get
			{
				return _min;
			}
			set
			{
				// _min is stored before clamping so the Value setter's range check accepts the new
				// limit; e.g. Value 5 with Minimum set to 10 moves Value to 10 and raises
				// ValueChanged. A Minimum above Maximum raises Maximum to it.
				_min = value;
				if (_max < _min)
					_max = _min;
				if (Value < _min)
					Value = _min;
			}
		}
		public int Maximum
		{
			get
			{
				return _max;
			}
			set
			{
				// A Maximum below Minimum lowers Minimum to it.
				_max = value;
				if (_min > _max)
					_min = _max;
				if (Value > _max)
					Value = _max;
			}
		}
		public int Value
		{
			get
			{
				return _value;
			}
			set
			{
				// Bounds are inclusive; an out-of-range value throws and leaves the stored value,
				// the label and the event untouched.
				if (value >= _min && value <= _max)
				{
					_value = value;
					if (lblValue != null)
						lblValue.Text = value.ToString();
					if (ValueChanged != null)
						ValueChanged(this, new ValueChangedEventArgs(value));
				}
				else
					throw new ArgumentOutOfRangeException(String.Format("Value ({0}) must be between Minimum ({1}) and Maxium ({2}).", value, _min, _max));
			}
		}
    /// <summary>
    /// An arrow icon stands for the button under it.
    /// </summary>
    private Shape ButtonOf(object sender)
    {
			if (sender == iconRight) return btnRight;
			if (sender == iconLeft) return btnLeft;
			// Any other sender must be a Shape, or the cast throws.
			return (Shape) sender;
    }
    private void button_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
			ButtonOf(sender).FillStyle = Shape.FillStyles.Sunken;
    }
    private void button_MouseLeave(object sender, System.EventArgs e)
    {
      // Leaving restores the raised look, so a press dragged off the button does not stay sunken.
      ButtonOf(sender).FillStyle = Shape.FillStyles.Raised;
    }
    private void button_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
			ButtonOf(sender).FillStyle = Shape.FillStyles.Raised;
    }
    private void buttonRight_Click(object sender, System.EventArgs e)
    {
			// The guard keeps a click at Maximum from throwing; with Maximum 100 and Value 100 the
			// click does nothing.
			if (Value < _max)
				Value += 1;
    }
    private void buttonLeft_Click(object sender, System.EventArgs e)
    {
			// Same guard at the lower end, so a click at Minimum is ignored.
			if (Value > _min)
				Value -= 1;
    }
			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
					if( disposing && components != null )
					{
							components.Dispose();
					}
					base.Dispose( disposing );
			}

			#region Component Designer generated code
			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
            this.lblValue = new System.Windows.Forms.Label();
            this.iconRight = new Melvito.Controls.IconShape();
            this.btnRight = new Melvito.Controls.Shape();
            this.iconLeft = new Melvito.Controls.IconShape();
            this.btnLeft = new Melvito.Controls.Shape();
            this.SuspendLayout();
            // 
            // lblValue
            // 
            this.lblValue.Location = new System.Drawing.Point(-1, -1);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(87, 21);
            this.lblValue.TabIndex = 2;
            this.lblValue.Text = "0";
            this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // iconRight
            // 
            this.iconRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.iconRight.BackColorLight = System.Drawing.Color.White;
            this.iconRight.BorderColorDark = System.Drawing.Color.Black;
            this.iconRight.BorderColorLight = System.Drawing.Color.White;
            this.iconRight.BorderStyle = Melvito.Controls.Shape.BorderStyles.None;
            this.iconRight.BorderWidth = 0;
            this.iconRight.FillStyle = Melvito.Controls.Shape.FillStyles.Sunken;
            this.iconRight.Icon = Melvito.Controls.IconShapes.Right;
            this.iconRight.LineWidth = 0;
            this.iconRight.Location = new System.Drawing.Point(68, 3);
            this.iconRight.Name = "iconRight";
            this.iconRight.PrimitiveShape = Melvito.Controls.Shape.PrimitiveShapes.Rectangle;
            this.iconRight.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            this.iconRight.Size = new System.Drawing.Size(11, 13);
            this.iconRight.TabIndex = 4;
            this.iconRight.Click += new System.EventHandler(this.buttonRight_Click);
            this.iconRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.iconRight.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.iconRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnRight
            // 
            this.btnRight.BackColor = System.Drawing.Color.Navy;
            this.btnRight.BackColorLight = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(255)))));
            this.btnRight.BorderColorDark = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.btnRight.BorderColorLight = System.Drawing.Color.White;
            this.btnRight.BorderStyle = Melvito.Controls.Shape.BorderStyles.Forged;
            this.btnRight.BorderWidth = 1;
            this.btnRight.FillStyle = Melvito.Controls.Shape.FillStyles.Raised;
            this.btnRight.Location = new System.Drawing.Point(61, 0);
            this.btnRight.Name = "btnRight";
            this.btnRight.PrimitiveShape = Melvito.Controls.Shape.PrimitiveShapes.Rectangle;
            this.btnRight.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            this.btnRight.Size = new System.Drawing.Size(23, 20);
            this.btnRight.TabIndex = 3;
            this.btnRight.Click += new System.EventHandler(this.buttonRight_Click);
            this.btnRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnRight.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // iconLeft
            // 
            this.iconLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.iconLeft.BackColorLight = System.Drawing.Color.White;
            this.iconLeft.BorderColorDark = System.Drawing.Color.Black;
            this.iconLeft.BorderColorLight = System.Drawing.Color.White;
            this.iconLeft.BorderStyle = Melvito.Controls.Shape.BorderStyles.None;
            this.iconLeft.BorderWidth = 0;
            this.iconLeft.FillStyle = Melvito.Controls.Shape.FillStyles.Sunken;
            this.iconLeft.Icon = Melvito.Controls.IconShapes.Left;
            this.iconLeft.LineWidth = 0;
            this.iconLeft.Location = new System.Drawing.Point(5, 3);
            this.iconLeft.Name = "iconLeft";
            this.iconLeft.PrimitiveShape = Melvito.Controls.Shape.PrimitiveShapes.Rectangle;
            this.iconLeft.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            this.iconLeft.Size = new System.Drawing.Size(11, 13);
            this.iconLeft.TabIndex = 1;
            this.iconLeft.Click += new System.EventHandler(this.buttonLeft_Click);
            this.iconLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.iconLeft.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.iconLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnLeft
            // 
            this.btnLeft.BackColor = System.Drawing.Color.Navy;
            this.btnLeft.BackColorLight = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(255)))));
            this.btnLeft.BorderColorDark = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.btnLeft.BorderColorLight = System.Drawing.Color.White;
            this.btnLeft.BorderStyle = Melvito.Controls.Shape.BorderStyles.Forged;
            this.btnLeft.BorderWidth = 1;
            this.btnLeft.FillStyle = Melvito.Controls.Shape.FillStyles.Raised;
            this.btnLeft.Location = new System.Drawing.Point(0, 0);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.PrimitiveShape = Melvito.Controls.Shape.PrimitiveShapes.Rectangle;
            this.btnLeft.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            this.btnLeft.Size = new System.Drawing.Size(23, 20);
            this.btnLeft.TabIndex = 0;
            this.btnLeft.Click += new System.EventHandler(this.buttonLeft_Click);
            this.btnLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnLeft.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // NumericUpDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.iconRight);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.iconLeft);
            this.Controls.Add(this.btnLeft);
            this.Controls.Add(this.lblValue);
            this.MaximumSize = new System.Drawing.Size(200, 22);
            this.Name = "NumericUpDown";
            this.Size = new System.Drawing.Size(84, 20);
            this.ResumeLayout(false);

			}
			#endregion
	}
}
