using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Database;
using SystemConfignamespace;
using Utility;

namespace Backend.Tests
{
    /// <summary>
    /// Menu screens on a fresh database made from the schema, its config read and signed in as its operator: a screen is opened,
    /// its inputs are set and its buttons pressed by the names they show; message boxes are read and closed.
    /// </summary>
    public abstract class MenuScreenTestBase : IDisposable
    {
        private readonly string dbFile;
        private readonly string user = LoginUser.UserCode;
        private readonly Timer closer = new Timer { Interval = 50 };
        private readonly List<Form> opened = new List<Form>();
        /// <summary>
        /// Texts of the message boxes the screens showed, in order.
        /// </summary>
        protected readonly List<string> messages = new List<string>();

        protected MenuScreenTestBase()
        {
            dbFile = Path.Combine(Path.GetTempPath(), "screen_" + Guid.NewGuid().ToString("N") + ".sdf");
            SqlDB.InitMainDB("");
            SqlDB.ChangeDatabase(dbFile);
            string err = "";
            SystemConfig.ReadSysConfig(ref err);
            LoginUser.UserCode = Query("select OpCODE from CF_OpRight").Rows[0][0].ToString();
            closer.Tick += delegate
            {
                foreach (Form f in new List<Form>(OpenForms()))
                {
                    if (f.Modal && f.Visible)
                    {
                        // Mono's message box draws its text, kept in a field of its own.
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        messages.Add(text != null ? text.GetValue(f) + "" : string.Join("|", Texts(f)));
                        f.Close();
                    }
                }
            };
            closer.Start();
        }

        public void Dispose()
        {
            closer.Stop();
            foreach (Form f in opened)
                f.Dispose();
            LoginUser.UserCode = user;
            try { File.Delete(dbFile); } catch (IOException) { }
        }

        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form f in Application.OpenForms)
                yield return f;
        }

        private static IEnumerable<string> Texts(Control c)
        {
            foreach (Control k in c.Controls)
            {
                if (k.Text.Length > 0)
                    yield return k.Text;
                foreach (string t in Texts(k))
                    yield return t;
            }
        }

        protected T Open<T>() where T : Form, new()
        {
            T f = new T();
            opened.Add(f);
            f.Show();
            Application.DoEvents();
            return f;
        }

        protected static Control Find(Form f, string name)
        {
            Control[] found = f.Controls.Find(name, true);
            if (found.Length == 0)
                throw new ArgumentException("no control " + name + " on " + f.Name);
            return found[0];
        }

        protected static void Set(Form f, string input, string value)
        {
            Control c = Find(f, input);
            if (c is DateTimePicker)
                ((DateTimePicker)c).Value = DateTime.Parse(value);
            else if (c is CheckBox)
                ((CheckBox)c).Checked = value == "1";
            else
                c.Text = value;
        }

        protected static void Press(Form f, string button)
        {
            ((Button)Find(f, button)).PerformClick();
            Application.DoEvents();
        }

        protected static DataGridView Grid(Form f, string name = "表格")
        {
            return (DataGridView)Find(f, name);
        }

        /// <summary>
        /// The rows a grid shows (without an editable grid's new-row placeholder).
        /// </summary>
        protected static DataTable Table(Form f, string name = "表格")
        {
            return (DataTable)Grid(f, name).DataSource;
        }

        /// <summary>
        /// A row typed into an editable grid, by column name.
        /// </summary>
        protected static void AddRow(DataGridView g, params string[] columnValuePairs)
        {
            DataTable dt = (DataTable)g.DataSource;
            DataRow row = dt.NewRow();
            for (int i = 0; i < columnValuePairs.Length; i += 2)
                row[columnValuePairs[i]] = columnValuePairs[i + 1];
            dt.Rows.Add(row);
        }

        protected static DataTable Query(string sql)
        {
            string err = "";
            return new SqlDB().ExecQuerySqlLocal(sql, null, ref err);
        }

        protected static void Exec(string sql)
        {
            string err = "";
            new SqlDB().ExecNonQuerySql(sql, null, ref err);
        }
    }
}
