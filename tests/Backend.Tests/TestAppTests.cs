/*
 * Drives the DBTest form end to end: each button is clicked in turn, messages are pumped until the
 * display shows the expected event output, and the shared test database is queried to confirm what
 * the click wrote. The steps depend on order: open comes first, inserts precede updates, selects
 * and deletes, and close comes last.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TestApp;
using Xunit;

namespace Backend.Tests
{
    public class TestAppTests
    {
        private static int Count(string text, string word)
        {
            // Escaping makes the word match literally, so the count is how many times that event
            // name appears in the display text.
            return Regex.Matches(text, Regex.Escape(word)).Count;
        }

        /// <summary>
        /// Clicks a button of the form and pumps messages until the text box shows what the click
        /// should bring.
        /// </summary>
        private static void Click(Form form, string button, Func<string, bool> shown)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
            Control display = form.Controls.Find("txtDisplay", true)[0];
            Stopwatch watch = Stopwatch.StartNew();
            // DoEvents lets the form process queued messages while polling; the ten-second cap
            // stops a stuck click from hanging the test, and the assert below reports the text
            // seen.
            while (!shown(display.Text) && watch.ElapsedMilliseconds < 10000)
                Application.DoEvents();
            Assert.True(shown(display.Text), button + " showed: " + display.Text);
        }

        [Fact]
        public void EachButtonDoesItsJobOnTheDatabase()
        {
            TestDatabase.Prepare();
            using (DBTest form = new DBTest())
            {
                form.Show();
                Click(form, "cmdOpen", text => text.Contains("Connection state: Open"));
                // Counts run over the whole display, so each later click expects the running
                // total, e.g. 3 after the log update.
                Click(form, "cmdInsertLog", text => Count(text, "InsertCompleteEventArgs") == 2);
                Assert.Equal(2L, TestDatabase.Scalar("select count(*) from LogRecords where MachineID = 8008"));
                Click(form, "cmdUpdateLog", text => Count(text, "InsertCompleteEventArgs") == 3);
                Assert.Equal("<Updated!>", TestDatabase.Scalar("select [Text] from LogRecords where [Key] = '2006042014200007LogRecord8008Z'"));
                Click(form, "cmdInsertReport", text => Count(text, "InsertCompleteEventArgs") == 5);
                Click(form, "cmdUpdateReport", text => Count(text, "InsertCompleteEventArgs") == 6);
                Assert.Equal(9L, TestDatabase.Scalar("select OperatorID from CycleReports where [Key] = '8008Z000101010000200604201620'"));
                Assert.Equal(800L, TestDatabase.Scalar("select OperatorID from CycleReports where [Key] = '8008Z200604201420200604201620'"));
                Click(form, "cmdInsertJoin", text => true);
                Assert.Equal(2L, TestDatabase.Scalar("select count(*) from CycleReportLogRecords where CycleReportKey = '8008Z000101010000200604201620'"));

                string[] selects = { "cmdLogByDates", "cmdLogByKey", "cmdLogByReport", "cmdLogByKeys", "cmdLogByDatesNumbers", "cmdReportByDates", "cmdCycleByKey" };
                // Click evaluates the lambda before the loop advances, so the captured i gives the
                // running total: the third select waits for three SelectCompleteEventArgs.
                for (int i = 0; i < selects.Length; i++)
                    Click(form, selects[i], text => Count(text, "SelectCompleteEventArgs") == i + 1);

                Click(form, "cmdDeleteJoins", text => text.Contains("Delete Joins reports rows affected: 2"));
                Click(form, "cmdInsertLog", text => Count(text, "DataExceptionEventArgs") == 2);
                Click(form, "cmdClose", text => text.Contains("Connection state: Closed"));
            }
        }
    }
}
