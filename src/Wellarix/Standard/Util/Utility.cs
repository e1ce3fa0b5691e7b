/*
 * Static helpers for text defaults, thread culture, client-settings loading, small XML message
 * strings and reading the license file. The license text is encrypted with DES and stored as
 * Base64; EncryptString and DecryptString derive both the key and the IV from one string by way of
 * ResizeBytesArray. GetLicenseAll reads a fixed set of integer license values in the order of the
 * License enum, and GetLicense and CheckExpiration index into that list.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Linq;
using System.Globalization;

namespace Wellarix.Standard.Util
{
    public class Utility
    {
        /// <summary>
        /// Shared by every encrypt and decrypt call, so a license written with one key can only be
        /// read back with the same key.
        /// </summary>
        public static string encryptKey = "YOUR_LICENSE_ENCRYPT_KEY";

        /// <summary>
        /// 値チェック
        /// </summary>
        public static string DefaultString(object aTarget, string aDefault)
        {
            // Null gives the default; any other object becomes its ToString text, and an empty
            // result also gives the default, so 5 gives "5" while "" gives the default.
            // Whitespace-only text is returned unchanged.
            if (aTarget == null)
            {
                return aDefault;
            }
            string retValue = aDefault;

            if (aTarget is string)
            {
                retValue = (string)aTarget;
            }
            else
            {
                retValue = aTarget.ToString();
            }

            if (retValue.Length <= 0)
            {
                return aDefault;
            }
            return retValue;
        }

        /// <summary>
        /// カルチャー情報
        /// </summary>
        /// <param name="cultureName">カルチャー名</param>
        public static void SetCurrentCulture(string cultureName)
        {
            // CreateSpecificCulture maps a neutral name such as "ja" to a specific culture, and
            // the UI culture is set to match so formatting and resource lookup agree.
            System.Threading.Thread.CurrentThread.CurrentCulture =
                    System.Globalization.CultureInfo.CreateSpecificCulture(cultureName);
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
        }

        public static XDocument GetClientSettings()
        {
            return XDocument.Load(ConfigurationManager.AppSettings["ClientSettings"]);
        }

        public static string CreateInfoXml(string msg)
        {
            // Produces text such as <data type="info"><message>msg</message></data>; the message
            // is XML-escaped by XElement.
            return new XElement("data", new XAttribute("type", "info"), new XElement("message", msg)).ToString();
        }

        public static string CreateErrorXml(string msg)
        {
            return new XElement("data", new XAttribute("type", "error"), new XElement("message", msg)).ToString();
        }

        public static string FILE_LICENSE = "License.xml";

        /// <summary>
        /// The member order fixes the positions in GetLicenseAll's result: User 0, iPad 1, Designer
        /// 2, Expiration 3. Those positions only hold when every earlier key is present in the
        /// license.
        /// </summary>
        public enum License
        {
            User,
            iPad,
            Designer,
            Expiration
        }

        public static int GetLicense(License license)
        {
            try
            {
                return GetLicenseAll()[(int)license];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool CheckExpiration()
        {
            try
            {
                List<int> libenseAll = GetLicenseAll();
                // With fewer than four values no Expiration was found, which counts as not
                // expired.
                if (libenseAll.Count < 4)
                {
                    return true;
                }
                else
                {
                    // Both sides are yyyyMMdd integers, whose numeric order matches calendar
                    // order, so a smaller stored value means the expiry day has already passed.
                    string thisDay = DateTime.Now.ToString("yyyyMMdd");
                    int ThisDay = int.Parse(thisDay);
                    if (libenseAll[3] < ThisDay)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        public static List<int> GetLicenseAll()
        {
            try
            {
                string filePath = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], FILE_LICENSE);
                if (!File.Exists(filePath))
                {
                    // A missing file yields null rather than an empty list.
                    return null;
                }
                string licenderCode = DecryptString(XElement.Load(filePath).Element("license").Value, encryptKey);
                List<int> result = new List<int>();
                // For each enum name in order, the first entry whose trimmed key matches is parsed
                // as an integer; a key that is absent adds nothing, and a non-numeric value
                // throws.
                foreach (License l in Enum.GetValues(typeof(License)))
                {
                    foreach (string s in licenderCode.Split(';'))
                    {
                        string[] ss = s.Split('=');
                        if (l.ToString() == ss[0].Trim())
                        {
                            result.Add(int.Parse(ss[1].Trim()));
                            break;
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static string EncryptString(string str, string key)
        {
            byte[] bytIn = Encoding.UTF8.GetBytes(str);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] bytes = Encoding.UTF8.GetBytes(key);
            // DES needs an 8-byte key and an 8-byte IV, so both are derived from the same UTF-8
            // key bytes, which makes the IV equal to the key. The output is Base64 text.
            des.Key = ResizeBytesArray(bytes, des.Key.Length);
            des.IV = ResizeBytesArray(bytes, des.IV.Length);
            MemoryStream memoryStream = new MemoryStream();
            ICryptoTransform encrypt = des.CreateEncryptor();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, encrypt, CryptoStreamMode.Write);
            cryptoStream.Write(bytIn, 0, bytIn.Length);
            cryptoStream.FlushFinalBlock();
            byte[] bytOut = memoryStream.ToArray();
            cryptoStream.Close();
            memoryStream.Close();
            return Convert.ToBase64String(bytOut);
        }
        public static string DecryptString(string str, string key)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] bytes = Encoding.UTF8.GetBytes(key);
            des.Key = ResizeBytesArray(bytes, des.Key.Length);
            des.IV = ResizeBytesArray(bytes, des.IV.Length);
            // Invalid Base64 throws FormatException, and a wrong key usually fails at the padding
            // check.
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(str));
            ICryptoTransform decrypto = des.CreateDecryptor();
            CryptoStream cryptoStream = new CryptoStream(stream, decrypto, CryptoStreamMode.Read);
            StreamReader reader = new StreamReader(cryptoStream, Encoding.UTF8);
            string retStr = reader.ReadToEnd();
            reader.Close();
            cryptoStream.Close();
            stream.Close();
            return retStr;

        }

        /// <summary>
        /// A source no longer than newSize is copied and zero-padded; a longer one is folded by
        /// XOR, so 10 bytes into 8 places bytes 0 to 7, then XORs bytes 8 and 9 into positions 0
        /// and 1.
        /// </summary>
        private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
        {
            byte[] resized = new byte[newSize];
            if (bytes.Length <= newSize)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    resized[i] = bytes[i];
                }
            }
            else
            {
                int pos = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    resized[pos++] ^= bytes[i];
                    if (pos >= resized.Length)
                    {
                        pos = 0;
                    }
                }
            }
            return resized;
        }
    }
}
