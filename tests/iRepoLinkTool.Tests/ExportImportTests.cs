/*
 * Tests export and import by driving the real form through FormDriver against two PostgreSQL
 * databases: irlkdb is the export source and irlkdb2 the import target. The static constructor
 * puts the server version and two data sources in place once. Seed then builds a mapping under a
 * fresh id. Export and Import fill text boxes by name and click a button. Each helper returns the
 * texts of the message boxes that were shown, in order, so every assertion compares the exact
 * message sequence. All tests share both databases, so the rows they add stay, and checks compare
 * counts before and after rather than absolute counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace iRepoLinkTool.Tests
{
    /// <summary>
    /// エクスポート (irlkdb) とインポート (irlkdb2) をフォームから行う
    /// </summary>
    public class ExportImportTests
    {
        /// <summary>
        /// Written as UPDATE_VERSION into both databases. The exported file carries it as
        /// apiversion, and import compares the file's apiversion with it (the mismatch message
        /// shows both values).
        /// </summary>
        private const string Version = "2.1.0";
        /// <summary>
        /// The confirmation question shown before an operation runs; answering Cancel to it stops
        /// the operation.
        /// </summary>
        private const string Question = "実行しますか。";
        /// <summary>
        /// Shared counter so every Seed call in a run gets a distinct mapping id and code.
        /// </summary>
        private static long lastId = 1000;

        /// <summary>
        /// Runs once before the first test. ON CONFLICT DO NOTHING lets the setup run again against
        /// databases that already hold these rows.
        /// </summary>
        static ExportImportTests()
        {
            foreach (string database in new[] { "irlkdb", "irlkdb2" })
            {
                Db.Run(database, "INSERT INTO irlk_sys_common (com_key, com_value) VALUES ('UPDATE_VERSION', @p0) ON CONFLICT DO NOTHING", Version);
            }
            // Only the target database gets these data sources: DS4 with id 7004 and DS7 with id
            // 7007. Whether a source fits depends on the mapping type: type 41 imports into DS7,
            // but type 13 into DS7 is refused.
            Db.Run("irlkdb2", "INSERT INTO irlk_master_datasource VALUES (7004, 'DS4', 4), (7007, 'DS7', 7) ON CONFLICT DO NOTHING");
        }

        /// <summary>元のデータベースに、マッピング 2 行・抽出条件 1 行・追加要素 2 行のマッピングを作る</summary>
        private static string Seed(long type)
        {
            // Pre-increment, so the first call gets id 1001 and code "M1001".
            long id = ++lastId;
            string code = "M" + id;
            // The mapping type goes into the column that export writes as mapping_type_id, and the
            // name is the one checked after import.
            Db.Run("irlkdb", "INSERT INTO irlk_mapping_index VALUES (@p0, 11, 12, @p1, 'マッピング', 0, @p2, 'term', 'admin', now())", id, code, type);
            // Two detail rows with seq 1 and 2, so both export and import must carry an array of
            // two.
            Db.Run("irlkdb", "INSERT INTO irlk_mapping (mapping_id, seq, input_key_1, input_key_2, output_key_1, output_key_2) VALUES (@p0, 1, 'in1', 'in2', 'out1', 'out2'), (@p0, 2, 'in1b', 'in2b', 'out1b', 'out2b')", id);
            // key_3 'k3' stays as it is after import except for type 13, where it becomes the
            // definition id. compare_operators 2 must survive the round trip.
            Db.Run("irlkdb", "INSERT INTO irlk_extraction_condition (mapping_id, seq, key_1, key_3, data_type, compare_operators, comparetive_value) VALUES (@p0, 1, 'k1', 'k3', 1, 2, 'v')", id);
            // After a type 13 import, the second element's key_1 is replaced by the definition id,
            // giving "a1,DEF9".
            Db.Run("irlkdb", "INSERT INTO irlk_additional_element (mapping_id, seq, element_type, key_1) VALUES (@p0, 1, 1, 'a1'), (@p0, 2, 2, 'a2')", id);
            return code;
        }

        /// <summary>
        /// With no json the path is unique but no file is created, so tests can check that a
        /// refused export wrote nothing. With json the file is written first.
        /// </summary>
        private static string NewFile(string json = null)
        {
            string file = Path.Combine(Path.GetTempPath(), "irlk-" + Guid.NewGuid().ToString("N") + ".json");
            if (json != null)
            {
                File.WriteAllText(file, json);
            }
            return file;
        }

        /// <summary>
        /// fields is a flat list of box name and value pairs. The connection is set first and the
        /// pairs are set in order, so a later pair overrides an earlier value. An odd-length list
        /// would index past its end.
        /// </summary>
        private static List<string> Run(string button, string database, string[] fields, params DialogResult[] answers)
        {
            using (var driver = new FormDriver())
            {
                driver.Connect(database);
                for (int i = 0; i < fields.Length; i += 2)
                {
                    driver.Set(fields[i], fields[i + 1]);
                }
                return driver.Click(button, answers);
            }
        }

        private static List<string> Export(string code, string file, params string[] fields)
        {
            // Extra fields come after the code and file pairs, so passing for example
            // "passwordText", "wrong" or "txt_mappingCode", " " overrides what was set before.
            return Run("btn_export", "irlkdb", new[] { "txt_mappingCode", code, "txt_dataFoloder", file }.Concat(fields).ToArray());
        }

        private static List<string> Import(string file, string datasource, string definitionId, params string[] fields)
        {
            return Run("btn_import", "irlkdb2", new[] { "txt_dataFoloder", file, "txt_datasource", datasource, "txt_definitionId", definitionId }.Concat(fields).ToArray());
        }

        private static long Count(string table)
        {
            // The table name is joined into the SQL text, so only literal table names are passed.
            // count(*) is bigint, which comes back as long.
            return (long)Db.Run("irlkdb2", "SELECT count(*) FROM " + table);
        }

        [Fact]
        public void Export_writes_the_mapping_without_its_sys_columns()
        {
            // Holds quotes, a backslash and a newline, so the export must escape each of them to
            // keep the JSON valid.
            const string quoted = "\"A\" C:\\dir\nline 2";
            string code = Seed(13);
            // Each entry is "table SET column", so one UPDATE template sets that column on every
            // row of the seeded mapping.
            foreach (string target in new[] { "irlk_mapping_index SET mapping_name", "irlk_mapping SET input_key_3", "irlk_extraction_condition SET key_2", "irlk_additional_element SET key_2" })
            {
                Db.Run("irlkdb", "UPDATE " + target + " = @p1 WHERE mapping_id = (SELECT mapping_id FROM irlk_mapping_index WHERE mapping_code = @p0)", code, quoted);
            }
            string file = NewFile();

            // No answers are passed, so the question is answered OK.
            Assert.Equal(new[] { Question, "正常にエクスポートされました。" }, Export(code, file));

            string text = File.ReadAllText(file);
            // Checks that the file is indented by two spaces, with apiversion starting its own
            // line.
            Assert.Contains("\n  \"apiversion\"", text);
            JObject json = JObject.Parse(text);
            Assert.Equal(Version, (string)json["apiversion"]);
            Assert.False(string.IsNullOrEmpty((string)json["toolversion"]));
            Assert.Equal("irlkdb", (string)json["database"]["database"]);
            Assert.Equal(code, (string)json["data"]["mappingIndex"]["mapping_code"]);
            Assert.Equal(13, (long)json["data"]["mappingIndex"]["mapping_type_id"]);
            Assert.Equal(new[] { "out1", "out1b" }, json["data"]["mapping"].Select(m => (string)m["output_key_1"]));
            Assert.Equal(2, (int)json["data"]["extractionCondition"][0]["compare_operators"]);
            Assert.Equal(2, json["data"]["additionalElement"].Count());
            // Checked on the raw text, so no key or value anywhere may contain "sys_".
            Assert.DoesNotContain("sys_", text);
            Assert.Equal(quoted, (string)json["data"]["mappingIndex"]["mapping_name"]);
            Assert.Equal(new[] { quoted, quoted }, json["data"]["mapping"].Select(m => (string)m["input_key_3"]));
            Assert.Equal(quoted, (string)json["data"]["extractionCondition"][0]["key_2"]);
            Assert.Equal(new[] { quoted, quoted }, json["data"]["additionalElement"].Select(e => (string)e["key_2"]));
        }

        /// <summary>
        /// Each case gives a mapping type, a target source, the mapping column that must hold the
        /// definition id (none for type 44), and the index column that must hold the source's id.
        /// </summary>
        [Theory]
        [InlineData(13, "DS4", "output_key_1", "input_datasource_id")]
        [InlineData(41, "DS7", "input_key_2", "output_datasource_id")]
        [InlineData(18, "DS4", "output_key_2", "input_datasource_id")]
        [InlineData(44, "DS4", null, "input_datasource_id")]
        public void Import_inserts_the_mapping_under_a_new_id(long type, string datasource, string definitionColumn, string datasourceColumn)
        {
            string code = Seed(type);
            string file = NewFile();
            Export(code, file);

            Assert.Equal(new[] { Question, "正常にインポートされました。" }, Import(file, datasource, "DEF9"));

            // The row is found by code because the import assigns a new id. That id must equal the
            // sequence's last_value, which shows it was drawn from irlk_sequence_mapping_id.
            long newId = (long)Db.Run("irlkdb2", "SELECT mapping_id FROM irlk_mapping_index WHERE mapping_code = @p0", code);
            Assert.Equal(newId, (long)Db.Run("irlkdb2", "SELECT last_value FROM irlk_sequence_mapping_id"));
            Assert.Equal(datasource == "DS7" ? 7007L : 7004L, (long)Db.Run("irlkdb2", "SELECT " + datasourceColumn + " FROM irlk_mapping_index WHERE mapping_id = @p0", newId));
            Assert.Equal("マッピング", Db.Run("irlkdb2", "SELECT mapping_name FROM irlk_mapping_index WHERE mapping_id = @p0", newId));
            Assert.Equal(2L, Db.Run("irlkdb2", "SELECT count(*) FROM irlk_mapping WHERE mapping_id = @p0", newId));
            if (definitionColumn != null)
            {
                Assert.Equal(2L, Db.Run("irlkdb2", "SELECT count(*) FROM irlk_mapping WHERE mapping_id = @p0 AND " + definitionColumn + " = 'DEF9'", newId));
            }
            // Only type 13 rewrites key_3 and the additional elements; the other types keep the
            // seeded values.
            Assert.Equal(type == 13 ? "DEF9" : "k3", Db.Run("irlkdb2", "SELECT key_3 FROM irlk_extraction_condition WHERE mapping_id = @p0", newId));
            Assert.Equal(2, Db.Run("irlkdb2", "SELECT compare_operators FROM irlk_extraction_condition WHERE mapping_id = @p0", newId));
            Assert.Equal(type == 13 ? "a1,DEF9" : "a1,a2", Db.Run("irlkdb2", "SELECT string_agg(key_1, ',' ORDER BY seq) FROM irlk_additional_element WHERE mapping_id = @p0", newId));
        }

        /// <summary>
        /// Each field is set to a single space, so whitespace alone counts as unset. These refusals
        /// come without the question, which shows validation happens before confirmation.
        /// </summary>
        [Fact]
        public void Empty_fields_a_file_name_without_extension_and_a_failed_connection_are_refused()
        {
            string code = Seed(13);
            string file = NewFile();
            var blanks = new Dictionary<string, string>
            {
                { "hostName", "host" }, { "databaseText", "database" }, { "passwordText", "password" }, { "portNoText", "port" },
                { "UserIdText", "userid" }, { "txt_dataFoloder", "data floder" }, { "txt_mappingCode", "mapping code" }
            };
            foreach (var blank in blanks)
            {
                Assert.Equal(new[] { blank.Value + "が設定されていません。" }, Export(code, file, blank.Key, " "));
            }
            Assert.Equal(new[] { "datasourceが設定されていません。" }, Import(file, "", "DEF9"));
            // Path.ChangeExtension with null drops ".json", and a file name without an extension
            // is refused.
            Assert.Equal(new[] { "data folderのファイル名が設定されていません。" }, Export(code, Path.ChangeExtension(file, null)));
            // Single() also proves that only the connection failure message was shown.
            Assert.StartsWith("Database接続に失敗しました。", Export(code, file, "passwordText", "wrong").Single());
            // NewFile created no file, so none of the refused exports wrote one.
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void Cancel_at_the_question_writes_nothing()
        {
            string code = Seed(13);
            string file = NewFile();
            // Cancel answers the question, and no further message follows.
            Assert.Equal(new[] { Question }, Run("btn_export", "irlkdb", new[] { "txt_mappingCode", code, "txt_dataFoloder", file }, DialogResult.Cancel));
            Assert.False(File.Exists(file));

            Export(code, file);
            // Counted after the real export, so only the cancelled import can change the count.
            long before = Count("irlk_mapping_index");
            Assert.Equal(new[] { Question }, Run("btn_import", "irlkdb2", new[] { "txt_dataFoloder", file, "txt_datasource", "DS4", "txt_definitionId", "DEF9" }, DialogResult.Cancel));
            Assert.Equal(before, Count("irlk_mapping_index"));
        }

        [Fact]
        public void Export_of_a_missing_mapping_or_of_a_type_not_allowed_is_refused()
        {
            string file = NewFile();
            // The question comes before "not found", so the mapping lookup runs only after
            // confirmation.
            Assert.Equal(new[] { Question, "マッピングが見つかりませんでした。" }, Export("NOSUCHCODE", file));
            string code = Seed(16);
            // Type 16 is refused, with the mapping code appended after a newline.
            Assert.Equal(new[] { Question, "Fu-jin/Raijin・TPiCS用のマッピングではありません。\n【MAPPINGCODE】" + code }, Export(code, file));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void Import_of_a_bad_file_or_to_a_wrong_target_is_refused()
        {
            // One mapping is exported to file and left unimported. A second is exported and
            // imported once, so importing it again must hit the duplicate-code check.
            string file = NewFile();
            Export(Seed(13), file);
            string duplicate = NewFile();
            Export(Seed(13), duplicate);
            Import(duplicate, "DS4", "DEF9");
            long before = Count("irlk_mapping_index") + Count("irlk_mapping");

            // The path has no file, so this import is refused before the question.
            Assert.Equal(new[] { "データファイルが見つかりませんでした。" }, Import(NewFile(), "DS4", "DEF9"));
            Assert.Equal(new[] { Question, "インポートファイルとサーバーのバージョンが異なります。\nimport data file: 0.9\nserver : " + Version }, Import(NewFile("{\"apiversion\":\"0.9\",\"data\":{}}"), "DS4", "DEF9"));
            // A file without data and a file with empty data are both invalid.
            Assert.Equal(new[] { Question, "インポートファイルが不正です。" }, Import(NewFile("{\"apiversion\":\"" + Version + "\"}"), "DS4", "DEF9"));
            Assert.Equal(new[] { Question, "インポートファイルが不正です。" }, Import(NewFile("{\"apiversion\":\"" + Version + "\",\"data\":{}}"), "DS4", "DEF9"));
            Assert.Equal(new[] { Question, "Fu-jin/Raijin・TPiCS用のマッピングではありません。" }, Import(NewFile("{\"apiversion\":\"" + Version + "\",\"data\":{\"mappingIndex\":{\"mapping_type_id\":16}}}"), "DS4", "DEF9"));
            // Unlike an empty data source, an empty definition id is refused only after the
            // question.
            Assert.Equal(new[] { Question, "definitionIDが設定されていません。" }, Import(file, "DS4", ""));
            // The question comes first and the message continues past the prefix, so the test
            // checks the start of the last text.
            Assert.StartsWith("マッピングコードが重複しています。", Import(duplicate, "DS4", "DEF9").Last());
            Assert.StartsWith("データソースが見つかりません。", Import(file, "NOSUCHSOURCE", "DEF9").Last());
            Assert.StartsWith("データソースのタイプが異なります。", Import(file, "DS7", "DEF9").Last());
            // None of the refused imports added rows to either table.
            Assert.Equal(before, Count("irlk_mapping_index") + Count("irlk_mapping"));
        }
    }
}
