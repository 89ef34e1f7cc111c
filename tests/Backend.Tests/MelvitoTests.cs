/*
 * Tests the Melvito controls and TextSettings. NumericUpDown is driven through its named child
 * buttons, whose protected OnClick is invoked by reflection, and each ValueChanged value is
 * recorded. The shape tests set sizes and icons and then check which points the control's Region
 * contains. TextSettings is tested in process by setting its private static loaded flag, and also
 * by running the compiled example program twice in a fresh folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Melvito.Controls;
using Melvito.TextSettings;
using Xunit;
using NumericUpDown = Melvito.Controls.NumericUpDown;
using TextSettings = Melvito.TextSettings.TextSettings;

namespace Backend.Tests
{
    public class MelvitoTests
    {
        private static void Click(NumericUpDown control, string button)
        {
            // Searches only direct children and takes the first control with that name.
            Control shape = control.Controls.Find(button, false)[0];
            // OnClick is protected, so reflection calls it, which raises Click just as a real
            // click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(shape, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void NumericUpDownKeepsItsValueBetweenTheLimits()
        {
            List<int> changes = new List<int>();
            using (NumericUpDown number = new NumericUpDown())
            {
                // Expected changes: 1 when Value is set, 2 when the new Minimum lifts it, then 3
                // from the first right click. The second right click stays at 3 and records
                // nothing. Then 2 when Maximum drops, 5 when Minimum pushes Maximum up, and 1 when
                // Maximum pulls Minimum down.
                number.ValueChanged += (sender, e) => changes.Add(e.Value);
                number.Maximum = 3;
                number.Value = 1;
                number.Minimum = 2;
                Assert.Equal(2, number.Value);
                // Already at the minimum, the left button leaves the value and records no change.
                Click(number, "btnLeft");
                Assert.Equal(2, number.Value);
                Click(number, "btnRight");
                Click(number, "btnRight");
                Assert.Equal(3, number.Value);
                // Setting a value above the maximum throws and records no change.
                Assert.Throws<ArgumentOutOfRangeException>(() => number.Value = 4);
                number.Maximum = 2;
                Assert.Equal(2, number.Value);
                number.Minimum = 5;
                // Raising Minimum above Maximum drags Maximum up to the same value.
                Assert.Equal(5, number.Maximum);
                number.Maximum = 1;
                Assert.Equal(1, number.Minimum);
                Assert.Equal(new[] { 1, 2, 3, 2, 5, 1 }, changes);
            }
        }

        [Fact]
        public void ShapesRefuseBadSizes()
        {
            using (RoundedRectangle rounded = new RoundedRectangle())
            {
                rounded.RoundingCornerRadius = 32;
                // 32 is accepted but 33 is refused, and so is a negative radius; the value stays
                // at 32 afterwards.
                Assert.Throws<ArgumentException>(() => rounded.RoundingCornerRadius = 33);
                Assert.Throws<ArgumentException>(() => rounded.RoundingCornerRadius = -1);
                Assert.Equal(32, rounded.RoundingCornerRadius);
            }
            using (Polygon polygon = new Polygon())
            {
                polygon.PolygonSides = 5;
                // Two sides are refused and the earlier five are kept.
                Assert.Throws<ArgumentException>(() => polygon.PolygonSides = 2);
                Assert.Equal(5, polygon.PolygonSides);
            }
        }

        [Fact]
        public void IconAndTextShapesClipToTheirOutline()
        {
            // The bitmap exists only to supply the Graphics that Region.IsEmpty needs.
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Form form = new Form())
            {
                IconShape icon = new IconShape();
                TextShape text = new TextShape();
                RoundedRectangle square = new RoundedRectangle();
                Shape flat = new Shape();
                form.Controls.AddRange(new Control[] { icon, text, square, flat });
                // Showing the form creates the window handles before the properties below change.
                form.Show();

                square.RoundingCornerRadius = 0;
                // With radius 0 the rectangle has square corners, so point (1,1) lies inside.
                Assert.True(square.Region.IsVisible(1, 1));
                flat.Size = new Size(0, 10);
                flat.FillStyle = Shape.FillStyles.Sunken;
                // FillBrush is non-public and read by reflection; even with zero width and the
                // sunken style it is not null.
                Assert.NotNull(typeof(Shape).GetProperty("FillBrush", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(flat));

                icon.Size = new Size(36, 36);
                icon.BorderStyle = Shape.BorderStyles.None;
                icon.Icon = IconShapes.Up;
                // In a 36 by 36 icon with no border, the Up outline leaves the corner (1,1)
                // outside and contains (18,30) near the bottom middle.
                Assert.False(icon.Region.IsVisible(1, 1));
                Assert.True(icon.Region.IsVisible(18, 30));

                text.Size = new Size(200, 40);
                text.Caption = "Melvito";
                Assert.False(text.Region.IsEmpty(graphics));
                // The caption gives a non-empty region, but the far corner (199,39) of the 200 by
                // 40 control lies outside it.
                Assert.False(text.Region.IsVisible(199, 39));
            }
        }

        [Fact]
        public void TextSettingsStoreOverDefaultsAndRemove()
        {
            TextSettings settings = TextSettings.GetInstance();
            // Before loading, both reading and writing a setting throw.
            Assert.Throws<InvalidOperationException>(() => settings[SettingTypes.Application, "Width"]);
            Assert.Throws<InvalidOperationException>(() => settings[SettingTypes.User, "Width"] = "1");

            // Load reads its files beside the entry assembly, which a test host lacks: the tables
            // stay as the constructor made them and only the loaded flag is set.
            FieldInfo loaded = typeof(TextSettings).GetField("_init", BindingFlags.NonPublic | BindingFlags.Static);
            loaded.SetValue(null, true);
            try
            {
                // The default is 10, a stored 42 overrides it, and removing the stored value makes
                // reads fall back to 10.
                settings.AddDefaultValue(SettingTypes.Application, "General", "Width", "10");
                Assert.Equal("10", settings[SettingTypes.Application, "Width"]);
                settings[SettingTypes.Application, "Width"] = "42";
                // The key-only lookup, the section-and-key lookup and GetSettings for the section
                // all see the same stored value.
                Assert.Equal("42", settings[SettingTypes.Application, "General", "Width"]);
                Assert.Equal("42", settings.GetSettings(SettingTypes.Application, "General")["Width"]);
                settings.Remove(SettingTypes.Application, "Width");
                Assert.Equal("10", settings[SettingTypes.Application, "Width"]);
            }
            finally
            {
                // The flag is cleared even on failure, so other tests see the singleton unloaded.
                loaded.SetValue(null, false);
            }
        }

        [Fact]
        public void TextSettingsExampleReadsWhatItsLastRunSaved()
        {
            // A new folder named by a GUID gives each run a fresh start.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            Func<string> run = () =>
            {
                // Runs the built example under mono with the new folder as its working directory.
                ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(TestDatabase.RepositoryRoot, "examples", "TextSettingsExample", "bin", "Debug", "net48", "TextSettingsExample.exe") + "\"");
                start.WorkingDirectory = folder;
                start.UseShellExecute = false;
                start.RedirectStandardOutput = true;
                // Points the XDG data directory at the new folder, so the example saves into it
                // instead of the user's own data directory.
                start.EnvironmentVariables["XDG_DATA_HOME"] = folder;
                using (Process process = Process.Start(start))
                {
                    // Output is read to the end before WaitForExit, so the child never blocks on a
                    // full output pipe.
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    return output;
                }
            };
            string first = run();
            Assert.Contains("Greeting: Hello (default)", first);
            string second = run();
            // The second run reads what the first saved: the greeting, a count of one earlier run,
            // and the window width.
            Assert.Contains("Greeting: Hello (saved)", second);
            Assert.Contains("Runs before this one: 1", second);
            Assert.Contains("Application [Window] Width = 640", second);
            Directory.Delete(folder, true);
        }
    }
}
