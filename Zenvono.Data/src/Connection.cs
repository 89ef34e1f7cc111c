using System.Data;
using System.Data.OleDb;
using System.Data.AccessClient;
using Zenvono.Common;
using Zenvono.Common.Enums;

namespace Zenvono.Data
{
    public class Connection : AccessConnection
    {
        private Connection()
            : base()
        {
            this.ConnectionString = TextSettings.GetInstance()[SettingTypes.Data, "DataSource"];
            this.Open();
        }

        private static Connection _instance = null;

        public static Connection GetInstance()
        {
            // The first call creates and opens the one shared connection; a second thread waits
            // for it rather than making another.
            lock (typeof(Connection))
                if (_instance == null)
                    _instance = new Connection();

            return _instance;
        }

        public override void Open()
        {
            // Close a broken connection first so the reopen starts from a closed state.
            if (this.State == ConnectionState.Broken)
            {
                this.Close();
            }

            base.Open();
        }
    }
}
