using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PelmeDor.Mobile.Common.Database;
using Xunit;

namespace WasteAnalyser.Tests
{
    /// <summary>
    /// What several test classes share: a new database file as the program's shared database,
    /// and driving the program's forms.
    /// </summary>
    internal static class TestHelpers
    {
        public static string NewTempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "wa-" + Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// Creates a new database file with the tables given and makes it the shared connection's.
        /// </summary>
        public static DatabaseInfo UseNewDatabase(params TableInfo[] tables)
        {
            SQLiteDatabaseHelper.CloseConnection();
            DatabaseInfo databaseInfo = new DatabaseInfo();
            databaseInfo.DatabaseFilename = NewTempFile(".db");
            databaseInfo.Tables.AddRange(tables);
            SQLiteDatabaseHelper.DatabaseInfo = databaseInfo;
            Assert.True(SQLiteDatabaseHelper.CreateDatabase(databaseInfo, SQLiteDatabaseHelper.GetConnection()));
            return databaseInfo;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Click(Control parent, string buttonName)
        {
            Find<Button>(parent, buttonName).PerformClick();
        }

        /// <summary>
        /// Runs show, which opens a modal form; once a form matching it is open, work runs on it
        /// and the form is closed if work left it open.
        /// </summary>
        public static void OnModal(Func<Form, bool> match, Action<Form> work, Action show)
        {
            bool seen = false;
            Exception failure = null;
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(match);
                    if (form == null || !form.Visible)
                    {
                        return;
                    }
                    timer.Stop();
                    seen = true;
                    try
                    {
                        work(form);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    if (!form.IsDisposed && form.Visible)
                    {
                        form.Close();
                    }
                };
                timer.Start();
                show();
            }
            if (failure != null)
            {
                throw new Exception("The work on the modal form failed.", failure);
            }
            Assert.True(seen, "No modal form was shown.");
        }

        public static void OnModal<T>(Action<T> work, Action show) where T : Form
        {
            OnModal(form => form is T, form => work((T)form), show);
        }
    }
}
