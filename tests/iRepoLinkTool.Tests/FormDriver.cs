/*
 * Opens the application's form as Main does and reads its private controls by reflection. Buttons
 * are clicked while a timer answers the modal dialogs they open and records the message texts. Db
 * runs one SQL statement at a time against PostgreSQL, with host, port and password taken from
 * environment variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iRepoLinkTool.Tests
{
    /// <summary>
    /// Main と同じくフォームを作り、画面項目を操作し、開いたダイアログに答えるテスト用の手
    /// </summary>
    internal sealed class FormDriver : IDisposable
    {
        public ImageConverter.iRepoLinkTool Form;
        public readonly List<string> StartMessages;

        public FormDriver()
        {
            // Built inside Answer, so any message box raised while the form starts is recorded and
            // answered OK.
            this.StartMessages = Answer(() => this.Form = new ImageConverter.iRepoLinkTool());
            this.Form.Show();
            // Handles pending window messages, so the shown form is ready before fields are set.
            Application.DoEvents();
        }

        public T Get<T>(string name)
        {
            // An unknown name makes GetField return null, and the call then fails with a
            // NullReferenceException.
            return (T)this.Form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Form);
        }

        public void Set(string textBox, string text)
        {
            this.Get<TextBox>(textBox).Text = text;
        }

        /// <summary>接続欄にスクリプトが起動したデータベースを入れる</summary>
        public void Connect(string database)
        {
            this.Set("hostName", Db.Host);
            this.Set("portNoText", Db.Port);
            this.Set("passwordText", Db.Password);
            this.Set("UserIdText", "postgres");
            this.Set("databaseText", database);
        }

        /// <summary>ボタンを押し、メッセージボックスに answers の順で (尽きたら OK で) 答え、その文言を返す</summary>
        public List<string> Click(string button, params DialogResult[] answers)
        {
            return Answer(() => this.Get<Button>(button).PerformClick(), answers);
        }

        /// <summary>
        /// The WinForms timer ticks on the UI thread while the modal loop of the dialog opened by
        /// action keeps pumping messages. Each tick takes the modal, visible forms not seen before;
        /// answered.Add is false for seen ones, so each dialog is handled once. A form with a
        /// private msgbox_text field counts as a message box: its text is recorded, and setting
        /// DialogResult closes it. Any other dialog goes to otherDialog, which must then not be
        /// null.
        /// </summary>
        public static List<string> Answer(Action action, DialogResult[] answers = null, Action<Form> otherDialog = null)
        {
            var texts = new List<string>();
            var answered = new HashSet<Form>();
            var queue = new Queue<DialogResult>(answers ?? new DialogResult[0]);
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && answered.Add(f)).ToList())
                    {
                        FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text == null)
                        {
                            otherDialog(dialog);
                            continue;
                        }
                        texts.Add((string)text.GetValue(dialog));
                        // Answers are used in order, and once they run out every further box gets
                        // OK.
                        dialog.DialogResult = queue.Count > 0 ? queue.Dequeue() : DialogResult.OK;
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        public void Dispose()
        {
            this.Form.Close();
            this.Form.Dispose();
        }
    }

    /// <summary>scripts/with-db.sh が起動した PostgreSQL</summary>
    internal static class Db
    {
        public static string Host { get { return Environment.GetEnvironmentVariable("IRLK_DB_HOST"); } }
        public static string Port { get { return Environment.GetEnvironmentVariable("IRLK_DB_PORT"); } }
        public static string Password { get { return Environment.GetEnvironmentVariable("IRLK_DB_PASSWORD"); } }

        /// <summary>SQL を実行し、最初の値を返す。値は @p0, @p1 … で渡す</summary>
        public static object Run(string database, string sql, params object[] values)
        {
            // Port must be set, or int.Parse throws before any connection is made.
            var builder = new NpgsqlConnectionStringBuilder { Host = Host, Port = int.Parse(Port), Username = "postgres", Password = Password, Database = database };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                {
                    // The parameter named "p0" binds to @p0 in the SQL, and so on.
                    command.Parameters.AddWithValue("p" + i, values[i]);
                }
                // Returns the first column of the first row, or null when the statement yields no
                // rows, as INSERT and UPDATE do here.
                return command.ExecuteScalar();
            }
        }
    }
}
