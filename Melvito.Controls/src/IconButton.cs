/*
 * Draws a round raised button that holds a smaller square icon shape, and shows a sunken fill
 * while the mouse is pressed. Mouse presses and clicks on the inner icon are passed to the outer
 * button, so it reacts the same wherever it is pressed. Releasing the mouse or leaving the button
 * restores the raised fill.
 */
namespace Melvito.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class IconButton : Shape
    {
        /// <summary>
        /// The inner shape; its Click is raised again as this control's Click.
        /// </summary>
        private IconShape Icon;

        private System.ComponentModel.IContainer components = null;

        public IconButton()
        {
            InitializeComponent();
        }

        public IconShape IconShape
        {
            get
            {
                return Icon;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Placing the 21-pixel icon at (6,6) centres it in the 33-pixel button: 6 + 21 + 6 = 33.
        /// </summary>
        private void InitializeComponent()
        {
            this.Icon = new Melvito.Controls.IconShape( );
            this.SuspendLayout( );
            // 
            // Icon
            // 
            this.Icon.BackColor = System.Drawing.Color.LightGray;
            this.Icon.BackColorLight = System.Drawing.Color.White;
            this.Icon.BorderColorDark = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Icon.BorderColorLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.Icon.BorderStyle = Melvito.Controls.Shape.BorderStyles.Engraved;
            this.Icon.BorderWidth = 1;
            this.Icon.FillStyle = Melvito.Controls.Shape.FillStyles.Sunken;
            this.Icon.Icon = Melvito.Controls.IconShapes.Close;
            this.Icon.LineWidth = 6;
            this.Icon.Location = new System.Drawing.Point(6, 6);
            this.Icon.Name = "Icon";
            this.Icon.PrimitiveShape = Melvito.Controls.Shape.PrimitiveShapes.Rectangle;
            this.Icon.ShapeSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            this.Icon.Size = new System.Drawing.Size(21, 21);
            this.Icon.TabIndex = 0;
            this.Icon.Click += new System.EventHandler(this.Icon_Click);
            this.Icon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Icon_MouseDown);
            this.Icon.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Icon_MouseUp);
            // 
            // IconButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Navy;
            this.BackColorLight = System.Drawing.Color.LightSkyBlue;
            this.BorderWidth = 1;
            this.Controls.Add(this.Icon);
            this.FillStyle = Melvito.Controls.Shape.FillStyles.Raised;
            this.Name = "IconButton";
            this.PrimitiveShape = Melvito.Controls.Shape.PrimitiveShapes.Ellipse;
            this.Size = new System.Drawing.Size(33, 33);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IconButton_MouseDown);
            this.MouseLeave += new System.EventHandler(this.IconButton_MouseLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.IconButton_MouseUp);
            this.ResumeLayout(false);

        }

        #region Private Methods

        private void Icon_MouseDown(object sender, MouseEventArgs e)
        {
            // Presses on the icon also reach the button's handler, so the outer fill sinks
            // wherever the button is pressed.
            IconButton_MouseDown(this, e);
        }

        private void Icon_MouseUp(object sender, MouseEventArgs e)
        {
            IconButton_MouseUp(this, e);
        }

        private void Icon_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        #endregion

        protected override void Shape_Paint(object sender, PaintEventArgs e)
        {
            base.Shape_Paint(sender, e);
        }

        private void IconButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.FillStyle = Melvito.Controls.Shape.FillStyles.Sunken;
        }

        private void IconButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.FillStyle = Melvito.Controls.Shape.FillStyles.Raised;
        }

        private void IconButton_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the button while the mouse is held also restores the raised fill.
            this.FillStyle = Melvito.Controls.Shape.FillStyles.Raised;
        }
    }
}
