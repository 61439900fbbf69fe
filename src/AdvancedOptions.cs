/*
 * Holds the installer's advanced deployment settings, loads them from an XML configuration file
 * and checks that they fit together. FromConfiguration starts from the constructor defaults and
 * overrides them with elements found under six named sections, using GetSectionNode and the
 * GetXml*Value parsers. It then reconciles the start-menu shortcut flags and the .NET 4 prompt
 * flag and passes the result to Validate. Parse and file errors raised during loading are caught
 * in FromConfiguration and reported through errorMessage, so callers get a bool and a message
 * rather than an exception. AdditionalFileInfo wraps each extra file listed in the configuration.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace EvneNo.Deployment
{
    public class AdvancedOptions
    {
        /// <summary>
        /// Wraps one extra file named in the AdditionalFiles section; FromConfiguration only
        /// creates these for paths that existed when the configuration was read.
        /// </summary>
        public class AdditionalFileInfo
        {
            public FileInfo FileInformation { get; set; }

            /// <summary>
            /// Being private, this constructor stops code outside the class from building an
            /// instance without a FileInfo.
            /// </summary>
            private AdditionalFileInfo() { }

            public AdditionalFileInfo(FileInfo fileInfo)
            {
                FileInformation = fileInfo;
            }

            /// <summary>
            /// Returns the absolute path, so a list of these displays as full file paths.
            /// </summary>
            public override string ToString()
            {
                return FileInformation.FullName;
            }
        }

        /// <summary>
        /// Starts empty from the constructor; each "File" element appends one entry, in document
        /// order, and duplicates are not filtered.
        /// </summary>
        public List<AdditionalFileInfo> AdditionalFilesList { get; set; }
        /// <summary>
        /// Master start-menu switch; after loading, FromConfiguration keeps it in step with the
        /// three per-shortcut flags below.
        /// </summary>
        public bool StartMenuShortcuts { get; set; }
        public bool IDFStartMenuShortcut { get; set; }
        public bool PasswordVaultStartMenuShortcut { get; set; }
        public bool HelpStartMenuShortcut { get; set; }
        public bool DesktopShortcuts { get; set; }
        public bool LaunchOnExit { get; set; }
        /// <summary>
        /// When this is DoNotApply, Validate rejects any of the three command-line flags that
        /// follow being true.
        /// </summary>
        public ApplyCommandLineOptions ApplyCommandLineTo { get; set; }
        public bool JobModeCommandLine { get; set; }
        public bool PasswordVaultCommandLine { get; set; }
        public bool ConfigurationFileCommandLine { get; set; }
        /// <summary>
        /// Read verbatim from the element text; only checked for being non-empty, and only when
        /// ConfigurationFileCommandLine is true.
        /// </summary>
        public string ConfigurationFilePath { get; set; }
        /// <summary>
        /// This flag and ForceUserSettingsSave are mutually exclusive in Validate; both are set
        /// only from the UninstallUserSettings element.
        /// </summary>
        public bool ForceUserSettingsRemoval { get; set; }
        public bool ForceUserSettingsSave { get; set; }
        public bool SuppressUI { get; set; }
        /// <summary>
        /// This flag and DisableCustomInstall come from the single InstallationMode element and may
        /// not both be true.
        /// </summary>
        public bool DisableTypicalInstall { get; set; }
        public bool DisableCustomInstall { get; set; }
        /// <summary>
        /// Defaults to true, so Validate fails unless InstallEndpointService is true, custom
        /// install is enabled and SuppressUI is false, or the configuration turns this off.
        /// </summary>
        public bool DisplayEndpointServiceFeature { get; set; }
        public bool DisableVisualC2015Update3Check { get; set; }
        public bool FileAssociations { get; set; }
        public bool ExplorerIntegration { get; set; }
        public bool ExplorerIntegrationClassification { get; set; }
        public bool OfficeIntegration { get; set; }
        public bool OutlookIntegration { get; set; }
        public bool AcrobatIntegration { get; set; }
        /// <summary>
        /// Cleared after loading when neither Office nor Outlook integration is on.
        /// </summary>
        public bool SuppressNET4Prompt { get; set; }
        public bool MergeAdminRegSettingsOnUpgrade { get; set; }
        public bool LicenseAgree { get; set; }
        /// <summary>
        /// Not read from XML; FromConfiguration takes it from its installEPS argument.
        /// </summary>
        public bool InstallEndpointService { get; set; }

        /// <summary>
        /// These defaults pass Validate as they stand: endpoint service installed, feature shown,
        /// both install types enabled, no command-line options applied.
        /// </summary>
        public AdvancedOptions()
        {
            StartMenuShortcuts = true;
            IDFStartMenuShortcut = true;
            PasswordVaultStartMenuShortcut = true;
            HelpStartMenuShortcut = true;
            DesktopShortcuts = true;
            LaunchOnExit = false;
            ForceUserSettingsRemoval = false;
            ForceUserSettingsSave = false;
            DisableCustomInstall = false;
            DisableTypicalInstall = false;
            SuppressUI = false;
            JobModeCommandLine = false;
            PasswordVaultCommandLine = false;
            ConfigurationFileCommandLine = false;
            ConfigurationFilePath = string.Empty;
            AdditionalFilesList = new List<AdditionalFileInfo>();
            ApplyCommandLineTo = ApplyCommandLineOptions.DoNotApply;
            FileAssociations = true;
            ExplorerIntegration = true;
            ExplorerIntegrationClassification = true;
            OfficeIntegration = false;
            OutlookIntegration = false;
            AcrobatIntegration = false;
            SuppressNET4Prompt = false;
            DisplayEndpointServiceFeature = true;
            LicenseAgree = false;
            InstallEndpointService = true;
            MergeAdminRegSettingsOnUpgrade = false;
            DisableVisualC2015Update3Check = false;
        }

        /// <summary>
        /// Runs the rules in order and stops at the first failure, writing only that message; on
        /// success errorMessage is left untouched. Example: PasswordVaultCommandLine and
        /// JobModeCommandLine both true with ApplyCommandLineTo DoNotApply fails on the DoNotApply
        /// rule first, not on the password-vault rule.
        /// </summary>
        public bool Validate(ref string errorMessage)
        {
            if (DisableCustomInstall && DisableTypicalInstall)
            {
                errorMessage = "Advanced Options: The typical and custom install options cannot be disabled at the same time.";
                return false;
            }

            if (ForceUserSettingsRemoval && ForceUserSettingsSave)
            {
                errorMessage = "Advanced Options: Force user settings save and force user settings removal cannot be selected at the same time.";
                return false;
            }

            // Command-line flags only make sense when the options are applied somewhere, so any of
            // them set with DoNotApply is an error.
            if (ApplyCommandLineOptions.DoNotApply == ApplyCommandLineTo)
            {
                if (JobModeCommandLine || ConfigurationFileCommandLine || PasswordVaultCommandLine)
                {
                    errorMessage = "Advanced Options: JobMode, ConfigurationFile, or PasswordVault cannot be true when ApplyCommandLineOptions is 'DoNotApply'";
                    return false;
                }
            }

            // The password vault option must stand alone among the three command-line options.
            if (PasswordVaultCommandLine)
            {
                if (JobModeCommandLine || ConfigurationFileCommandLine)
                {
                    errorMessage = "Advanced Options: Password vault command line cannot be selected with any other command line options.";
                    return false;
                }
            }

            if (ConfigurationFileCommandLine)
            {
                if (string.IsNullOrEmpty(ConfigurationFilePath))
                {
                    errorMessage = "Advanced Options: IDF 'Configuration File' command line option requires a configuration file path.";
                    return false;
                }
            }

            // The three endpoint-service rules all guard DisplayEndpointServiceFeature: it needs
            // the service installed, custom install available and the UI not suppressed.
            if (!InstallEndpointService && DisplayEndpointServiceFeature)
            {
                errorMessage = "Advanced Options: DisplayEndpointServiceFeature can only be true when installing the endpoint service.";
                return false;
            }

            if (DisableCustomInstall && DisplayEndpointServiceFeature)
            {
                errorMessage = "Advanced Options: DisplayEndpointServiceFeature cannot be true when InstallationMode is 'Disable Custom'.";
                return false;
            }

            if (SuppressUI && DisplayEndpointServiceFeature)
            {
                errorMessage = "Advanced Options: DisplayEndpointServiceFeature cannot be true when SuppressUserConfiguration is true.";
                return false;
            }

            return true;
        }

        // Read values from XML config.
        public static bool FromConfiguration(string configurationPath, bool installEPS, ref string errorMessage, out AdvancedOptions options)
        {
            // Created before the try so the out parameter is always assigned; on failure the
            // caller still receives the partly filled object.
            options = new AdvancedOptions() { InstallEndpointService = installEPS };
            // Becomes true once any per-shortcut element is seen, which decides the direction of
            // the shortcut reconciliation after the loop.
            bool hasStartMenuShortcutOptions = false;
            errorMessage = string.Empty;

            var doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // document.
            doc.XmlResolver = null;
            try
            {
                // A missing file or malformed XML throws here and ends up as a "Configuration
                // error:" message.
                doc.Load(configurationPath);

                // Sections are read in this order, and element names are matched regardless of
                // which section holds them, so a setting repeated later overwrites an earlier one.
                string[] sections = new string[] { "InstallerUIOptions", "Shortcuts", "WindowsIntegration", 
                        "LaunchOptions", "AdditionalFiles", "Upgrade" };
                foreach (var sectionName in sections)
                {
                    var section = GetSectionNode(doc, sectionName);
                    // A missing or empty section is skipped, leaving the defaults for its
                    // settings.
                    if (section != null && section.HasChildNodes)
                    {
                        foreach (var node in section.ChildNodes)
                        {
                            // Only direct element children are examined; comments, text and nested
                            // grandchildren are ignored, as are element names not listed in the
                            // switch.
                            if (node is XmlNode && ((XmlNode)node).NodeType == XmlNodeType.Element)
                            {
                                XmlNode xmlNode = node as XmlNode;
                                switch (xmlNode.Name)
                                {
                                    case "SuppressUserConfiguration":
                                        options.SuppressUI = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "DisplayEndpointServiceFeature":
                                        options.DisplayEndpointServiceFeature = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "InstallationMode":
                                        // Only the two disable values set a flag, and flags are
                                        // never cleared, so two InstallationMode elements naming
                                        // both values leave both set and Validate rejects them.
                                        InstallationModes installationMode = GetXmlEnumValue<InstallationModes>(xmlNode);
                                        switch (installationMode)
                                        {
                                            case InstallationModes.DisableCustom:
                                                options.DisableCustomInstall = true;
                                                break;
                                            case InstallationModes.DisableTypical:
                                                options.DisableTypicalInstall = true;
                                                break;
                                        }
                                        break;
                                    case "UninstallUserSettings":
                                        // Same pattern as InstallationMode: other parsed values
                                        // change nothing, and an unparsable value throws.
                                        UserSettingsModes uninstallMode = GetXmlEnumValue<UserSettingsModes>(xmlNode);
                                        switch (uninstallMode)
                                        {
                                            case UserSettingsModes.ForceRemoval:
                                                options.ForceUserSettingsRemoval = true;
                                                break;
                                            case UserSettingsModes.ForceSave:
                                                options.ForceUserSettingsSave = true;
                                                break;
                                        }
                                        break;
                                    case "LicenseAgree":
                                        options.LicenseAgree = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "DisableVisualC2015Update3Check":
                                        options.DisableVisualC2015Update3Check = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "AddStartMenuShortcuts":
                                        options.StartMenuShortcuts = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "AddIDFStartMenuShortcut":
                                        options.IDFStartMenuShortcut = GetXmlBoolValue(xmlNode);
                                        // Any of the three per-shortcut elements marks the file as
                                        // using fine-grained shortcut control, even when its value
                                        // is true.
                                        hasStartMenuShortcutOptions = true;
                                        break;
                                    case "AddPasswordVaultStartMenuShortcut":
                                        options.PasswordVaultStartMenuShortcut = GetXmlBoolValue(xmlNode);
                                        hasStartMenuShortcutOptions = true;
                                        break;
                                    case "AddHelpStartMenuShortcut":
                                        options.HelpStartMenuShortcut = GetXmlBoolValue(xmlNode);
                                        hasStartMenuShortcutOptions = true;
                                        break;
                                    case "AddDesktopShortcuts":
                                        options.DesktopShortcuts = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "AddFileAssociations":
                                        options.FileAssociations = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "AddExplorerIntegration":
                                        options.ExplorerIntegration = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "AddExplorerIntegrationClassification":
                                        options.ExplorerIntegrationClassification = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "AddOfficeIntegration":
                                        options.OfficeIntegration = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "AddOutlookIntegration":
                                        options.OutlookIntegration = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "AddAcrobatIntegration":
                                        options.AcrobatIntegration = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "SuppressNet4Prompt":
                                        options.SuppressNET4Prompt = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "LaunchIDFAfterInstall":
                                        var launchAfterInstall = GetXmlEnumValue<LaunchAfterInstallOptions>(xmlNode);
                                        // Only ForceLaunch turns launching on; any other valid
                                        // value keeps the default false.
                                        if (launchAfterInstall == LaunchAfterInstallOptions.ForceLaunch)
                                        {
                                            options.LaunchOnExit = true;
                                        }
                                        break;
                                    case "ApplyCommandLineOptions":
                                        options.ApplyCommandLineTo = GetXmlEnumValue<ApplyCommandLineOptions>(xmlNode);
                                        break;
                                    case "JobMode":
                                        options.JobModeCommandLine = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "ConfigurationFile":
                                        options.ConfigurationFileCommandLine = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "PasswordVault":
                                        options.PasswordVaultCommandLine = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "ConfigurationFilePath":
                                        // Taken as the raw element text without trimming or
                                        // checking that the path exists.
                                        options.ConfigurationFilePath = xmlNode.InnerText;
                                        break;
                                    case "MergeAdminRegSettingsOnUpgrade":
                                        options.MergeAdminRegSettingsOnUpgrade = GetXmlBoolValue(xmlNode);
                                        break;
                                    case "File":
                                        try
                                        {
                                            // An empty or malformed path makes the FileInfo
                                            // constructor throw, which is reported the same way as
                                            // a missing file.
                                            var additionalToProcess = new FileInfo(xmlNode.InnerText);
                                            if (!additionalToProcess.Exists)
                                            {
                                                throw new Exception(string.Format("File does not exist [{0}].", xmlNode.InnerText));
                                            }
                                            options.AdditionalFilesList.Add(new AdditionalFileInfo(additionalToProcess));
                                        }
                                        catch (Exception ex)
                                        {
                                            // Rewraps the message so the outer catch yields, for
                                            // example, "Configuration error: AdditionalFiles -
                                            // File does not exist [C:\a.txt]."
                                            throw new Exception("AdditionalFiles - " + ex.Message);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }

                // Example: only AddHelpStartMenuShortcut false is given, so the IDF and password
                // vault flags keep their default true and StartMenuShortcuts becomes true. Without
                // per-shortcut elements, AddStartMenuShortcuts false switches all three off.
                if (hasStartMenuShortcutOptions)
                {
                    options.StartMenuShortcuts = options.IDFStartMenuShortcut || options.PasswordVaultStartMenuShortcut || options.HelpStartMenuShortcut;
                }
                else
                {
                    options.IDFStartMenuShortcut = options.StartMenuShortcuts;
                    options.PasswordVaultStartMenuShortcut = options.StartMenuShortcuts;
                    options.HelpStartMenuShortcut = options.StartMenuShortcuts;
                }

                // The .NET 4 prompt setting is dropped unless Office or Outlook integration is on.
                if (!options.OutlookIntegration && !options.OfficeIntegration)
                {
                    options.SuppressNET4Prompt = false;
                }
            }
            catch (Exception ex)
            {
                // Prefixes whatever message was raised, such as "Invalid value for [JobMode]."
                // from the parsers.
                errorMessage = "Configuration error: " + ex.Message;
                return false;
            }

            // Loading succeeded, so the result depends only on the consistency rules; a failing
            // rule fills errorMessage.
            return options.Validate(ref errorMessage);
        }

        /// <summary>
        /// Enum.Parse matches member names case-sensitively and also accepts numeric text, even a
        /// number that names no member; any parse failure is replaced by a message naming the
        /// element.
        /// </summary>
        private static T GetXmlEnumValue<T>(XmlNode node)
        {
            try
            {
                return (T)Enum.Parse(typeof(T), node.InnerText);
            }
            catch
            {
                throw new Exception(string.Format("Invalid value for [{0}].", node.Name));
            }
        }

        /// <summary>
        /// bool.TryParse accepts "true" or "false" in any letter case with surrounding whitespace;
        /// "1", "yes" or empty text throw with the element name.
        /// </summary>
        private static bool GetXmlBoolValue(XmlNode node)
        {
            bool converted = false;
            if (bool.TryParse(node.InnerText, out converted))
            {
                return converted;
            }

            throw new Exception(string.Format("Invalid value for [{0}].", node.Name));
        }

        /// <summary>
        /// GetElementsByTagName searches the whole document at any depth, so the first element with
        /// this name in document order is used and later ones are ignored; returns null when there
        /// is none.
        /// </summary>
        private static XmlNode GetSectionNode(XmlDocument doc, string sectionName)
        {
            XmlNodeList node = doc.GetElementsByTagName(sectionName);
            XmlNode ret = null;
            if (node != null && node.Count > 0)
            {
                ret = node[0];
            }
            return ret;
        }
    }
}
