/*
 * Runs a set of database test actions from buttons: open and close a shared connection, insert and
 * update log records and cycle reports, add and delete joins between them, and select by dates,
 * keys, log numbers or report. Most actions build a query object, attach the same three handlers,
 * call one method and dispose the query. The handlers turn the event arguments into text and pass
 * it through Control.Invoke to Display, which appends it to txtDisplay. Fixed literals tie the
 * actions together: the join, report-by-key, log-by-report and delete actions share one report
 * key, and the two joined log keys are also used by the log key selects.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Zenvono.Data;
using Zenvono.BusinessObjects;
using Zenvono.Data.Queries;
using Zenvono.Common;

namespace TestApp
{
    public partial class DBTest : Form
    {
        public DBTest()
        {
            // Builds the buttons and the text box and wires each button's Click event to its
            // handler below.
            InitializeComponent();
        }

        private void cmdOpen_Click(object sender, EventArgs e)
        {
            // Opens the connection object returned by GetInstance, then reports its state in the
            // text box.
            Zenvono.Data.Connection.GetInstance().Open();
            DisplayState();
        }

        private void DisplayState()
        {
            // Reads State from the same GetInstance object that Open and Close act on, so the line
            // shows the result of whichever of those ran last.
            txtDisplay.AppendText("Connection state: " + (Zenvono.Data.Connection.GetInstance().State).ToString() +
                Constants.NewLine);
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            // Closes the same shared connection instance that cmdOpen_Click opened.
            Zenvono.Data.Connection.GetInstance().Close();
            DisplayState();
        }

        private void query_SelectComplete(object sender, SelectCompleteEventArgs e)
        {
            // Invoke runs Display on the thread that owns txtDisplay and waits for it to finish,
            // so the text box is only changed on its own thread, whichever thread raised
            // SelectComplete.
            UpdateDisplay method = new UpdateDisplay(Display);
            txtDisplay.Invoke(method, new object[] { e.ToString() });
        }

        private void query_DataException(object sender, DataExceptionEventArgs e)
        {
            // Same marshalling as query_SelectComplete; the event arguments' ToString supplies the
            // text shown.
            UpdateDisplay method = new UpdateDisplay(Display);
            txtDisplay.Invoke(method, new object[] { e.ToString() });
        }

        private void query_InsertComplete(object sender, InsertCompleteEventArgs e)
        {
            // Same marshalling as query_SelectComplete, used for the InsertComplete event.
            UpdateDisplay method = new UpdateDisplay(Display);
            txtDisplay.Invoke(method, new object[] { e.ToString() });
        }

        private void Display(string NewText)
        {
            txtDisplay.AppendText(NewText);

            // Keeps each message on its own line: text "done" gets Constants.NewLine appended,
            // while text that already ends with it is left alone, so no blank line appears.
            if (!NewText.EndsWith(Constants.NewLine))
                txtDisplay.AppendText(Constants.NewLine);
        }

        /// <summary>
        /// Has the same signature as Display, so the event handlers can build it and pass it to
        /// Control.Invoke.
        /// </summary>
        private delegate void UpdateDisplay(string Text);
        private void cmdUpdateLog_Click(object sender, EventArgs e)
        {
            // Uses the same LogNumber 7, MachineID 8008, Station "Z" and Timestamp as the first
            // record in cmdInsertLog_Click, with only Text changed.
            DSD201EventRecord record = new DSD201EventRecord();
            record.IsAlarm = false;
            record.LogNumber = 7;
            record.MachineID = 8008;
            record.Program = 3;
            record.RecordType = DeviceRecordTypes.LogRecord;
            record.Station = "Z";
            record.Text = "<Updated!>";
            // The month-first strings are read in the invariant culture, whatever the current one.
            record.Timestamp = Convert.ToDateTime("4/20/2006 14:20", CultureInfo.InvariantCulture);

            // The using block disposes the query even if Update throws; the handlers are attached
            // before Update so the events it raises reach the display.
            using (UpdateLogRecord query = new UpdateLogRecord(record))
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                query.Update();
            }
        }

        private void cmdInsertLog_Click(object sender, EventArgs e)
        {
            //-->Non alarm, no report.
            DSD201EventRecord record = new DSD201EventRecord();
            record.IsAlarm = false;
            record.LogNumber = 7;
            record.MachineID = 8008;
            record.Program = 3;
            record.RecordType = DeviceRecordTypes.LogRecord;
            record.Station = "Z";
            record.Text = "Test Record!";
            record.Timestamp = Convert.ToDateTime("4/20/2006 14:20", CultureInfo.InvariantCulture);

            // The try/finally disposes this query before the variable is reused for the second
            // insert below.
            InsertLogRecord query = new InsertLogRecord(record);

            try
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                query.Insert();
            }
            finally
            {
                if (query != null) query.Dispose();
            }

            //-->Alarm, with report.
            record.IsAlarm = true;
            // The same record instance is changed in place for the second insert, which gets log
            // number 8 and a 16:20 timestamp, two hours after the first.
            record.LogNumber = 8;
            record.MachineID = 8008;
            record.Program = 3;
            record.RecordType = DeviceRecordTypes.LogRecord;
            record.Station = "Z";
            record.Text = "Related";
            record.Timestamp = Convert.ToDateTime("4/20/2006 16:20", CultureInfo.InvariantCulture);

            // A new query object is built for the changed record, since the first one was disposed
            // in the finally above.
            query = new InsertLogRecord(record);

            try
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                query.Insert();
            }
            finally
            {
                if (query != null) query.Dispose();
            }
        }

        private void cmdInsertReport_Click(object sender, EventArgs e)
        {
            //-->Start of cycle
            CycleReport record = new CycleReport(8008, "Z");
            
            // No StartTimestamp is set for this first insert; only the second insert below sets
            // it.
            record.CycleCount = 76;
            record.DisinfectantCycleCount = 42;
            record.EndTimestamp = Convert.ToDateTime("4/20/2006 16:20", CultureInfo.InvariantCulture);
            record.OperatorID = 10101010;
            record.PatientID = 123456;
            record.PhysicianID = 65;
            record.ScopeID = 987;
            record.SSGRatio = "010:101:01.0";

            // Disposed in the finally below before the variable is reused for the second report.
            InsertCycleReport query = new InsertCycleReport(record);

            try
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                query.Insert();
            }
            finally
            {
                if (query != null) query.Dispose();
            }

            //-->End of cycle
            record.CycleCount = 1000;
            // The same CycleReport instance is reused with new counts and IDs, and StartTimestamp
            // is now set to 14:20, giving a span from 14:20 to the 16:20 EndTimestamp.
            record.DisinfectantCycleCount = 900;
            record.EndTimestamp = Convert.ToDateTime("4/20/2006 16:20", CultureInfo.InvariantCulture);
            record.StartTimestamp = Convert.ToDateTime("4/20/2006 14:20", CultureInfo.InvariantCulture);
            record.OperatorID = 800;
            record.PatientID = 700;
            record.PhysicianID = 600;
            record.ScopeID = 500;
            record.SSGRatio = "400:300:20.1";

            // A fresh query is built for the changed record because the first was disposed above.
            query = new InsertCycleReport(record);

            try
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                query.Insert();
            }
            finally
            {
                if (query != null) query.Dispose();
            }
        }

        private void cmdUpdateReport_Click(object sender, EventArgs e)
        {
            // Same machine 8008, station "Z" and EndTimestamp as the reports inserted by
            // cmdInsertReport_Click; only the counts, IDs and ratio differ.
            CycleReport record = new CycleReport(8008, "Z");
            record.CycleCount = 100;
            record.DisinfectantCycleCount = 100;
            record.EndTimestamp = Convert.ToDateTime("4/20/2006 16:20", CultureInfo.InvariantCulture);
            record.OperatorID = 9;
            record.PatientID = 87;
            record.PhysicianID = 1;
            record.ScopeID = 111111;
            record.SSGRatio = "987:654:32.1";

            // Disposed by the using block even if Update throws; handlers are attached before
            // Update is called.
            using (UpdateCycleReport query = new UpdateCycleReport(record))
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                query.Update();
            }
        }

        private void cmdInsertJoin_Click(object sender, EventArgs e)
        {
            //-->Configured so that this example has 2 log records joined to 1 cycle report.
            //   This class inserts 1 join per call.
            InsertCycleReportLogRecord query = new InsertCycleReportLogRecord("8008Z000101010000200604201620",
                "2006042016200008LogRecord8008Z");

            // No event handlers are attached to these join queries, so this action writes nothing
            // to txtDisplay.
            query.Insert();

            // The second join uses the same report key with the other log key, so the report ends
            // up with two joined log records; both log keys also appear in cmdLogByKeys_Click.
            query = new InsertCycleReportLogRecord("8008Z000101010000200604201620",
                "2006042014200007LogRecord8008Z");

            query.Insert();
        }

        private void cmdDeleteJoins_Click(object sender, EventArgs e)
        {
            DeleteCycleReportLogRecords query = new DeleteCycleReportLogRecords();
            // Delete returns its count directly rather than raising an event, and this click
            // handler already runs on the UI thread, so Display is called without Invoke.
            int RowsAffected = query.Delete("8008Z000101010000200604201620");

            Display("Delete Joins reports rows affected: " + RowsAffected.ToString());
        }

        private void cmdLogByDates_Click(object sender, EventArgs e)
        {
            using (SelectLogRecords query = new SelectLogRecords())
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                // The window from 4/19 12:00 to 4/21 12:00 spans both log timestamps set in
                // cmdInsertLog_Click, 4/20 14:20 and 4/20 16:20.
                query.SelectByDates(Convert.ToDateTime("4/19/2006 12:00", CultureInfo.InvariantCulture), Convert.ToDateTime("4/21/2006 12:00", CultureInfo.InvariantCulture));
            }
        }

        private void cmdLogByKey_Click(object sender, EventArgs e)
        {
            using (SelectLogRecords query = new SelectLogRecords())
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                // This is the log key of the first join inserted by cmdInsertJoin_Click.
                query.SelectByKey("2006042016200008LogRecord8008Z");
            }
        }

        private void cmdLogByReport_Click(object sender, EventArgs e)
        {
            using (SelectLogRecords query = new SelectLogRecords())
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                // The same report key used by the join, delete and cycle-by-key actions, so this
                // lists the log records joined to that report.
                query.SelectByCycleReport("8008Z000101010000200604201620");
            }
        }

        private void cmdLogByKeys_Click(object sender, EventArgs e)
        {
            // The first two keys are the ones joined in cmdInsertJoin_Click; the third is used
            // nowhere else in this form.
            string[] keys = new string[] { "2006042016200008LogRecord8008Z", 
                "2006042014200007LogRecord8008Z", "2006062708080007LogRecord8008Z" };

            using (SelectLogRecords query = new SelectLogRecords())
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                query.SelectByKeys(keys);
            }
        }

        private void cmdLogByDatesNumbers_Click(object sender, EventArgs e)
        {
            using (SelectLogRecords query = new SelectLogRecords())
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                // Same date window as cmdLogByDates_Click, with 1 and 7 as the extra arguments;
                // the log records inserted by this form carry log numbers 7 and 8.
                query.SelectByDateAndLogNumber(Convert.ToDateTime("4/19/2006 12:00", CultureInfo.InvariantCulture),
                    Convert.ToDateTime("4/21/2006 12:00", CultureInfo.InvariantCulture), 1, 7);
            }
        }

        private void cmdReportByDates_Click(object sender, EventArgs e)
        {
            using (SelectCycleReports query = new SelectCycleReports())
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                // The window starts in 1999, earlier than any timestamp set in this form, and ends
                // at 4/21/2006 12:00, after the 16:20 EndTimestamp of the inserted reports.
                query.SelectByDates(Convert.ToDateTime("4/19/1999 12:00", CultureInfo.InvariantCulture), Convert.ToDateTime("4/21/2006 12:00", CultureInfo.InvariantCulture));
            }
        }

        private void cmdCycleByKey_Click(object sender, EventArgs e)
        {
            using (SelectCycleReports query = new SelectCycleReports())
            {
                query.DataException += new DataExceptionEventHandler(query_DataException);
                query.InsertComplete += new InsertCompleteEventHandler(query_InsertComplete);
                query.SelectComplete += new SelectCompleteEventHandler(query_SelectComplete);

                // The same report key used by the join, delete and log-by-report actions.
                query.SelectByKey("8008Z000101010000200604201620");
            }
        }
    }
}
