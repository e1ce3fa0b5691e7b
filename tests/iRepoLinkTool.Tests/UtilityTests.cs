/*
 * Tests the Utility and LicenseManager helpers. Because the library finds ClientSettings by a
 * relative path, InFolder runs a test inside a new temporary folder set as the process's current
 * directory and puts the old directory back afterwards. The current directory is process-wide, so
 * this relies on tests not running in parallel.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Xml.Linq;
using Wellarix.Standard.Util;
using Xunit;

namespace iRepoLinkTool.Tests
{
    /// <summary>
    /// Wellarix.Standard.Util。App.config の ClientSettings は相対パスなので、作業フォルダを変えて使う
    /// </summary>
    public class UtilityTests
    {
        private static void InFolder(Action<string> action)
        {
            string previous = Environment.CurrentDirectory;
            string folder = Path.Combine(Path.GetTempPath(), "irlk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // Set inside try, so the old directory is restored even if the action throws.
                Environment.CurrentDirectory = folder;
                action(folder);
            }
            finally
            {
                // Restored before deleting, so the temporary folder is no longer the current
                // directory when it is removed.
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DefaultString_gives_the_value_its_text_or_the_default()
        {
            Assert.Equal("abc", Utility.DefaultString("abc", "def"));
            // A non-string value gives its text, so 12 gives "12".
            Assert.Equal("12", Utility.DefaultString(12, "def"));
            Assert.Equal("def", Utility.DefaultString(null, "def"));
            // An empty string counts as missing, just like null.
            Assert.Equal("def", Utility.DefaultString("", "def"));
        }

        [Fact]
        public void Info_and_error_xml_carry_their_type_and_message()
        {
            XElement info = XElement.Parse(Utility.CreateInfoXml("完了"));
            XElement error = XElement.Parse(Utility.CreateErrorXml("失敗"));
            Assert.Equal(new[] { "data", "info", "完了" }, new[] { info.Name.LocalName, info.Attribute("type").Value, info.Element("message").Value });
            Assert.Equal(new[] { "data", "error", "失敗" }, new[] { error.Name.LocalName, error.Attribute("type").Value, error.Element("message").Value });
        }

        [Fact]
        public void A_text_comes_back_from_its_encryption_only_with_the_same_key()
        {
            string encrypted = Utility.EncryptString("User=5;iPad=3", "a test key");
            Assert.NotEqual("User=5;iPad=3", encrypted);
            Assert.Equal("User=5;iPad=3", Utility.DecryptString(encrypted, "a test key"));
            string other;
            // A wrong key may throw CryptographicException, which is counted here as null, or
            // return other text; either way the original must not come back.
            try
            {
                other = Utility.DecryptString(encrypted, "another key");
            }
            catch (CryptographicException)
            {
                other = null;
            }
            Assert.NotEqual("User=5;iPad=3", other);
        }

        [Fact]
        public void SetCurrentCulture_sets_the_threads_culture_and_ui_culture()
        {
            // Saved and restored in finally, so later tests on this thread keep their culture.
            var culture = Thread.CurrentThread.CurrentCulture;
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Utility.SetCurrentCulture("ja-JP");
                Assert.Equal("ja-JP", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal("ja-JP", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void GetClientSettings_loads_the_file_that_ClientSettings_names()
        {
            InFolder(folder =>
            {
                // Here ClientSettings is a file, read as XML. In the license test it is a folder
                // that holds the license file.
                File.WriteAllText("ClientSettings", "<settings><server>irlk</server></settings>");
                Assert.Equal("irlk", Utility.GetClientSettings().Root.Element("server").Value);
            });
        }

        [Fact]
        public void The_licence_is_refused_without_a_license_xml_or_with_one_not_made_with_the_librarys_key()
        {
            InFolder(folder =>
            {
                // An empty folder: no license, no license values, a failed expiration check, and
                // GetLicense throws.
                Directory.CreateDirectory("ClientSettings");
                Assert.False(LicenseManager.ExsistLisence());
                Assert.Null(Utility.GetLicenseAll());
                Assert.False(Utility.CheckExpiration());
                Assert.ThrowsAny<Exception>(() => Utility.GetLicense(Utility.License.User));

                string path = Path.Combine(folder, "ClientSettings", Utility.FILE_LICENSE);
                // The root is ConMas and the license element is encrypted with a different key.
                // The existence check still passes because the file is present, but building a
                // LicenseManager throws and the expiration check fails.
                new XElement("ConMas", new XElement("license", Utility.EncryptString("User=5;Expiration=20991231", "not the library key"))).Save(path);
                Assert.True(LicenseManager.ExsistLisence());
                Assert.ThrowsAny<Exception>(() => new LicenseManager(path));
                Assert.False(Utility.CheckExpiration());
            });
        }
    }
}
