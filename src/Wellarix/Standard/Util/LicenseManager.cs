/*
 * Reads a license file whose single license element holds encrypted text, decrypts it into
 * semicolon-separated Key=Value entries, and maps each known key onto typed counts, option flags
 * and expiry dates. The constructor runs Initialize before SetLicenseInfo, so keys absent from the
 * license leave the defaults in place. ValidLicenseManager decides whether the license may be used
 * on this machine by comparing the stored Activate value with the Windows MachineGuid registry
 * value. Execute and ActivateLicense rewrite the license file with Activate set to that value and
 * any ActivateAllowDate entry removed. A license carrying an Expiration entry or a positive Strage
 * skips the machine binding altogether.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;

namespace Wellarix.Standard.Util
{
    #region LicenseManager
    public class LicenseManager
    {
        /// <summary>
        /// Holds the element exactly as loaded, still encrypted; the decrypted entries are not
        /// kept.
        /// </summary>
        public XElement XLicense { get; set; }
        /// <summary>
        /// User, Designer and iPad stay null when their key is absent or its value is not an
        /// integer.
        /// </summary>
        public int? User { get; set; }
        public int? Designer { get; set; }
        public int? iPad { get; set; }

        public string Type { get; set; }
        /// <summary> Expiration </summary>
        public string Expiration { get; set; }
        /// <summary> Convert Expiration </summary>
        public Nullable<DateTime> ExpirationDate { get; set; }

        // ==============================
        // ハブオプション
        // ==============================
        /// <summary> Tabリンクオプション </summary>
        public bool Tab { get; set; }

        /// <summary> Tabリンクオプション内部オプション </summary>
        public TabOptionManager TabOption { get; set; }
        /// <summary>
        /// Turns a comma-separated option list into flags; names must match exactly and
        /// case-sensitively, and unknown names are ignored, so "Library,Schdule" sets two flags
        /// while "Library, Schdule" sets only Library because of the space.
        /// </summary>
        public class TabOptionManager
        {
            public bool AutoGenerate { get; set; }
            public bool DataOutput { get; set; }
            public bool Library { get; set; }
            public bool Schdule { get; set; }
            public bool CustomMaster { get; set; }

            public TabOptionManager(string tabObtion)
            {
                // A null or empty list leaves every flag false, which Initialize relies on to
                // build an all-off default.
                if (string.IsNullOrEmpty(tabObtion))
                {
                    return;
                }

                foreach (string optionItem in tabObtion.Split(','))
                {
                    switch (optionItem)
                    {
                        case "AutoGenerate":
                            this.AutoGenerate = true;
                            continue;
                        case "DataOutput":
                            this.DataOutput = true;
                            continue;
                        case "Library":
                            this.Library = true;
                            continue;
                        case "Schdule":
                            this.Schdule = true;
                            continue;
                        case "CustomMaster":
                            this.CustomMaster = true;
                            continue;
                    }
                }
            }
        }

        /// <summary> 帳票リンク数 </summary>
        public int? Report { get; set; }
        /// <summary> 品目リンク数 </summary>
        public int? Definition { get; set; }
        /// <summary> 文章リンク数 </summary>
        public int? Document { get; set; }

        // ==============================
        // 機能オプション
        // ==============================
        /// <summary> 帳票EXCEL作成オプション </summary>
        public bool Excel { get; set; }
        /// <summary> APIオプション </summary>
        public bool ApiOption { get; set; }
        /// <summary> データベースサイズ（GB） </summary>
        public decimal? Strage { get; set; }
        /// <summary> MobileIronオプション </summary>
        public bool MobileIron { get; set; }
        /// <summary> IrPlusオプション </summary>
        public bool IrPlus { get; set; }
        /// <summary> BizMobileオプション </summary>
        public bool BizMobile { get; set; }
        /// <summary> 音声入力オプション </summary>
        public bool AmiVoice { get; set; }
        /// <summary> 音声入力オプション</summary>
        public int? AmiVoiceUser { get; set; }
        /// <summary> 音声入力オプション期間 </summary>
        private string AmiVoiceExpire { get; set; }
        /// <summary> 音声入力オプション期間 </summary>
        public Nullable<DateTime> AmiVoiceExpireDate { get; set; }

        /// <summary> AirWatchオプション </summary>
        public bool AirWatch { get; set; }

        /// <summary> AirWatchオプション期間 </summary>
        private string AirWatchExpiration { get; set; }
        /// <summary>
        /// Backing field, so the setter below can react when a date is assigned.
        /// </summary>
        private Nullable<DateTime> InnerAirWatchExpirationDate;
        /// <summary> AirWatchオプション期間 </summary>
        public Nullable<DateTime> AirWatchExpirationDate
        {
            get { return InnerAirWatchExpirationDate; }
            // Assigning a date turns AirWatch off when today is later than that date; the
            // comparison uses dates only, so the expiry day itself still counts as valid. It only
            // acts if AirWatch is already true at the moment of assignment, so in SetLicenseInfo
            // the AirWatch entry must come before its expiry entry for this check to apply.
            set
            {
                InnerAirWatchExpirationDate = value;
                if (this.AirWatch == true)
                {
                    DateTime nowtime = DateTime.Now;
                    if (this.InnerAirWatchExpirationDate != null)
                    {
                        if (nowtime.Date > this.InnerAirWatchExpirationDate.Value.Date)
                        {
                            this.AirWatch = false;
                        }
                    }
                }
            }
        }

        /// <summary> ConMas IoT Gatewayオプション </summary>
        public bool ConMasIoTGateway { get; set; }
        /// <summary> ConMas IoT Gatewayオプション期限 </summary>
        public Nullable<DateTime> ConMasIoTGatewayExpire { get; set; }

        /// <summary> Mapping Toolオプション </summary>
        public bool MappingTool { get; set; }
        /// <summary> Mapping Toolオプション期限 </summary>
        public Nullable<DateTime> MappingToolExpire { get; set; }

        /// <summary> WorkFlowオプション </summary>
        public bool WorkFlow { get; set; }
        /// <summary> WorkFlowMAX数 </summary>
        public int? WorkFlowUser { get; set; }
        /// <summary> WorkFlowオプション期間 </summary>
        private string WorkFlowExpire { get; set; }
        /// <summary> WorkFlowオプション期間 </summary>
        public Nullable<DateTime> WorkFlowExpireDate { get; set; }

        /// <summary> 3Dプロジェクトオプション </summary>
        public bool NXprojectHub { get; set; }
        /// <summary> 3Dプロジェクトオプション期限 </summary>
        public Nullable<DateTime> NXprojectHubExpire { get; set; }

        /// <summary> Activate  </summary>
        public string Activate { get; set; }
        /// <summary> ActivateAllowDate </summary>
        public Nullable<DateTime> ActivateAllowDate { get; set; }

        /// <summary> FreeDraw </summary>
        public bool FreeDraw { get; set; }
        /// <summary> FreeDraw MAX数 </summary>
        public int? FreeDrawUser { get; set; }
        /// <summary> FreeDraw オプション期間 </summary>
        private string FreeDrawExpire { get; set; }
        /// <summary> FreeDrawオプション期間 </summary>
        public Nullable<DateTime> FreeDrawExpireDate { get; set; }


        /// <summary>
        /// Looks for the license file under the folder named by the ClientSettings app setting;
        /// Path.Combine throws if that setting is missing.
        /// </summary>
        public static bool ExsistLisence()
        {
            string filePath = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], Utility.FILE_LICENSE);
            if (!File.Exists(filePath))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The file must have a root element with a child named license; the encrypted text of that
        /// child is what gets parsed.
        /// </summary>
        public LicenseManager(string licensePath)
        {
            // 初期化
            Initialize();
            // ライセンス情報格納
            var xLicense = XElement.Load(licensePath).Element("license");
            // Must follow Initialize, because SetLicenseInfo only overwrites the properties whose
            // keys appear.
            SetLicenseInfo(xLicense);
        }

        /// <summary> 初期化 </summary>
        private void Initialize()
        {
            // An empty option string yields all-off tab options, so TabOption is never null even
            // when the license has no TabOption entry.
            this.TabOption = new LicenseManager.TabOptionManager(string.Empty);
            // Excel and ApiOption start enabled and can only be switched off by an explicit "0"
            // entry; Strage starts at zero, which keeps the activation checks in force.
            Excel = true;
            ApiOption = true;
            Strage = 0;
        }
        /// <summary> ライセンス情報格納 </summary>
        /// <param name="xLicense"></param>
        private void SetLicenseInfo(XElement xLicense)
        {
            XLicense = xLicense;
            // The decrypted text has the form Key=Value;Key=Value, and entries are processed in
            // the order they appear.
            var licenseCode = Utility.DecryptString(xLicense.Value, Utility.encryptKey);
            int intVal = 0;
            foreach (string s in licenseCode.Split(';'))
            {
                // Only the first two parts are used, so "Type=a=b" stores "a", and an entry
                // without '=' (including the empty one after a trailing ';') is skipped.
                string[] ss = s.Split('=');
                if (ss.Length < 2) { continue; }

                // Keys are matched exactly and case-sensitively; unknown keys are ignored, and a
                // repeated key overwrites what an earlier entry set, except where the case below
                // only ever sets a flag on.
                switch (ss[0])
                {
                    case "User":
                        // Inside the loop, continue moves on to the next entry, so an unparsable
                        // value leaves the property at its previous value.
                        if (int.TryParse(ss[1], out intVal) == false) { continue; }
                        this.User = intVal;
                        break;
                    case "Designer":
                        if (int.TryParse(ss[1], out intVal) == false) { continue; }
                        this.Designer = intVal;
                        break;
                    case "iPad":
                        if (int.TryParse(ss[1], out intVal) == false) { continue; }
                        this.iPad = intVal;
                        break;
                    case "Type":
                        Type = ss[1];
                        break;
                    // Expiration keeps the raw text even when it cannot be converted to a date,
                    // and that non-null value alone is what makes Execute and ValidLicenseManager
                    // skip activation.
                    case "Expiration":
                        Expiration = ss[1];
                        ConvertDateExpiration();
                        break;
                    case "Tab":
                        // Only the exact value "1" enables the option; any other value leaves the
                        // flag unchanged.
                        if (ss[1] != "1") { continue; }
                        Tab = true;
                        break;
                    case "TabOption":
                        this.TabOption = new LicenseManager.TabOptionManager(ss[1]);
                        break;
                    case "Report":
                        if (int.TryParse(ss[1], out intVal) == false) { continue; }
                        this.Report = intVal;
                        break;
                    case "Definition":
                        if (int.TryParse(ss[1], out intVal) == false) { continue; }
                        this.Definition = intVal;
                        break;
                    case "Document":
                        if (int.TryParse(ss[1], out intVal) == false) { continue; }
                        this.Document = intVal;
                        break;
                    case "Excel":
                        // Only the exact value "0" disables the option; any other value leaves the
                        // default on.
                        if (ss[1] != "0") { continue; }
                        Excel = false;
                        break;
                    case "ApiOption":
                        if (ss[1] != "0") { continue; }
                        ApiOption = false;
                        break;
                    case "Strage":
                        decimal dbSizeG = 0;
                        // Parsed with the current culture's number format; a value above zero
                        // later bypasses machine activation.
                        if (decimal.TryParse(ss[1], out dbSizeG) == false) { continue; }
                        this.Strage = dbSizeG;
                        break;
                    case "MobileIron":
                        if (ss[1] != "1") { continue; }
                        MobileIron = true;
                        break;
                    case "IrPlus":
                        if (ss[1] != "1") { continue; }
                        IrPlus = true;
                        break;
                    case "BizMobile":
                        if (ss[1] != "1") { continue; }
                        BizMobile = true;
                        break;
                    case "AmiVoice":
                        // A positive count both enables the option and records the count; zero, a
                        // negative number or non-numeric text leaves both unchanged.
                        if (!int.TryParse(ss[1], out intVal) || intVal <= 0) { continue; }
                        AmiVoice = true;
                        AmiVoiceUser = intVal;
                        break;
                    case "AmiVoiceExpire":
                        AmiVoiceExpire = ss[1];
                        ConvertDateAmiVoiceTrial();
                        break;
                    case "AirWatch":
                        // A positive value enables the option, but the count itself is not stored.
                        if (!int.TryParse(ss[1], out intVal) || intVal <= 0) { continue; }
                        AirWatch = true;
                        break;
                    // The key name is matched exactly as written here; the conversion assigns
                    // AirWatchExpirationDate, whose setter may clear AirWatch.
                    case "AirWarchExpire":
                        AirWatchExpiration = ss[1];
                        ConvertDateAirWatchExpiration();
                        break;
                    case "ConMasIoTGateway":
                        // Assigned directly rather than only set on, so only an exact 1 gives true
                        // and a later entry with any other value turns the option off again.
                        ConMasIoTGateway = int.TryParse(ss[1], out intVal) && (intVal == 1);
                        break;
                    case "ConMasIoTGatewayExpire":
                        DateTime dt;
                        // Requires exactly eight digits in year-month-day order under the
                        // invariant culture; any other text is skipped and leaves the previous
                        // date. The local dt is shared with the later date cases.
                        if (DateTime.TryParseExact(ss[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dt) == false) { continue; }
                        ConMasIoTGatewayExpire = dt;
                        break;
                    case "MappingTool":
                        MappingTool = int.TryParse(ss[1], out intVal) && (intVal == 1);
                        break;
                    case "MappingToolExpire":
                        if (DateTime.TryParseExact(ss[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dt) == false) { continue; }
                        MappingToolExpire = dt;
                        break;
                    case "WorkFlow":
                        // A positive count enables the option and records the count; anything else
                        // leaves both as they were.
                        if (int.TryParse(ss[1], out intVal) && intVal > 0)
                        {
                            WorkFlow = true;
                            WorkFlowUser = intVal;
                        }
                        break;
                    case "WorkFlowExpire":
                        WorkFlowExpire = ss[1];
                        ConvertDateWorkFlowTrial();
                        break;
                    // The key starts with a lowercase n and must match exactly.
                    case "nXProjectHub":
                        NXprojectHub = int.TryParse(ss[1], out intVal) && (intVal == 1);
                        break;
                    case "nXProjectHubExpire":
                        if (DateTime.TryParseExact(ss[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dt) == false) { continue; }
                        NXprojectHubExpire = dt;
                        break;
                    case "Activate":
                        // Stored as raw text; IsMachineGUID later compares it to the machine's
                        // registry value.
                        Activate = ss[1];
                        break;
                    case "ActivateAllowDate":
                        if (DateTime.TryParseExact(ss[1], "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dt) == false) { continue; }
                        ActivateAllowDate = dt;
                        break;
                    case "FreeDraw":
                        if (int.TryParse(ss[1], out intVal) && intVal > 0)
                        {
                            FreeDraw = true;
                            FreeDrawUser = intVal;
                        }
                        break;
                    // The key name is matched exactly as written here.
                    case "FreeDrawExprie":
                        FreeDrawExpire = ss[1];
                        ConvertDateFreeDrawExpiration();
                        break;
                }
            }
        }

        /// <summary>
        /// アクティベート処理
        /// </summary>
        public void Execute(string licensePath)
        {
            // Licenses with an Expiration entry or a positive Strage are never bound to a machine,
            // and an already-set Activate means nothing needs rewriting.
            if (Expiration != null || this.Strage > 0)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(this.Activate))
            {
                var filePath = licensePath;
                // Re-reads and decrypts the file at licensePath instead of using this instance's
                // XLicense, so the rewrite starts from what is currently on disk.
                var licenseCode = Utility.DecryptString(XElement.Load(filePath).Element("license").Value,Utility.encryptKey);
                var licenseList = new List<string>();
                foreach (string s in licenseCode.Split(';'))
                {
                    // Entries without '=' are dropped from the rewritten file, and any old
                    // Activate or ActivateAllowDate entry is removed so only the new binding
                    // remains.
                    if (s.Split('=').Length <= 1) { continue; }
                    if (s.Split('=')[0] == "Activate" || s.Split('=')[0] == "ActivateAllowDate") { continue; }

                    licenseList.Add(s);
                }
                // The new Activate entry is appended last, so it follows all retained entries.
                licenseList.Add(string.Format("Activate={0}", GetMachineGuid()));

                // The root element is rebuilt from scratch, so anything in the file other than the
                // license element is not carried over.
                XElement xmlFile = new XElement("ConMas", new XElement("license"));
                xmlFile.Element("license").Value = Utility.EncryptString(String.Join(";", licenseList), Utility.encryptKey);
                // Overwrites the file on disk; this instance's Activate property is not updated
                // and stays empty until the file is loaded again.
                xmlFile.Save(filePath);
            }
        }

        /// <summary> 有効期限の日付変換</summary>
        private Nullable<DateTime> ConvertDateExpiration()
        {
            // The integer step drops non-digit text; the "0000/00/00" custom number format then
            // inserts literal slashes, so 12345678 becomes "1234/56/78", which DateTime.TryParse,
            // using the current culture, rejects because 56 is not a month. On any failure
            // ExpirationDate keeps its prior value.
            Nullable<DateTime> retDate = null;
            int AXdate;
            DateTime dtRece;

            if (!string.IsNullOrEmpty(Expiration))
            {
                if (int.TryParse(Expiration, out AXdate))
                {
                    if (DateTime.TryParse(AXdate.ToString("0000/00/00"), out dtRece))
                    {
                        retDate = dtRece;
                        this.ExpirationDate = retDate;
                    }
                }
            }
            return retDate;
        }
        /// <summary> 有効期限の日付変換</summary>
        private Nullable<DateTime> ConvertDateAmiVoiceTrial()
        {
            // Same conversion as ConvertDateExpiration, storing the result in AmiVoiceExpireDate.
            Nullable<DateTime> retDate = null;
            int AXdate;
            DateTime dtRece;

            if (!string.IsNullOrEmpty(AmiVoiceExpire))
            {
                if (int.TryParse(AmiVoiceExpire, out AXdate))
                {
                    if (DateTime.TryParse(AXdate.ToString("0000/00/00"), out dtRece))
                    {
                        retDate = dtRece;
                        this.AmiVoiceExpireDate = retDate;
                    }
                }
            }
            return retDate;
        }
        /// <summary> 有効期限の日付変換</summary>
        private Nullable<DateTime> ConvertDateWorkFlowTrial()
        {
            // Same conversion as ConvertDateExpiration, storing the result in WorkFlowExpireDate.
            Nullable<DateTime> retDate = null;
            int AXdate;
            DateTime dtRece;

            if (!string.IsNullOrEmpty(WorkFlowExpire))
            {
                if (int.TryParse(WorkFlowExpire, out AXdate))
                {
                    if (DateTime.TryParse(AXdate.ToString("0000/00/00"), out dtRece))
                    {
                        retDate = dtRece;
                        this.WorkFlowExpireDate = retDate;
                    }
                }
            }
            return retDate;
        }

        /// <summary> 有効期限の日付変換</summary>
        private Nullable<DateTime> ConvertDateAirWatchExpiration()
        {
            Nullable<DateTime> retDate = null;
            int AXdate;
            DateTime dtRece;

            if (!string.IsNullOrEmpty(AirWatchExpiration))
            {
                if (int.TryParse(AirWatchExpiration, out AXdate))
                {
                    if (DateTime.TryParse(AXdate.ToString("0000/00/00"), out dtRece))
                    {
                        retDate = dtRece;
                        // Assigning through the property runs its setter, which can switch
                        // AirWatch off once the date has passed.
                        this.AirWatchExpirationDate = retDate;
                    }
                }
            }
            return retDate;
        }
        #region Activate
        /// <summary>
        /// Only assigned on the false paths of ValidLicenseManager, so read it only after a false
        /// result.
        /// </summary>
        public string ErrorCDValidLicense { get; set; }
        /// <summary>
        /// Returns true at once for licenses with an Expiration entry or a positive Strage, without
        /// checking any date. An activated license must match this machine's GUID; an unactivated
        /// one needs an ActivateAllowDate of today or later, after which it is activated when
        /// isActivate is true.
        /// </summary>
        public bool ValidLicenseManager(bool isActivate = true)
        {
            if (Expiration != null || this.Strage > 0)
            {
                return true;
            }

            if (!string.IsNullOrWhiteSpace(this.Activate))
            {
                // A missing registry key or value makes IsMachineGUID throw rather than return
                // false.
                if (!IsMachineGUID())
                {
                    ErrorCDValidLicense = "LicenseUnauthorized2";
                    return false;
                }
            }
            else
            {
                if (!this.ActivateAllowDate.HasValue)
                {
                    ErrorCDValidLicense = "LicenseUnauthorized1";
                    return false;
                }
                else if (this.ActivateAllowDate < DateTime.Parse(DateTime.Now.ToString("yyyy/MM/dd 00:00:00")))
                {
                    ErrorCDValidLicense = "LicenseActivateExpireError";
                    return false;
                }

                // This overload writes to the configured ClientSettings path, not to the path
                // given to the constructor.
                if (isActivate) ActivateLicense();
            }

            return true;
        }

        /// <summary>
        /// Reads MachineGuid from the 64-bit view of HKEY_LOCAL_MACHINE and compares it to Activate
        /// with an exact, case-sensitive string match; it throws if the key or value is missing.
        /// </summary>
        private bool IsMachineGUID()
        {
            var result = false;
            RegistryKey view;
            object name;
            string VisualGUID = this.Activate;

            const string LOCATION = @"Software\Microsoft\Cryptography";
            const string NAME = @"MachineGuid";
            using (var currentUser = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                using (view = currentUser.OpenSubKey(LOCATION))
                {
                    if (view == null)
                    {
                        throw new Exception("RegistryKey Noting Error.");
                    }

                    name = view.GetValue(NAME);
                    if (name == null)
                    {
                        throw new Exception("RegistryKey Name Noting Error.");
                    }

                    if (VisualGUID == name.ToString())
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Performs the same registry lookup as IsMachineGUID but returns the value; it is read
        /// inside the using block, before the key is disposed.
        /// </summary>
        private string GetMachineGuid()
        {
            RegistryKey view;
            object name;
            const string LOCATION = @"Software\Microsoft\Cryptography";
            const string NAME = @"MachineGuid";
            using (var currentUser = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                using (view = currentUser.OpenSubKey(LOCATION))
                {
                    if (view == null)
                    {
                        throw new Exception("RegistryKey Noting Error.");
                    }

                    name = view.GetValue(NAME);
                    if (name == null)
                    {
                        throw new Exception("RegistryKey Name Noting Error.");
                    }
                }
            }

            return name.ToString();
        }

        /// <summary>
        /// Performs the same rewrite as Execute, reading the license from the configured
        /// ClientSettings folder instead of from a given path.
        /// </summary>
        public void ActivateLicense()
        {
            string filePath = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], Utility.FILE_LICENSE);
            var licenseCode = Utility.DecryptString(XElement.Load(filePath).Element("license").Value, Utility.encryptKey);
            List<string> licenseList = new List<string>();
            foreach (string s in licenseCode.Split(';'))
            {
                if (s.Split('=').Length <= 1) { continue; }
                if (s.Split('=')[0] == "Activate" || s.Split('=')[0] == "ActivateAllowDate") { continue; }

                licenseList.Add(s);
            }
            licenseList.Add(string.Format("Activate={0}", GetMachineGuid()));

            XElement xmlFile = new XElement("ConMas", new XElement("license"));
            xmlFile.Element("license").Value = Utility.EncryptString(String.Join(";", licenseList), Utility.encryptKey);
            xmlFile.Save(filePath);
        }

        /// <summary>
        /// Starts from an already-loaded encrypted element instead of reading the file, then writes
        /// the result to the configured license path, replacing whatever was there.
        /// </summary>
        public void ActivateLicense(XElement xLicense)
        {
            string filePath = Path.Combine(ConfigurationManager.AppSettings["ClientSettings"], Utility.FILE_LICENSE);
            var licenseCode = Utility.DecryptString(xLicense.Value, Utility.encryptKey);
            List<string> licenseList = new List<string>();
            foreach (string s in licenseCode.Split(';'))
            {
                if (s.Split('=').Length <= 1) { continue; }
                if (s.Split('=')[0] == "Activate" || s.Split('=')[0] == "ActivateAllowDate") { continue; }

                licenseList.Add(s);
            }
            licenseList.Add(string.Format("Activate={0}", GetMachineGuid()));

            XElement xmlFile = new XElement("ConMas", new XElement("license"));
            xmlFile.Element("license").Value = Utility.EncryptString(String.Join(";", licenseList), Utility.encryptKey);
            xmlFile.Save(filePath);
        }
        #endregion

        /// <summary> FreeDrawオプション日付変換</summary>
        private Nullable<DateTime> ConvertDateFreeDrawExpiration()
        {
            // Same conversion as ConvertDateExpiration, storing the result in FreeDrawExpireDate.
            Nullable<DateTime> retDate = null;
            int AXdate;
            DateTime dtRece;

            if (!string.IsNullOrEmpty(FreeDrawExpire))
            {
                if (int.TryParse(FreeDrawExpire, out AXdate))
                {
                    if (DateTime.TryParse(AXdate.ToString("0000/00/00"), out dtRece))
                    {
                        retDate = dtRece;
                        this.FreeDrawExpireDate = retDate;
                    }
                }
            }
            return retDate;
        }
    }
    #endregion
}
