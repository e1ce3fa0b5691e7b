/*
 * Exports one mapping definition from a PostgreSQL database to a JSON file, and imports such a
 * file back into a database as a new mapping, through a single Windows Forms window. Export looks
 * up the mapping index row by its code and checks its type. It then appends the index row and the
 * rows from the mapping, extraction-condition and additional-element tables that share its
 * mapping_id to one StringBuilder, and finally reformats that text with Json.NET. Import turns the
 * file into an XmlDocument and checks the API version, the file's shape, the mapping type, that
 * the code is not already in use and the datasource. It rewrites some keys and datasource ids,
 * then inserts all four parts under a fresh sequence id inside one transaction. Both paths share
 * the connection string field, which is rebuilt from the text boxes at the start of each run, and
 * they read table layouts from information_schema so that only the column names matter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;
using Npgsql;
using Microsoft.WindowsAPICodePack.Dialogs;
using Newtonsoft.Json;
using System.Xml;

namespace ImageConverter
{
    /// <summary>
    /// Main window. The text boxes supply the connection settings, the data file path, the export
    /// mapping code and the import definition id and datasource name; the two buttons run
    /// DataExport and DataImport on the UI thread.
    /// </summary>
    public class iRepoLinkTool : Form
    {
       

        #region 
        public const string TARGET_DEF_XML_NAME = "TargetDef.xml";
        public const string TARGET_REP_XML_NAME = "TargetRep.xml";
        #endregion

        #region 
        public XElement targetXml;
        #endregion

        #region 
        public const string ERROR_DEF_XML_NAME = @"Error\ErrorDef.xml";
        public const string ERROR_REP_XML_NAME = @"Error\ErrorRep.xml";
        #endregion

        #region 
        public XElement errorXml;
        #endregion

        #region 
        public XElement warningXml;
        #endregion

        #region 
        public const string WARNING_REV_XML_NAME = @"Error\Warning.xml";
        #endregion

        #region 共通変数
        /// <summary>
        /// Rebuilt from the host, port, database, user and password boxes by DataExport and
        /// DataImport before IsValid runs. Every connection opened afterwards in the same run uses
        /// this string.
        /// </summary>
        public string _connectionString = string.Empty;
        private string _userName = string.Empty;

        public string _installDir = string.Empty;
        public string _conmasadmin = string.Empty;
        public string _conmasadminPw = string.Empty;
        #endregion

        #region 画面項目
        private IContainer components;
        private ProgressBar progressBar1;
        private Label countLabel;
        private Label totalLabel;
        private Label label1;
        private Label label2;
        private Label baseTotalLabel;
        private Label baseCountLabel;
        private TextBox databaseText;
        private TextBox passwordText;
        private Label databaseLabel;
        private Label passwordLabel;
        #endregion
        #region 画面項目2

        private GroupBox groupBox1;
        private Label label3;
        private TextBox txt_dataFoloder;
        private Panel userPanel;
        private Label progressName;
        private Label label4;
        private TextBox hostName;
        private Button btn_export;
        private Panel panelButtons;
        private Label label5;
        private TextBox portNoText;
        private Label label6;
        private TextBox UserIdText;
        private Button btn_import;
        private Label label7;
        private TextBox txt_definitionId;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private Panel panel1;
        private TextBox txt_mappingCode;
        private Label label8;
        private TextBox txt_datasource;
        private Label label9;
        private Button btn_folder;
        #endregion

        #region 
        private enum StatusType
        {
            Status00Init = 0,
            Status01Check = 1,
            Status02Convert = 2,
            Status03Update = 3,
            Status04Delete = 4,
            Status05RevPatch = 5,
            Status06InvestReport = 6
        }
        /// <summary>
        /// Message texts shown to the user. UNSETTING_INPUT has a {0} placeholder that the check
        /// methods fill with the field name, for example "host" or "mapping code".
        /// </summary>
        public string UNSETTING_INPUT = "{0}が設定されていません。";
        public string UNSETTING_DATA_FILE = "data folderのファイル名が設定されていません。";
        public string MAPPING_TYPE_ERROR = "Fu-jin/Raijin・TPiCS用のマッピングではありません。";
        public string MAPPING_NOT_FOUND = "マッピングが見つかりませんでした。";
        public string MAPPING_CODE_DUPLICATION = "マッピングコードが重複しています。";
        public string DATASOUECE_NOT_FOUND = "データソースが見つかりません。";
        public string DATASOUECE_DIFFARENT = "データソースのタイプが異なります。";
        public string DB_CONNECT_ERROR1 = "Database接続に失敗しました。";
        public string DB_CONNECT_ERROR2 = "database, passwordを確認してください。";
        public string COMPLETE_EXPORT_MESSAGE = "正常にエクスポートされました。";
        public string COMPLETE_IMPORT_MESSAGE = "正常にインポートされました。";
        public string EXECUTE_MESSAGE = "実行しますか。";
        public string API_VERSION_DIFFARENT = "インポートファイルとサーバーのバージョンが異なります。";
        public string IMPORT_FILE_INVALID = "インポートファイルが不正です。";
        public string DATA_FILE_NOT_FOUND = "データファイルが見つかりませんでした。";

        /// <summary>
        /// Audit columns left out of every exported object. Because InsertTable builds its column
        /// list only from the keys present in the file, these columns are also absent from every
        /// INSERT the import runs.
        /// </summary>
        public string[] IGNORE_COLUMNS = { "sys_regist_term", "sys_regist_user", "sys_regist_time", "sys_update_term", "sys_update_user", "sys_update_time" };
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public iRepoLinkTool()
        {
            #region 初期化処理
            // A failure while building the controls or reading arguments is shown and logged, but
            // it does not stop the form from being created.
            try
            {
                this.InitializeComponent();

                //名前付き引数の取得
                string[] args = Environment.GetCommandLineArgs();
                // Environment.GetCommandLineArgs puts the program path at index 0, so index 1 is
                // the first argument the user passed. With no arguments the user name stays empty.
                if (args.Count() > 1)
                {
                    this._userName = args[1];
                }

                //ログ出力
                WriteLog("***** 手動モードで起動 *****");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Initialize error." + Environment.NewLine + ex.ToString());
                WriteLog("Initialize error." + Environment.NewLine + ex.ToString());
            }
            #endregion
        }

        /// <summary>
        /// DB接続可能チェック
        /// </summary>
        /// <returns></returns>
        private bool IsValid()
        {
            // Opens and closes a throwaway connection only to prove that _connectionString works.
            // It returns false after telling the user to check the database and password, and it
            // returns true otherwise.
            try
            {
                using (var connection = new NpgsqlConnection(_connectionString))
                {
                    try
                    {
                        connection.Open();
                        //ログ出力
                        var logBuilder = new NpgsqlConnectionStringBuilder(_connectionString) { Password = "****" };
                        // The logged connection string is rebuilt with the password replaced by
                        // "****", so the log file never holds the real password.
                        WriteLog("【DB OPEN】" + logBuilder.ConnectionString);

                        connection.Close();
                    }
                    catch (Exception)
                    {
                        // Any failure to open, such as a wrong host, port, password or database
                        // name, lands here and is reported with the same two-line message.
                        MessageBox.Show(DB_CONNECT_ERROR1 + Environment.NewLine + DB_CONNECT_ERROR2);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Checks, in order, host, database, password, port, user id and data file path; the first
        /// empty (after trimming) field stops the check with a message. Port is only checked for
        /// emptiness here, so non-numeric text passes and later makes int.Parse throw when the
        /// connection string is built.
        /// </summary>
        private bool checkInput()
        {
            if (this.hostName.Text.Trim() == "")
            {
                MessageBox.Show(string.Format(UNSETTING_INPUT,"host"));
                return false;
            }
            if (this.databaseText.Text.Trim() == "")
            {
                MessageBox.Show(string.Format(UNSETTING_INPUT, "database"));
                return false;
            }
            if (this.passwordText.Text.Trim() == "")
            {
                MessageBox.Show(string.Format(UNSETTING_INPUT, "password"));
                return false;
            }
            if (this.portNoText.Text.Trim() == "")
            {
                MessageBox.Show(string.Format(UNSETTING_INPUT, "port"));
                return false;
            }
            if (this.UserIdText.Text.Trim() == "")
            {
                MessageBox.Show(string.Format(UNSETTING_INPUT, "userid"));
                return false;
            }
            if (this.txt_dataFoloder.Text.Trim() == "")
            {
                MessageBox.Show(string.Format(UNSETTING_INPUT, "data floder"));
                return false;
            }
            // The path must end in a file name with an extension. For example "C:\work\out" is
            // rejected because its Extension is empty, while "C:\work\out.json" passes.
            FileInfo fi = new FileInfo(this.txt_dataFoloder.Text);
            if (fi.Extension == "")
            {
                MessageBox.Show(UNSETTING_DATA_FILE);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Export-only check: the mapping code box must not be blank.
        /// </summary>
        private bool checkExportInput()
        {
            if (this.txt_mappingCode.Text.Trim() == "")
            {
                MessageBox.Show(string.Format(UNSETTING_INPUT, "mapping code"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Import-only check: the datasource name box must not be blank.
        /// </summary>
        private bool checkImportInput()
        {
            if (this.txt_datasource.Text.Trim() == "")
            {
                MessageBox.Show(string.Format(UNSETTING_INPUT, "datasource"));
                return false;
            }
            return true;
        }

        private void InitProgress()
        {
            this.progressBar1.Style = ProgressBarStyle.Continuous;
            this.progressBar1.Minimum = 0;
            this.progressBar1.Maximum = 0;
            this.progressBar1.Value = 0;

            this.countLabel.Text = "0";
            this.countLabel.Update();
            this.totalLabel.Text = "0";
            this.totalLabel.Update();

            this.progressBar1.Maximum = 1;
            this.totalLabel.Text = this.progressBar1.Maximum.ToString();
            this.totalLabel.Update();
        }

        /// <summary>
        /// ログ出力
        /// </summary>
        /// <param name="result">処理結果</param>
        private static void WriteLog(string result)
        {
            // Appends one line to the log and never throws; any I/O or encoding failure is
            // swallowed so that logging cannot abort an export or import.
            try
            {
                // A relative path, so the log is written to the process's current directory rather
                // than to a fixed location.
                string fullpath = "i-RepoLinkTool.log";

                //タイムスタンプ付きでファイルに出力
                DateTime now = DateTime.Now;
                string timestamp = now.ToString("yyyy/MM/dd HH:mm:ss\t");
                // Lines are written in Shift_JIS, each prefixed by a "yyyy/MM/dd HH:mm:ss"
                // timestamp and a tab.
                Encoding encoding = Encoding.GetEncoding("Shift_JIS");
                StreamWriter writer = new StreamWriter(fullpath, true, encoding);
                writer.WriteLine((timestamp + result));
                writer.Close();
            }
            catch
            {
                //ログ出力に失敗した場合は何もしない
            }
        }

        /// <summary>
        /// Export flow: validate the inputs, build and test the connection, ask for confirmation,
        /// then write the mapping as JSON. The finally block re-enables both panels on every exit
        /// path, including the early returns and the confirmation cancel.
        /// </summary>
        private void DataExport()
        {
            try
            {
                WriteLog("Export start");
                // Short-circuit order means the common checks run first; the mapping code is only
                // checked once host, database, password, port, user and file path are all filled
                // in.
                if (!checkInput() || !checkExportInput())
                {
                    userPanel.Enabled = true;
                    return;
                }

                //入力情報からConnection文字列を生成
                _connectionString = new NpgsqlConnectionStringBuilder { Database = databaseText.Text.Trim(), Password = passwordText.Text.Trim(), Host = hostName.Text.Trim(), Port = int.Parse(portNoText.Text.Trim()), Username = UserIdText.Text.Trim() }.ConnectionString;

                //接続チェック
                if (!IsValid())
                {
                    userPanel.Enabled = true;
                    return;
                }

                // Cancel is the default button (Button2), so pressing Enter on this prompt cancels
                // the run.
                if (MessageBox.Show(EXECUTE_MESSAGE,
                                "Information",
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                {
                    return;
                }
                // The input panel stays disabled from here until the finally block, so the fields
                // cannot be edited while the export runs.
                userPanel.Enabled = false;

                using (var connection = new NpgsqlConnection(_connectionString))
                {
                    connection.Open();

                    // Holds the id of the found index row; the three child-table queries are
                    // filtered by it.
                    long mappingId = -1;

                    long mappingType = 0;

                    //ExportするJsonの作成
                    var builder = new StringBuilder();

                    // The server's UPDATE_VERSION value is stored in the file as "apiversion", and
                    // DataImport refuses a file whose value differs from its own server's.
                    var apiVersion= GetVersion(connection);
                    builder.AppendLine("{");
                    builder.AppendLine(string.Format("\"toolversion\":\"{0}\",", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version));
                    builder.AppendLine("\"apiversion\":\"" + apiVersion + "\",");
                    builder.AppendLine("\"database\": {");
                    builder.AppendLine("\"database\": " + JsonConvert.ToString(databaseText.Text) + ",");
                    builder.AppendLine("\"host\": " + JsonConvert.ToString(hostName.Text) + ",");
                    // The port is written without quotes as a bare number; the parse check while
                    // building the connection string already made sure the trimmed text is an
                    // integer.
                    builder.AppendLine("\"port\": " + portNoText.Text + ",");
                    builder.AppendLine("\"userid\": " + JsonConvert.ToString(UserIdText.Text) + " ");
                    builder.AppendLine("},");
                    builder.AppendLine("\"data\": {");
                    WriteLog("get mapping index");
                    //mapping code存在チェック

                    using (DataTable indexResult = GetMappingIndex(connection, txt_mappingCode.Text.Trim()))
                    {
                        // Only the first matching row is exported. No row means the code is
                        // unknown, and the run stops before any file is written.
                        if (indexResult.Rows.Count > 0)
                        {
                            mappingId = indexResult.Rows[0].Field<long>("mapping_id");
                            mappingType = indexResult.Rows[0].Field<long>("mapping_type_id");
                            // Only these nine mapping_type_id values can be exported; any other
                            // type is refused with the mapping-type message and no file is
                            // written.
                            if (!(
                                mappingType == 13
                                || mappingType == 14
                                || mappingType == 15
                                || mappingType == 18
                                || mappingType == 19
                                || mappingType == 40
                                || mappingType == 41
                                || mappingType == 42
                                || mappingType == 44))
                            {
                                WriteLog("MappingTypeId Error");
                                MessageBox.Show(MAPPING_TYPE_ERROR + Environment.NewLine + "【MAPPINGCODE】" + txt_mappingCode.Text.Trim());
                                return;
                            }
                            // Writes each kept column as "name": value followed by ", ", including
                            // after the last column. The Json.NET parse at the end has to accept
                            // that layout for the export to succeed.
                            builder.AppendLine("\"mappingIndex\": {");
                            foreach (DataColumn column in indexResult.Columns)
                            {
                                if (IGNORE_COLUMNS.Contains(column.ColumnName))
                                    continue;

                                // String columns are escaped with JsonConvert.ToString, and a
                                // database NULL becomes "" here. On import, an empty text value
                                // goes back in as an empty string, not NULL.
                                if (column.DataType == typeof(string))
                                {
                                    builder.AppendLine(string.Format("\"{0}\": {1}", column.ColumnName, JsonConvert.ToString((indexResult.Rows[0][column.ColumnName] == DBNull.Value) ? "" : indexResult.Rows[0][column.ColumnName])));

                                }
                                else
                                {
                                    // Other columns are written through their ToString text
                                    // without quotes, and a database NULL becomes the JSON literal
                                    // null. For example a bigint 25 is written as 25.
                                    builder.AppendLine(string.Format("\"{0}\": {1}", column.ColumnName, (indexResult.Rows[0][column.ColumnName] == DBNull.Value) ? "null" : indexResult.Rows[0][column.ColumnName]));
                                }
                                // Separator after each field; the next column's key follows it on
                                // the same line.
                                builder.Append(", ");
                            }
                            builder.AppendLine("},");
                        }
                        else
                        {
                            WriteLog("【ERROR】" + MAPPING_NOT_FOUND + "\n【CODE】" + txt_mappingCode.Text.Trim());
                            MessageBox.Show(MAPPING_NOT_FOUND);
                            userPanel.Enabled = true;
                            return;
                        }
                    }

                    WriteLog("get mapping");
                    // The three helpers append the "mapping", "extractionCondition" and
                    // "additionalElement" arrays in this order; the first two end with a comma and
                    // the last does not, which the closing braces below rely on.
                    GetMapping(connection, mappingId, builder);

                    WriteLog("get extraction condition");
                    GetCondition(connection, mappingId, builder);

                    WriteLog("get additional element");
                    GetAdditional(connection, mappingId, builder);

                    // The first brace closes the "data" object and the second closes the root
                    // object opened at the start.
                    builder.AppendLine("}");
                    builder.AppendLine("}");

                    string filePath = txt_dataFoloder.Text.Trim();

                    // Parsing and re-serializing replaces the hand-built text with indented JSON.
                    // If the text cannot be parsed, this throws, the file is left untouched and
                    // the exception reaches the catch below.
                    dynamic jsonObj = JsonConvert.DeserializeObject(builder.ToString());
                    File.WriteAllText(filePath, JsonConvert.SerializeObject(jsonObj,Newtonsoft.Json.Formatting.Indented));

                    WriteLog("【エクスポート成功】" + filePath);
                    MessageBox.Show(COMPLETE_EXPORT_MESSAGE);

                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.ToString());
                throw ex;
            }
            finally
            {
                // Runs after success, after every early return and after exceptions, so the window
                // always becomes usable again.
                userPanel.Enabled = true;
                panelButtons.Enabled = true;
            }
        }

        /// <summary>
        /// Import flow: validate the inputs and the file, connect, confirm, parse the JSON into
        /// XML, check it against the server, rewrite keys for the target definition and datasource,
        /// then insert every part under one new mapping_id inside a transaction.
        /// </summary>
        private void DataImport()
        {
            try
            {
                WriteLog("Import start");

                if (!checkInput() || !checkImportInput() )
                {
                    userPanel.Enabled = true;
                    return;
                }
                //インポートファイル存在チェック
                string filePath = txt_dataFoloder.Text.Trim();
                // The file must exist before any database work starts; a missing file stops here
                // with only a message and a log line.
                if (!File.Exists(filePath))
                {
                    WriteLog("【ERROR】datafile not found");
                    MessageBox.Show(DATA_FILE_NOT_FOUND);
                    return;
                }

                //入力情報からConnection文字列を生成
                _connectionString = new NpgsqlConnectionStringBuilder { Database = databaseText.Text.Trim(), Password = passwordText.Text.Trim(), Host = hostName.Text.Trim(), Port = int.Parse(portNoText.Text.Trim()), Username = UserIdText.Text.Trim() }.ConnectionString;

                //接続チェック
                if (!IsValid())
                {
                    userPanel.Enabled = true;
                    return;
                }

                // Same confirmation as export: Cancel is the default and returns before anything
                // is read or written.
                if (MessageBox.Show(EXECUTE_MESSAGE,
                                "Information",
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                {
                    return;
                }
                userPanel.Enabled = false;

                //テキストを取得する
                System.IO.StreamReader sr = new System.IO.StreamReader(filePath, System.Text.Encoding.GetEncoding("UTF-8"));
                try
                {

                    string json = sr.ReadToEnd();
                    // The file's JSON is wrapped as the value of a "root" key so that the
                    // XmlDocument has exactly one document element. Each array, such as "mapping":
                    // [ ... ], becomes repeated <mapping> elements under <data>, one per array
                    // entry.
                    XmlDocument importXml = JsonConvert.DeserializeXmlNode("{\"root\":" + json + "}");
                    sr.Close();

                    //接続
                    using (var connection = new NpgsqlConnection(_connectionString))
                    {
                        connection.Open();

                        long newId = -1;
                        //update checck
                        WriteLog("version check");
                        string apiVersion = GetVersion(connection);
                        // A missing "apiversion" gives null, which never equals the string
                        // GetVersion returns. For example, a server with no UPDATE_VERSION row
                        // returns "" and still rejects a file that has no apiversion.
                        if (apiVersion != importXml.DocumentElement.SelectSingleNode("apiversion")?.InnerText)
                        {
                            WriteLog(API_VERSION_DIFFARENT + "\nimportVer:" + importXml.DocumentElement.SelectSingleNode("apiversion")?.InnerText + " apiVer:" + apiVersion);

                            MessageBox.Show(API_VERSION_DIFFARENT + "\nimport data file: " + importXml.DocumentElement.SelectSingleNode("apiversion")?.InnerText + "\nserver : " + apiVersion);
                            return;
                        }
                        // Each required part is checked in turn; the first one that is absent
                        // stops the import with the same invalid-file message and log line.
                        XmlNode data = importXml.DocumentElement.SelectSingleNode("data");
                        if (data == null)
                        {
                            WriteLog(IMPORT_FILE_INVALID + "\nfile:" + this.txt_dataFoloder.Text);
                            MessageBox.Show(IMPORT_FILE_INVALID);
                            return;
                        }
                        XmlNode mappingIndex = data?.SelectSingleNode("mappingIndex");
                        if (mappingIndex == null)
                        {
                            WriteLog(IMPORT_FILE_INVALID + "\nfile:" + this.txt_dataFoloder.Text);
                            MessageBox.Show(IMPORT_FILE_INVALID);
                            return;
                        }
                        // SelectNodes returns a list even when nothing matches, so a file whose
                        // "mapping" array is empty passes and simply inserts no mapping rows; the
                        // same holds for the two lists below.
                        XmlNodeList mappings = data?.SelectNodes("mapping");
                        if (mappings == null)
                        {
                            WriteLog(IMPORT_FILE_INVALID + "\nfile:" + this.txt_dataFoloder.Text);
                            MessageBox.Show(IMPORT_FILE_INVALID);
                            return;
                        }
                        XmlNodeList extractionConditions = data?.SelectNodes("extractionCondition");
                        if (extractionConditions == null)
                        {
                            WriteLog(IMPORT_FILE_INVALID + "\nfile:" + this.txt_dataFoloder.Text);
                            MessageBox.Show(IMPORT_FILE_INVALID);
                            return;
                        }
                        XmlNodeList additionalElements = data?.SelectNodes("additionalElement");
                        if (additionalElements == null)
                        {
                            WriteLog(IMPORT_FILE_INVALID + "\nfile:" + this.txt_dataFoloder.Text);
                            MessageBox.Show(IMPORT_FILE_INVALID);
                            return;
                        }

                        //type check
                        WriteLog("type check");
                        // The mapping_type_id text must parse as an int; non-numeric text throws
                        // FormatException, which the button handler shows.
                        int type = int.Parse(mappingIndex.SelectSingleNode("mapping_type_id").InnerText);
                        switch (type)
                        {
                            // These types need a definition id, because the rewrite step below
                            // writes it into keys; a blank definition id stops the import here.
                            case 13:
                            case 14:
                            case 18:
                            case 40:
                            case 41:
                            case 42:
                                if (txt_definitionId.Text.Trim() == "")
                                {
                                    WriteLog("MappingTypeId Error");
                                    MessageBox.Show(string.Format(UNSETTING_INPUT, "definitionID"));
                                    return;
                                }
                                break;
                            // These types are accepted without a definition id. The accepted set
                            // differs from export's: 43 can be imported here but is not offered by
                            // export, and 15, 19 and 44 appear in both.
                            case 15:
                            case 19:
                            case 43:
                            case 44:                                
                                break;
                            default:
                                WriteLog("MappingTypeId Error");
                                MessageBox.Show(MAPPING_TYPE_ERROR);
                                return;

                        }

                        //mapping code存在チェック
                        if (CheckMappingCode(connection, mappingIndex.SelectSingleNode("mapping_code").InnerText))
                        {
                            // An existing index row with the file's mapping_code stops the import,
                            // so a second import of the same file into the same database is
                            // refused.
                            WriteLog("【ERROR】MappingCode Dupulication Code:" + mappingIndex.SelectSingleNode("mapping_code").InnerText);
                            MessageBox.Show(MAPPING_CODE_DUPLICATION + Environment.NewLine + "【MappingCode】" + mappingIndex.SelectSingleNode("mapping_code").InnerText);
                            return;
                        }

                        //datasource存在チェック
                        using (DataTable sourceResult = GetDatasourceMaster(connection, txt_datasource.Text.Trim()))
                        {
                            // The datasource is looked up by the name typed into the box, not by
                            // anything in the file; only the first row with that name is used.
                            if (sourceResult.Rows.Count > 0)
                            {
                                // Type 41 needs a datasource whose datasource_type is 7, and every
                                // other type needs datasource_type 4. For example a type-13 file
                                // with a type-7 datasource is refused.
                                if( int.Parse(mappingIndex.SelectSingleNode("mapping_type_id").InnerText) != 41 && sourceResult.Rows[0].Field<int>("datasource_type") == 4
                                   || int.Parse(mappingIndex.SelectSingleNode("mapping_type_id").InnerText) == 41 && sourceResult.Rows[0].Field<int>("datasource_type") == 7
                                    )
                                {
                                    // newId briefly holds the datasource id so the rewrite switch
                                    // can write it into the index. It is replaced by the new
                                    // mapping id before the inserts, so this switch must run
                                    // first.
                                    newId = sourceResult.Rows[0].Field<long>("datasource_id");
                                }
                                else
                                {
                                    WriteLog("【ERROR】Datasource diffarent type:" + txt_datasource.Text.Trim());
                                    MessageBox.Show(DATASOUECE_DIFFARENT + Environment.NewLine + "【Datasource】" + txt_datasource.Text.Trim());
                                    return;
                                }
                            }
                            else
                            {
                                WriteLog("【ERROR】Datasource Not Found Name:" + txt_datasource.Text.Trim());
                                MessageBox.Show(DATASOUECE_NOT_FOUND + Environment.NewLine + "【Datasource】" + txt_datasource.Text.Trim());
                                return;
                            }
                        }


                        // Rewrites the parsed XML in place before inserting, so the new rows point
                        // at the chosen definition and datasource. Every mapping, condition or
                        // element node named below must contain the child being set, or
                        // SelectSingleNode returns null and the assignment throws.
                        switch (int.Parse(mappingIndex.SelectSingleNode("mapping_type_id").InnerText))
                        {
                            case 13:
                            case 42:
                                // For 13 and 42, every mapping's output_key_1 and every extraction
                                // condition's key_3 become the definition id.
                                foreach (XmlNode mItem in mappings)
                                {
                                    mItem.SelectSingleNode("output_key_1").InnerText = this.txt_definitionId.Text.Trim();
                                }
                                foreach (XmlNode eItem in extractionConditions)
                                {
                                    eItem.SelectSingleNode("key_3").InnerText = this.txt_definitionId.Text.Trim();
                                }
                                foreach (XmlNode aItem in additionalElements)
                                {
                                    // Only additional elements whose element_type text is exactly
                                    // "2" get the definition id in key_1; the others keep their
                                    // file values.
                                    if (aItem.SelectSingleNode("element_type").InnerText == "2")
                                    {
                                        aItem.SelectSingleNode("key_1").InnerText = this.txt_definitionId.Text.Trim();
                                    }
                                }
                                // The index's input_datasource_id now holds the id of the
                                // datasource chosen in the box.
                                mappingIndex.SelectSingleNode("input_datasource_id").InnerText = newId.ToString();
                                break;
                            // For 14 and 41 the definition id goes into input_key_2 and the
                            // datasource is set on the output side; conditions and additional
                            // elements are inserted as they are in the file.
                            case 14:
                            case 41:
                                foreach (XmlNode mItem in mappings)
                                {
                                    mItem.SelectSingleNode("input_key_2").InnerText = this.txt_definitionId.Text.Trim();
                                }
                                mappingIndex.SelectSingleNode("output_datasource_id").InnerText = newId.ToString();
                                break;
                            case 15:
                            case 44:
                                mappingIndex.SelectSingleNode("input_datasource_id").InnerText = newId.ToString();
                                break;
                            case 18:
                            case 40:
                                foreach (XmlNode mItem in mappings)
                                {
                                    mItem.SelectSingleNode("output_key_2").InnerText = this.txt_definitionId.Text.Trim();
                                }
                                mappingIndex.SelectSingleNode("input_datasource_id").InnerText = newId.ToString();
                                break;
                            // 16, 17, 19 and 43 leave the file's keys and datasource ids
                            // unchanged.
                            case 16:
                                break;
                            case 17:
                                break;
                            case 19:
                                break;
                            case 43:
                                break;
                        }


                        //mapping Indesx
                        var transaction = connection.BeginTransaction();
                        try
                        {
                            // Replaces the datasource id held in newId with a fresh mapping_id.
                            // PostgreSQL does not undo nextval on rollback, so a failed import
                            // still uses up a sequence value.
                            newId = GetNextSequence(connection);


                            WriteLog("【INFO】Insert mappingIndex");
                            // The index row goes in first, and then the three child tables, all
                            // stamped with the same newId regardless of the mapping_id values in
                            // the file.
                            this.InsertMappingIndex(connection, mappingIndex, newId);
                            WriteLog("【INFO】Insert mapping");
                            this.InsertMapping(connection, mappings, newId);

                            WriteLog("【INFO】Insert extractionCondition");
                            this.InsertExtractionCondition(connection, extractionConditions, newId);

                            WriteLog("【INFO】Insert additionalElement");
                            this.InsertAdditionalElement(connection, additionalElements, newId);

                            // Commit makes all four inserts permanent together; nothing from this
                            // import is visible to others before this point.
                            transaction.Commit();

                            WriteLog("【インポート成功】mapping_id:" + newId);
                            MessageBox.Show(COMPLETE_IMPORT_MESSAGE);

                        }
                        catch (PostgresException ex)
                        {
                            // Only a server-side PostgresException triggers the explicit rollback
                            // before it is re-thrown to the outer handlers.
                            transaction.Rollback();
                            throw ex;
                        }
                    }

                }
                catch (Exception e)
                {
                    // Closes the reader when parsing or any later step throws; on the success path
                    // it was already closed right after parsing, and closing it twice does
                    // nothing.
                    sr.Close();
                    throw e;
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.ToString());
                throw ex;
            }
            finally
            {
                userPanel.Enabled = true;
                panelButtons.Enabled = true;
            }
        }

        /// <summary>
        /// Any exception from the export, including the re-thrown database errors, ends up in a
        /// message box showing its full text instead of closing the application.
        /// </summary>
        private void export_Click(object sender, EventArgs e)
        {
            try
            {
                DataExport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Same handling for import: the full exception text is shown and the window stays open.
        /// </summary>
        private void btn_import_Click(object sender, EventArgs e)
        {
            try
            {
                DataImport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Places the caret at the start of the data file box when the window loads.
        /// </summary>
        private void iRepoLinkTool_Load(object sender, EventArgs e)
        {
            this.txt_dataFoloder.SelectionStart = 0;
        }

        /// <summary>
        /// Lets the user pick the data file. The dialog starts from the file name already in the
        /// box when it has an extension, and otherwise from a name built from "IRLK", the current
        /// time in yyMMddHHmmss and ".json".
        /// </summary>
        private void btn_folder_Click(object sender, EventArgs e)
        {
            //初期値
            string filename = "IRLK" + DateTime.Now.ToString("yyMMddHHmmss") + ".json";

            // A path without an extension, such as a bare folder, is ignored and the time-based
            // default name is offered instead.
            if (this.txt_dataFoloder.Text != "")
            {
                FileInfo fi = new FileInfo(txt_dataFoloder.Text);
                if (fi.Extension != "")
                {
                    filename = fi.Name;
                }
            }

            //ファイル選択ダイアログ
            using (var dialog = new CommonOpenFileDialog())
            {
                // Only an OK result replaces the box text with the chosen full path; cancelling
                // leaves the previous path in place.
                dialog.DefaultFileName = filename;
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    this.txt_dataFoloder.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Returns true when at least one index row already uses the code; DataImport treats true
        /// as a duplicate and stops.
        /// </summary>
        private bool CheckMappingCode(NpgsqlConnection connection,string mappingCode)
        {
            WriteLog("check mapping code");
            using (DataTable indexResult = GetMappingIndex(connection, mappingCode)
                    )
            {
                if (indexResult.Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        private bool CheckDatasource(NpgsqlConnection connection, string datasource)
        {
            WriteLog("check datasource");
            using (DataTable sourceResult = GetDatasourceMaster(connection, datasource)
                    )
            {
                if (sourceResult.Rows.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Reads the UPDATE_VERSION value from the common settings table, and returns "" when that
        /// row is missing.
        /// </summary>
        private string GetVersion(NpgsqlConnection connection)
        {
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter())
            {
                using (NpgsqlCommand command = new NpgsqlCommand())
                {
                    command.Connection = connection;

                    command.CommandType = CommandType.Text;
                    command.CommandText = "SELECT com_value FROM IRLK_SYS_COMMON WHERE COM_KEY = 'UPDATE_VERSION'";

                    command.Parameters.Clear();

                    adapter.SelectCommand = command;

                    using (DataTable table = new DataTable())
                    {
                        adapter.Fill(table);
                        // Only the first row is read, and Field<string> requires com_value to be a
                        // text column.
                        return (table.Rows.Count > 0) ? table.Rows[0].Field<string>("com_value") : "";
                    }
                }
            }
        }

        /// <summary>
        /// Mapping Indexの取得
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="mappingCode"></param>
        /// <returns></returns>
        private DataTable GetMappingIndex(NpgsqlConnection connection, string mappingCode)
        {

            // Builds the SELECT list from the live table layout in column order. Each name carries
            // a trailing space, which is harmless inside the joined list "a ,b ,c ".
            List<string> columnList = new List<string>();
            using (DataTable result = this.GetColumns(connection, "irlk_mapping_index"))
            {
                if (result.Rows.Count > 0)
                {
                    foreach (DataRow dr in result.Rows)
                    {
                        columnList.Add(string.Format("{0} ", dr["column_name"]));
                    }
                }

            }

            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter())
            {
                using (NpgsqlCommand command = new NpgsqlCommand())
                {
                    command.Connection = connection;

                    command.CommandType = CommandType.Text;
                    // The code is passed as a parameter; a null code is sent as an empty string,
                    // which selects only rows whose mapping_code is exactly "".
                    command.CommandText = "SELECT " + string.Join(",", columnList) + " FROM public.IRLK_MAPPING_INDEX WHERE MAPPING_CODE = @mapping_code";

                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("mapping_code", mappingCode ?? string.Empty);

                    adapter.SelectCommand = command;

                    using (DataTable table = new DataTable())
                    {
                        adapter.Fill(table);
                        return table;
                    }
                }
            }
        }
        /// <summary>
        /// Mappingの取得
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="mappingId"></param>
        /// <returns></returns>
        private void GetMapping(NpgsqlConnection connection, long mappingId, StringBuilder builder)
        {

            // Appends "mapping": [ ... ], with one JSON object per row of the mapping table for
            // this mapping_id, using the same per-column rules as the index export. No rows give
            // an empty array.
            List<string> columnList = new List<string>();
            using (DataTable result = this.GetColumns(connection, "irlk_mapping"))
            {
                if (result.Rows.Count > 0)
                {
                    foreach (DataRow dr in result.Rows)
                    {
                        columnList.Add(string.Format("{0} ", dr["column_name"]));
                    }
                }

            }

            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter())
            {
                using (NpgsqlCommand command = new NpgsqlCommand())
                {
                    command.Connection = connection;

                    command.CommandType = CommandType.Text;
                    // mappingId comes from the index row's bigint column, so this filter only ever
                    // contains digits.
                    command.CommandText = "SELECT " + string.Join(",", columnList) + " FROM IRLK_MAPPING WHERE MAPPING_ID = '" + mappingId + "'";

                    command.Parameters.Clear();

                    adapter.SelectCommand = command;

                    using (DataTable table = new DataTable())
                    {
                        adapter.Fill(table);
                        List<string> listAddBuilder = new List<string>();
                        // Each row becomes its own "{ ... }" text; the texts are then joined with
                        // commas into the array body.
                        foreach (DataRow dr in table.Rows)
                        {
                            StringBuilder listBuilder = new StringBuilder();
                            listBuilder.AppendLine("{");
                            foreach (DataColumn column in dr.Table.Columns)
                            {
                                if (IGNORE_COLUMNS.Contains(column.ColumnName))
                                    continue;
                                if (column.DataType == typeof(string))
                                {
                                    listBuilder.AppendLine(string.Format("\"{0}\": {1}", column.ColumnName, JsonConvert.ToString((dr[column.ColumnName] == DBNull.Value) ? "" : dr[column.ColumnName])));
                                }
                                else
                                {
                                    listBuilder.AppendLine(string.Format("\"{0}\": {1}", column.ColumnName, (dr[column.ColumnName] == DBNull.Value) ? "null" : dr[column.ColumnName]));
                                }
                                listBuilder.Append(", ");
                                                             
                            }
                            listBuilder.AppendLine("}");
                            listAddBuilder.Add(listBuilder.ToString());

                        }
                        // The trailing comma after the closing bracket is required because
                        // GetCondition's array follows.
                        builder.AppendLine("\"mapping\": [");
                        builder.AppendLine(string.Join(",", listAddBuilder));
                        builder.AppendLine("],");


                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Extraction Conditionの取得
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="mappingId"></param>
        /// <returns></returns>
        private void GetCondition(NpgsqlConnection connection, long mappingId, StringBuilder builder)
        {

            // Same shape as GetMapping for the extraction-condition table: it appends
            // "extractionCondition": [ ... ], with a trailing comma because the additional
            // elements follow.
            List<string> columnList = new List<string>();
            using (DataTable result = this.GetColumns(connection, "irlk_extraction_condition"))
            {
                if (result.Rows.Count > 0)
                {
                    foreach (DataRow dr in result.Rows)
                    {
                        columnList.Add(string.Format("{0} ", dr["column_name"]));
                    }
                }

            }


            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter())
            {
                using (NpgsqlCommand command = new NpgsqlCommand())
                {
                    command.Connection = connection;

                    command.CommandType = CommandType.Text;
                    command.CommandText = "SELECT " + string.Join(",", columnList) + " FROM IRLK_EXTRACTION_CONDITION WHERE MAPPING_ID = '" + mappingId + "'";

                    command.Parameters.Clear();

                    adapter.SelectCommand = command;

                    using (DataTable table = new DataTable())
                    {
                        adapter.Fill(table);
                        List<string> listAddBuilder = new List<string>();
                        foreach (DataRow dr in table.Rows)
                        {
                      
                            StringBuilder listBuilder = new StringBuilder();
                            listBuilder.AppendLine("{");

                            foreach (DataColumn column in dr.Table.Columns)
                            {
                                if (IGNORE_COLUMNS.Contains(column.ColumnName))
                                    continue;

                                if (column.DataType == typeof(string))
                                {
                                    listBuilder.AppendLine(string.Format("\"{0}\": {1}", column.ColumnName, JsonConvert.ToString((dr[column.ColumnName] == DBNull.Value) ? "" : dr[column.ColumnName])));

                                }
                                else
                                {
                                    listBuilder.AppendLine(string.Format("\"{0}\": {1}", column.ColumnName, (dr[column.ColumnName] == DBNull.Value) ? "null" : dr[column.ColumnName]));
                                }
                                listBuilder.Append(", ");
                            }
                            listBuilder.AppendLine("}");
                            listAddBuilder.Add(listBuilder.ToString());
                        }

                        builder.AppendLine("\"extractionCondition\": [");
                        builder.AppendLine(string.Join(",", listAddBuilder));
                        builder.AppendLine("],");


                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Additional Elementの取得
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="mappingId"></param>
        /// <returns></returns>
        private void GetAdditional(NpgsqlConnection connection, long mappingId, StringBuilder builder)
        {

            // Same shape for the additional-element table. This is the last member of the "data"
            // object, so its closing bracket has no comma after it.
            List<string> columnList = new List<string>();
            using (DataTable result = this.GetColumns(connection, "irlk_additional_element"))
            {
                if (result.Rows.Count > 0)
                {
                    foreach (DataRow dr in result.Rows)
                    {
                        columnList.Add(string.Format("{0} ", dr["column_name"]));
                    }
                }

            }



            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter())
            {
                using (NpgsqlCommand command = new NpgsqlCommand())
                {
                    command.Connection = connection;

                    command.CommandType = CommandType.Text;
                    command.CommandText = "SELECT " + string.Join(",", columnList) + " FROM IRLK_ADDITIONAL_ELEMENT WHERE MAPPING_ID = '" + mappingId + "'";

                    command.Parameters.Clear();

                    adapter.SelectCommand = command;

                    using (DataTable table = new DataTable())
                    {
                        adapter.Fill(table);
                        List<string> listAddBuilder = new List<string>();
                        foreach (DataRow dr in table.Rows)
                        {
                            StringBuilder listBuilder = new StringBuilder();
                            listBuilder.AppendLine("{");
                            foreach (DataColumn column in dr.Table.Columns)
                            {
                                if (IGNORE_COLUMNS.Contains(column.ColumnName))
                                    continue;

                                if (column.DataType == typeof(string))
                                {
                                    listBuilder.AppendLine(string.Format("\"{0}\": {1}", column.ColumnName, JsonConvert.ToString((dr[column.ColumnName] == DBNull.Value) ? "" : dr[column.ColumnName])));

                                }
                                else
                                {
                                    listBuilder.AppendLine(string.Format("\"{0}\": {1}", column.ColumnName, (dr[column.ColumnName] == DBNull.Value) ? "null" : dr[column.ColumnName]));
                                }
                                listBuilder.Append(", ");
                            }
                            listBuilder.AppendLine("}");
                            listAddBuilder.Add(listBuilder.ToString());
                        }

                        builder.AppendLine("\"additionalElement\": [");
                        builder.AppendLine(string.Join(",", listAddBuilder));
                        // No comma here; DataExport closes "data" and the root object right after
                        // this array.
                        builder.AppendLine("]");


                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a datasource by exact name and returns only its id and type; DataImport uses
        /// the first row.
        /// </summary>
        private DataTable GetDatasourceMaster(NpgsqlConnection connection, string datasource)
        {
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter())
            {
                using (NpgsqlCommand command = new NpgsqlCommand())
                {
                    command.Connection = connection;

                    command.CommandType = CommandType.Text;
                    command.CommandText = "SELECT datasource_id, datasource_type FROM IRLK_MASTER_DATASOURCE WHERE DATASOURCE_NAME = @datasource_name";

                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("datasource_name", datasource ?? string.Empty);

                    adapter.SelectCommand = command;

                    using (DataTable table = new DataTable())
                    {
                        adapter.Fill(table);
                        return table;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the next value from irlk_sequence_mapping_id as the new mapping_id. The value is
        /// read through ToString and then parsed as a long.
        /// </summary>
        private long GetNextSequence(NpgsqlConnection connection)
        {
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter())
            {
                using (NpgsqlCommand command = new NpgsqlCommand())
                {
                    command.Connection = connection;

                    command.CommandType = CommandType.Text;
                    command.CommandText = "SELECT nextval('irlk_sequence_mapping_id')";

                    command.Parameters.Clear();

                    adapter.SelectCommand = command;

                    using (DataTable table = new DataTable())
                    {
                        adapter.Fill(table);
                        return long.Parse(table.Rows[0][0].ToString());
                    }
                }
            }
        }


        /// <summary>
        /// Returns one information_schema row per column of the named table, ordered by position.
        /// The names are passed in lowercase, matching how PostgreSQL stores unquoted table names
        /// there.
        /// </summary>
        private DataTable GetColumns(NpgsqlConnection connection, string tableName)
        {
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter())
            {
                using (NpgsqlCommand command = new NpgsqlCommand())
                {
                    command.Connection = connection;

                    command.CommandType = CommandType.Text;
                    // Matching is on table_name alone, without a schema filter.
                    command.CommandText = "SELECT * FROM information_schema.columns WHERE table_name = '" + tableName + "' order by ordinal_position;";


                    command.Parameters.Clear();

                    adapter.SelectCommand = command;

                    using (DataTable table = new DataTable())
                    {
                        adapter.Fill(table);
                        return table;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts one row built from one XML entry. Every child element except mapping_id becomes
        /// a column, and mapping_id is always taken from newId. The columns map gives each column's
        /// information_schema data_type, and every child name must be a key in it or the lookup
        /// throws KeyNotFoundException.
        /// </summary>
        private void InsertTable(NpgsqlConnection connection, XmlNode insertItem, long newId, string table, Dictionary<string,string> columns)
        {
            var targetBuilder = new StringBuilder();
            var valueBuilder = new StringBuilder();
            foreach (XmlNode column in insertItem.ChildNodes)
            {
                // The file's own mapping_id is skipped here and in both loops below, so the value
                // from the exporting database never reaches the new row.
                if (column.Name == "mapping_id")
                    continue;

                targetBuilder.Append(", ");
                valueBuilder.Append(", ");
                targetBuilder.Append(column.Name);
                valueBuilder.Append("@" + column.Name);
            }


            using (NpgsqlCommand command = new NpgsqlCommand())
            {
                command.Connection = connection;

                command.CommandType = CommandType.Text;
                // Example: an entry with children mapping_id, key_1 and seq produces "INSERT INTO
                // irlk_mapping(mapping_id, key_1, seq)VALUES(@mapping_id, @key_1, @seq)", because
                // each name after mapping_id is preceded by ", ".
                command.CommandText = "INSERT INTO " + table + "(mapping_id" + targetBuilder.ToString() + ")VALUES(@mapping_id" + valueBuilder.ToString() + ")";

                command.Parameters.Clear();

                command.Parameters.Add(new NpgsqlParameter("mapping_id", DbType.Int64));

                foreach (XmlNode column in insertItem.ChildNodes)
                {
                    if (column.Name == "mapping_id")
                        continue;

                    // bigint columns get Int64 parameters and integer columns get Int32; text and
                    // every other data type are sent as String with the raw element text.
                    DbType type = DbType.String;
                    string sysType = columns[column.Name];
                    switch (sysType)
                    {
                        case "bigint":
                            type = DbType.Int64;
                            break;
                        case "integer":
                            type = DbType.Int32;
                            break;
                        case "text":
                            type = DbType.String;
                            break;
                    }
                    command.Parameters.Add(new NpgsqlParameter(column.Name, type));
                }

                // The parameters were all created before any value is set, so each name already
                // exists in the collection when the loop below looks it up.
                command.Parameters["mapping_id"].Value = newId;

                foreach (XmlNode column in insertItem.ChildNodes)
                {
                    if (column.Name == "mapping_id")
                        continue;

                    string sysType = columns[column.Name];
                    switch (sysType)
                    {
                        case "bigint":
                            // Empty text in a numeric column becomes NULL; other text must parse
                            // or the insert throws. For example <seq></seq> gives NULL and
                            // <seq>3</seq> gives 3.
                            if (insertItem.SelectSingleNode(column.Name).InnerText != "")
                            {
                                command.Parameters[column.Name].Value = long.Parse(insertItem.SelectSingleNode(column.Name).InnerText);
                            }
                            else
                            {
                                command.Parameters[column.Name].Value = DBNull.Value;
                            }
                            break;
                        case "integer":
                            if (insertItem.SelectSingleNode(column.Name).InnerText != "")
                            {
                                command.Parameters[column.Name].Value = int.Parse(insertItem.SelectSingleNode(column.Name).InnerText);
                            }
                            else
                            {
                                command.Parameters[column.Name].Value = DBNull.Value;
                            }
                            break;
                        // Text columns keep an empty string as "", not NULL, which matches how the
                        // export wrote NULL strings.
                        case "text":
                            command.Parameters[column.Name].Value = insertItem.SelectSingleNode(column.Name).InnerText;
                            break;
                        default:
                            command.Parameters[column.Name].Value = insertItem.SelectSingleNode(column.Name).InnerText;
                            break;
                    }
                }

                command.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// Reads the index table's column types and inserts the single index entry under newId.
        /// </summary>
        private void InsertMappingIndex(NpgsqlConnection connection, XmlNode mappingItem, long newId)
        {
            try
            {

                var columns = new Dictionary<string, string>();
                using (DataTable result = this.GetColumns(connection, "irlk_mapping_index"))
                {
                    if (result.Rows.Count > 0)
                    {
                        foreach (DataRow dr in result.Rows)
                        {
                            // Maps each column name to its information_schema data_type, for
                            // example "mapping_id" to "bigint", for InsertTable's parameter
                            // typing.
                            columns.Add(dr["column_name"].ToString(), dr["data_type"].ToString());
                        }
                    }

                }
                this.InsertTable(connection, mappingItem, newId, "irlk_mapping_index", columns);

            }
            catch (NpgsqlException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the mapping table's column types once, then inserts one row for each mapping
        /// entry; an empty list inserts nothing.
        /// </summary>
        private void InsertMapping(NpgsqlConnection connection, XmlNodeList mappingItems, long newId)
        {

            try
            {
                var columns = new Dictionary<string, string>();
                using (DataTable result = this.GetColumns(connection, "irlk_mapping"))
                {
                    if (result.Rows.Count > 0)
                    {
                        foreach (DataRow dr in result.Rows)
                        {
                            columns.Add(dr["column_name"].ToString(), dr["data_type"].ToString());
                        }
                    }

                }
                foreach (XmlNode item in mappingItems)
                {
                    this.InsertTable(connection, item, newId, "irlk_mapping", columns);
                }

            }
            catch (NpgsqlException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same pattern for extraction conditions: the column types are read once and each entry is
        /// inserted under newId.
        /// </summary>
        private void InsertExtractionCondition(NpgsqlConnection connection, XmlNodeList mappingItems, long newId)
        {
            try
            {
                var columns = new Dictionary<string, string>();
                using (DataTable result = this.GetColumns(connection, "irlk_extraction_condition"))
                {
                    if (result.Rows.Count > 0)
                    {
                        foreach (DataRow dr in result.Rows)
                        {
                            columns.Add(dr["column_name"].ToString(), dr["data_type"].ToString());
                        }
                    }

                }

                foreach (XmlNode item in mappingItems)
                {

                    this.InsertTable(connection,item, newId, "irlk_extraction_condition", columns);

                }

            }
            catch (NpgsqlException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same pattern for additional elements, using the element entries already rewritten in
        /// DataImport.
        /// </summary>
        private void InsertAdditionalElement(NpgsqlConnection connection, XmlNodeList mappingItems, long newId)
        {
            try
            {
                var columns = new Dictionary<string, string>();
                using (DataTable result = this.GetColumns(connection, "irlk_additional_element"))
                {
                    if (result.Rows.Count > 0)
                    {
                        foreach (DataRow dr in result.Rows)
                        {
                            columns.Add(dr["column_name"].ToString(), dr["data_type"].ToString());
                        }
                    }

                }
                //Insert additional_element
                foreach (XmlNode item in mappingItems)
                {
                    this.InsertTable(connection, item, newId, "irlk_additional_element", columns);
                }

            }
            catch (NpgsqlException ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Standard form disposal: releases the components container when it exists, then lets the
        /// base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out all controls and wires the Export, Import and file-picker buttons
        /// and the Load handler. It sets the defaults for host ("localhost"), port (5432), database
        /// and user id. The data file box sits directly in userPanel, and panelButtons holds the
        /// Export button inside the export group. The progress counters and slash labels are
        /// created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(iRepoLinkTool));
            this.progressBar1 = new ProgressBar();
            this.countLabel = new Label();
            this.totalLabel = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.baseTotalLabel = new Label();
            this.baseCountLabel = new Label();
            this.databaseText = new TextBox();
            this.passwordText = new TextBox();
            this.databaseLabel = new Label();
            this.passwordLabel = new Label();
            this.groupBox1 = new GroupBox();
            this.label6 = new Label();
            this.UserIdText = new TextBox();
            this.label5 = new Label();
            this.portNoText = new TextBox();
            this.label4 = new Label();
            this.hostName = new TextBox();
            this.label3 = new Label();
            this.txt_dataFoloder = new TextBox();
            this.userPanel = new Panel();
            this.btn_folder = new Button();
            this.groupBox3 = new GroupBox();
            this.txt_datasource = new TextBox();
            this.label9 = new Label();
            this.panel1 = new Panel();
            this.btn_import = new Button();
            this.txt_definitionId = new TextBox();
            this.label7 = new Label();
            this.groupBox2 = new GroupBox();
            this.txt_mappingCode = new TextBox();
            this.label8 = new Label();
            this.panelButtons = new Panel();
            this.btn_export = new Button();
            this.progressName = new Label();
            this.groupBox1.SuspendLayout();
            this.userPanel.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(8, 249);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(554, 38);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 9;
            // 
            // countLabel
            // 
            this.countLabel.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.countLabel.Location = new System.Drawing.Point(423, 249);
            this.countLabel.Name = "countLabel";
            this.countLabel.Size = new System.Drawing.Size(66, 26);
            this.countLabel.TabIndex = 10;
            this.countLabel.Text = "0";
            this.countLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.countLabel.Visible = false;
            // 
            // totalLabel
            // 
            this.totalLabel.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.totalLabel.Location = new System.Drawing.Point(502, 249);
            this.totalLabel.Name = "totalLabel";
            this.totalLabel.Size = new System.Drawing.Size(60, 26);
            this.totalLabel.TabIndex = 11;
            this.totalLabel.Text = "0";
            this.totalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.totalLabel.Visible = false;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(483, 246);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 35);
            this.label1.TabIndex = 12;
            this.label1.Text = "/";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.Visible = false;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(482, 281);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 35);
            this.label2.TabIndex = 15;
            this.label2.Text = "/";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label2.Visible = false;
            // 
            // baseTotalLabel
            // 
            this.baseTotalLabel.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.baseTotalLabel.Location = new System.Drawing.Point(500, 284);
            this.baseTotalLabel.Name = "baseTotalLabel";
            this.baseTotalLabel.Size = new System.Drawing.Size(42, 26);
            this.baseTotalLabel.TabIndex = 14;
            this.baseTotalLabel.Text = "6";
            this.baseTotalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.baseTotalLabel.Visible = false;
            // 
            // baseCountLabel
            // 
            this.baseCountLabel.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.baseCountLabel.Location = new System.Drawing.Point(406, 284);
            this.baseCountLabel.Name = "baseCountLabel";
            this.baseCountLabel.Size = new System.Drawing.Size(66, 26);
            this.baseCountLabel.TabIndex = 13;
            this.baseCountLabel.Text = "0";
            this.baseCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.baseCountLabel.Visible = false;
            // 
            // databaseText
            // 
            this.databaseText.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.databaseText.Location = new System.Drawing.Point(256, 17);
            this.databaseText.Name = "databaseText";
            this.databaseText.Size = new System.Drawing.Size(98, 20);
            this.databaseText.TabIndex = 17;
            this.databaseText.Text = "irlkdb";
            // 
            // passwordText
            // 
            this.passwordText.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.passwordText.Location = new System.Drawing.Point(448, 17);
            this.passwordText.Name = "passwordText";
            this.passwordText.PasswordChar = '*';
            this.passwordText.Size = new System.Drawing.Size(98, 19);
            this.passwordText.TabIndex = 18;
            this.passwordText.Text = "YOUR_PASSWORD";
            // 
            // databaseLabel
            // 
            this.databaseLabel.AutoSize = true;
            this.databaseLabel.Location = new System.Drawing.Point(186, 21);
            this.databaseLabel.Name = "databaseLabel";
            this.databaseLabel.Size = new System.Drawing.Size(61, 12);
            this.databaseLabel.TabIndex = 19;
            this.databaseLabel.Text = "database";
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(375, 21);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(61, 12);
            this.passwordLabel.TabIndex = 20;
            this.passwordLabel.Text = "password";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.UserIdText);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.portNoText);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.hostName);
            this.groupBox1.Controls.Add(this.databaseLabel);
            this.groupBox1.Controls.Add(this.passwordLabel);
            this.groupBox1.Controls.Add(this.databaseText);
            this.groupBox1.Controls.Add(this.passwordText);
            this.groupBox1.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(560, 64);
            this.groupBox1.TabIndex = 21;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "database";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(186, 43);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 12);
            this.label6.TabIndex = 26;
            this.label6.Text = "userid";
            // 
            // UserIdText
            // 
            this.UserIdText.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.UserIdText.Location = new System.Drawing.Point(256, 40);
            this.UserIdText.Name = "UserIdText";
            this.UserIdText.Size = new System.Drawing.Size(98, 20);
            this.UserIdText.TabIndex = 25;
            this.UserIdText.Text = "postgres";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 43);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(33, 12);
            this.label5.TabIndex = 24;
            this.label5.Text = "port";
            // 
            // portNoText
            // 
            this.portNoText.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.portNoText.Location = new System.Drawing.Point(58, 40);
            this.portNoText.Name = "portNoText";
            this.portNoText.Size = new System.Drawing.Size(111, 19);
            this.portNoText.TabIndex = 23;
            this.portNoText.Text = "5432";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 21);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(33, 12);
            this.label4.TabIndex = 22;
            this.label4.Text = "host";
            // 
            // hostName
            // 
            this.hostName.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.hostName.Location = new System.Drawing.Point(58, 18);
            this.hostName.Name = "hostName";
            this.hostName.Size = new System.Drawing.Size(111, 19);
            this.hostName.TabIndex = 21;
            this.hostName.Text = "localhost";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(13, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 12);
            this.label3.TabIndex = 22;
            this.label3.Text = "data file";
            // 
            // txt_dataFoloder
            // 
            this.txt_dataFoloder.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txt_dataFoloder.Location = new System.Drawing.Point(120, 80);
            this.txt_dataFoloder.Name = "txt_dataFoloder";
            this.txt_dataFoloder.Size = new System.Drawing.Size(402, 19);
            this.txt_dataFoloder.TabIndex = 21;
            // 
            // userPanel
            // 
            this.userPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.userPanel.Controls.Add(this.btn_folder);
            this.userPanel.Controls.Add(this.groupBox3);
            this.userPanel.Controls.Add(this.groupBox2);
            this.userPanel.Controls.Add(this.txt_dataFoloder);
            this.userPanel.Controls.Add(this.groupBox1);
            this.userPanel.Controls.Add(this.label3);
            this.userPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.userPanel.Location = new System.Drawing.Point(0, 0);
            this.userPanel.Name = "userPanel";
            this.userPanel.Size = new System.Drawing.Size(579, 243);
            this.userPanel.TabIndex = 23;
            // 
            // btn_folder
            // 
            this.btn_folder.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btn_folder.Location = new System.Drawing.Point(528, 73);
            this.btn_folder.Name = "btn_folder";
            this.btn_folder.Size = new System.Drawing.Size(32, 33);
            this.btn_folder.TabIndex = 103;
            this.btn_folder.Text = "…";
            this.btn_folder.UseVisualStyleBackColor = true;
            this.btn_folder.Click += new System.EventHandler(this.btn_folder_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txt_datasource);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.panel1);
            this.groupBox3.Controls.Add(this.txt_definitionId);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Location = new System.Drawing.Point(7, 178);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(557, 58);
            this.groupBox3.TabIndex = 111;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "import";
            // 
            // txt_datasource
            // 
            this.txt_datasource.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txt_datasource.Location = new System.Drawing.Point(113, 37);
            this.txt_datasource.Name = "txt_datasource";
            this.txt_datasource.Size = new System.Drawing.Size(173, 19);
            this.txt_datasource.TabIndex = 110;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label9.Location = new System.Drawing.Point(6, 40);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(75, 12);
            this.label9.TabIndex = 111;
            this.label9.Text = "datasource";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.btn_import);
            this.panel1.Location = new System.Drawing.Point(362, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(189, 46);
            this.panel1.TabIndex = 108;
            // 
            // btn_import
            // 
            this.btn_import.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btn_import.Location = new System.Drawing.Point(99, 3);
            this.btn_import.Name = "btn_import";
            this.btn_import.Size = new System.Drawing.Size(87, 40);
            this.btn_import.TabIndex = 103;
            this.btn_import.Text = "Import";
            this.btn_import.UseVisualStyleBackColor = true;
            this.btn_import.Click += new System.EventHandler(this.btn_import_Click);
            // 
            // txt_definitionId
            // 
            this.txt_definitionId.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txt_definitionId.Location = new System.Drawing.Point(113, 12);
            this.txt_definitionId.Name = "txt_definitionId";
            this.txt_definitionId.Size = new System.Drawing.Size(173, 19);
            this.txt_definitionId.TabIndex = 108;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label7.Location = new System.Drawing.Point(6, 15);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 12);
            this.label7.TabIndex = 109;
            this.label7.Text = "definitionID";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txt_mappingCode);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.panelButtons);
            this.groupBox2.Location = new System.Drawing.Point(6, 112);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(557, 60);
            this.groupBox2.TabIndex = 110;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "export";
            // 
            // txt_mappingCode
            // 
            this.txt_mappingCode.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txt_mappingCode.Location = new System.Drawing.Point(114, 28);
            this.txt_mappingCode.Name = "txt_mappingCode";
            this.txt_mappingCode.Size = new System.Drawing.Size(173, 19);
            this.txt_mappingCode.TabIndex = 110;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label8.Location = new System.Drawing.Point(6, 31);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(89, 12);
            this.label8.TabIndex = 111;
            this.label8.Text = "mapping code";
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.Color.Transparent;
            this.panelButtons.Controls.Add(this.btn_export);
            this.panelButtons.Location = new System.Drawing.Point(362, 14);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(189, 46);
            this.panelButtons.TabIndex = 107;
            // 
            // btn_export
            // 
            this.btn_export.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btn_export.Location = new System.Drawing.Point(99, 3);
            this.btn_export.Name = "btn_export";
            this.btn_export.Size = new System.Drawing.Size(87, 40);
            this.btn_export.TabIndex = 102;
            this.btn_export.Text = "Export";
            this.btn_export.UseVisualStyleBackColor = true;
            this.btn_export.Click += new System.EventHandler(this.export_Click);
            // 
            // progressName
            // 
            this.progressName.BackColor = System.Drawing.SystemColors.ControlLight;
            this.progressName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.progressName.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.progressName.Location = new System.Drawing.Point(8, 287);
            this.progressName.Name = "progressName";
            this.progressName.Size = new System.Drawing.Size(558, 23);
            this.progressName.TabIndex = 24;
            this.progressName.Text = "start...";
            this.progressName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // iRepoLinkTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(579, 320);
            this.Controls.Add(this.progressName);
            this.Controls.Add(this.userPanel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.baseTotalLabel);
            this.Controls.Add(this.baseCountLabel);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.totalLabel);
            this.Controls.Add(this.countLabel);
            this.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "iRepoLinkTool";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "i-Repo Link Tool";
            this.Load += new System.EventHandler(this.iRepoLinkTool_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.userPanel.ResumeLayout(false);
            this.userPanel.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

    /// <summary>
    /// Entry point. STAThread is needed by Windows Forms and the file dialog.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// エントリポイント
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Runs the message loop with the main window until it is closed.
            Application.Run(new iRepoLinkTool());
        }
    }
}
