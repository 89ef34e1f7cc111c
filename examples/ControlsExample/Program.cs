/*
 * Builds one form with a 520 by 260 client area and lays controls on it at fixed pixel positions:
 * a row of shapes at y 10, a row of icons at y 90, and text, button and up-down controls at y 150.
 * Place gives most of them a square size and a SteelBlue background. Main then runs the form's
 * message loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melvito.Controls;

namespace ControlsExample
{
    /// <summary>
    /// Example: a window showing each Melvito control; NumericUpDown's ValueChanged and
    /// IconButton's Click are written to the console.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Sets position, a square size and the backdrop color, then adds the control to the form.
        /// </summary>
        private static void Place(Form form, Control control, int x, int y, int size)
        {
            control.Location = new Point(x, y);
            control.Size = new Size(size, size);
            control.BackColor = Color.SteelBlue;
            form.Controls.Add(control);
        }

        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "Melvito.Controls";
            form.ClientSize = new Size(520, 260);

            Shape.BorderStyles[] borders = { Shape.BorderStyles.Solid, Shape.BorderStyles.Engraved, Shape.BorderStyles.Embossed };
            Shape.FillStyles[] fills = { Shape.FillStyles.Flat, Shape.FillStyles.Raised, Shape.FillStyles.Sunken };
            for (int i = 0; i < 3; i++)
            {
                Shape ellipse = new Shape();
                ellipse.PrimitiveShape = Shape.PrimitiveShapes.Ellipse;
                ellipse.BorderStyle = borders[i];
                ellipse.FillStyle = fills[i];
                Place(form, ellipse, 10 + 60 * i, 10, 50);
                Shape rectangle = new Shape();
                rectangle.PrimitiveShape = Shape.PrimitiveShapes.Rectangle;
                rectangle.BorderStyle = borders[i];
                // Rectangles take the fills in reverse order, so at i = 0 the ellipse is Flat
                // while the rectangle is Sunken.
                rectangle.FillStyle = fills[2 - i];
                Place(form, rectangle, 190 + 60 * i, 10, 50);
            }

            Polygon polygon = new Polygon();
            polygon.PolygonSides = 6;
            Place(form, polygon, 370, 10, 50);
            RoundedRectangle rounded = new RoundedRectangle();
            Place(form, rounded, 430, 10, 64);
            // The radius is set after Place has sized this control to 64 by 64.
            rounded.RoundingCornerRadius = 12;

            int x = 10;
            // Icons step 44 px apart from x 10, which leaves 8 px between 36 px squares; there is
            // one per IconShapes value.
            foreach (IconShapes icon in Enum.GetValues(typeof(IconShapes)))
            {
                IconShape shape = new IconShape();
                shape.Icon = icon;
                Place(form, shape, x, 90, 36);
                x += 44;
            }

            TextShape text = new TextShape();
            text.Caption = "Melvito";
            text.Font = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold);
            // This control is positioned by hand rather than through Place, so it is 200 by 40 and
            // DarkRed.
            text.Location = new Point(10, 150);
            text.Size = new Size(200, 40);
            text.BackColor = Color.DarkRed;
            form.Controls.Add(text);

            IconButton button = new IconButton();
            button.Location = new Point(230, 150);
            button.Click += delegate { Console.WriteLine("IconButton Click"); };
            form.Controls.Add(button);

            Melvito.Controls.NumericUpDown number = new Melvito.Controls.NumericUpDown();
            number.Location = new Point(290, 150);
            number.Maximum = 5;
            number.ValueChanged += delegate(object sender, ValueChangedEventArgs e) { Console.WriteLine("NumericUpDown ValueChanged {0}", e.Value); };
            form.Controls.Add(number);

            // Blocks until the form is closed.
            Application.Run(form);
        }
    }
}
