/*
 * Customizes a Windows Installer package. CreateBaseMSI runs a setup executable to extract a base
 * msi and moves it to the output path; every other public method then edits that same file. Each
 * editing method opens the msi in transact mode, changes rows in tables such as Property, Feature,
 * Component, Shortcut, Registry, ServiceInstall, File and Media, and commits. The read-only
 * helpers that collect property names or the next sequence and disk ids run before the writable
 * handle opens. Extra files are packed into a cabinet in the current directory, embedded as a
 * stream, and given File and Media rows. The bool-returning methods report validation errors and
 * caught exceptions by returning false with text in errorMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Deployment.WindowsInstaller;
using View = Microsoft.Deployment.WindowsInstaller.View;
using Microsoft.Deployment.Compression.Cab;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace EvneNo.Deployment
{
    /// <summary>
    /// Utility Methods
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Defaults that ConfigurePostgreSql compares its port arguments with; a port equal to its
        /// default writes nothing, so the base msi's own value stays in effect.
        /// </summary>
        public const int DefaultPostgreSqlPort = 5433;
        public const int DefaultPgBouncerPort = 6433;
        public const bool DefaultConfigurePgBouncerFirewall = true;
        public const bool DefaultRemoveRmq = false;
        public const bool DefaultRemoveErlang = false;
               

        /// <summary>
        /// A bare file name is placed in the executable's folder, so exe "C:\tools\setup.exe" with
        /// output "custom.msi" gives "C:\tools\custom.msi". A path with any directory part, even a
        /// relative one such as "out\custom.msi", is returned unchanged and later resolves against
        /// the current directory.
        /// </summary>
        public static string GetOutputFilePath(string exeFilePath, string outputFilePath)
        {
            FileInfo exeFileInfo = new FileInfo(exeFilePath);

            if (string.IsNullOrEmpty(Path.GetDirectoryName(outputFilePath)))
            {
                return new FileInfo(Path.Combine(exeFileInfo.Directory.ToString(), outputFilePath)).FullName;
            }

            return outputFilePath;
        }

        /// <summary>
        /// Sets up the msi build directory and then builds a base msi
        /// </summary>
        public static bool CreateBaseMSI(string exeFilePath, string outputFilePath, ref string errorMessage)
        {
            errorMessage = string.Empty;

            FileInfo targetFileInfo = new FileInfo(outputFilePath);

            // The check is case-insensitive, so "Custom.MSI" passes; it runs before anything is
            // deleted, extracted or moved.
            if (!targetFileInfo.FullName.ToLower().EndsWith(".msi"))
            {
                errorMessage = "Output file name must have \".msi\" extension.";
                return false;
            }

            FileInfo exeFileInfo = new FileInfo(exeFilePath);

            // Creates the target folder up front so the later File.Move has a destination; an
            // existing folder is left as it is.
            Directory.CreateDirectory(targetFileInfo.DirectoryName);

            // These are the names the extraction may produce, all relative to the process's
            // current directory rather than to the executable's folder.
            List<FileInfo> extractFileList = new List<FileInfo>() 
            { 
                new FileInfo(@".\EvneNoSetup.msi"), new FileInfo(@".\EvneNoSetupOCR.msi"), 
                new FileInfo(@".\SpirionSetup.msi"), new FileInfo(@".\SpirionSetupOCR.msi") 
            };

            // Deleting leftovers first means any candidate found after the run was produced by
            // this run.
            extractFileList.ForEach(file => file.Delete());
            
            // Runs the executable hidden, without the shell, with /msidir pointing at the
            // candidates' directory and the executable's folder as working directory. WaitForExit
            // blocks until it finishes, so the check below sees the complete file. The exit code
            // is not read; success is judged only by whether a candidate file exists.
            Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = exeFileInfo.FullName;
            p.StartInfo.Arguments = "/msidir=\"" + extractFileList[0].DirectoryName + "\"";
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.WorkingDirectory = exeFileInfo.DirectoryName;
            p.Start();
            p.WaitForExit();
            p.Dispose();

            FileInfo msiFile = null;

            // Every existing candidate overwrites msiFile, so when several appear the last in list
            // order wins; with both EvneNoSetup.msi and SpirionSetupOCR.msi present, the latter is
            // moved.
            extractFileList.ForEach(file => { if (file.Exists) { msiFile = file; } });

            if (msiFile == null)
            {
                errorMessage = "Failed to extract msi from executable.";
                return false;
            }

            try
            {
                // Moving leaves no extracted copy in the current directory. File.Move throws when
                // the target already exists, and that lands in the catch with both paths in the
                // message.
                File.Move(msiFile.FullName, targetFileInfo.FullName);
            }
            catch (Exception ex)
            {
                errorMessage = string.Format("Unable to move {0} to {1}: {2}", msiFile.FullName, targetFileInfo.FullName, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads advanced options into the base msi
        /// </summary>
        public static bool LoadAdvancedOptions(string outputFilePath, AdvancedOptions options, ref string errorMessage)
        {
            errorMessage = string.Empty;

            // Validation runs before the msi is opened, so invalid options leave the file
            // unchanged.
            if (!options.Validate(ref errorMessage))
            {
                return false;
            }

            //update for starup menu shortcuts
            options.StartMenuShortcuts = options.IDFStartMenuShortcut || options.PasswordVaultStartMenuShortcut || options.HelpStartMenuShortcut;

            try
            {
                // Property names are read through a separate read-only handle before the writable
                // one opens; the list later decides whether MergeAdminRegSettingsOnUpgrade is
                // updated or inserted.
                List<string> msiProperties = GetMSIProperties(outputFilePath);

                // Every edit in this block belongs to one transaction committed at the end. An
                // exception before Commit jumps to the catch with nothing committed and the
                // additional files not loaded.
                using (Database db = new Database(outputFilePath, DatabaseOpenMode.Transact))
                {
                    // A component condition of '0' never evaluates true, so the named components
                    // are not installed. The per-user and all-users variants are switched off
                    // together, and the owning feature's level is raised.
                    if (!options.DesktopShortcuts)
                    {                 
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'DesktopShortcuts'");
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'DesktopShortcutsAllUsers'");
                        db.Execute("UPDATE Feature SET Level = '1000' Where Feature = 'Desktop'");
                    }

                    // StartMenuShortcuts was just recomputed from the three shortcut flags, so
                    // this branch runs only when all three are off. Otherwise only the unwanted
                    // shortcut rows and their "AU" twins are deleted, and the start-menu
                    // components stay.
                    if (!options.StartMenuShortcuts)
                    {
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'StartShortcuts'");
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'StartShortcutsAllUsers'");
                        db.Execute("UPDATE Feature SET Level = '1000' Where Feature = 'Start'");
                    }
                    else
                    {
                        if (!options.IDFStartMenuShortcut)
                        {
                            db.Execute("DELETE FROM Shortcut Where Shortcut = 'startmenuIDF'");
                            db.Execute("DELETE FROM Shortcut Where Shortcut = 'startmenuIDFAU'");
                        }

                        if (!options.PasswordVaultStartMenuShortcut)
                        {
                            db.Execute("DELETE FROM Shortcut Where Shortcut = 'startmenuIDFPwV'");
                            db.Execute("DELETE FROM Shortcut Where Shortcut = 'startmenuIDFPwVAU'");
                        }

                        if (!options.HelpStartMenuShortcut)
                        {
                            db.Execute("DELETE FROM Shortcut Where Shortcut = 'startmenuhelp'");
                            db.Execute("DELETE FROM Shortcut Where Shortcut = 'startmenuhelpAU'");
                        }
                    }

                    if (!options.FileAssociations)
                    {
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'FileAssociation'");
                        db.Execute("UPDATE Feature SET Level = '1000' Where Feature = 'Associate'");
                    }

                    bool classificationNotPresent = false;

                    // A failed query, for example on a base msi without this feature, is swallowed
                    // and leaves classificationNotPresent false, the same result as the feature
                    // being present.
                    try
                    {
                        IList classificationRows = db.ExecuteQuery("Select Level From Feature Where Feature = 'ShellClassification'");
                        classificationNotPresent = (classificationRows == null || classificationRows.Count == 0);
                    }
                    catch (Exception) {}
                    
                    //can't integrate classification without basic integration
                    if (!options.ExplorerIntegration)
                    {
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'ShellExt64File'");
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'ShellExt32File'");
                        db.Execute("UPDATE Feature SET Level = '1000' Where Feature = 'ShellSearch'");
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'ShellExtensionRegistry32'");
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'ShellExtensionRegistry64'");
                    }

                    if (!options.ExplorerIntegrationClassification)
                    {
                        db.Execute("UPDATE Feature SET Level = '1000' Where Feature = 'ShellClassification'");
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'ShellExtensionClassifyRegistry32'");
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'ShellExtensionClassifyRegistry64'");
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'ShellExtensionClassifyRegistry32VistaMagic'");
                        db.Execute("UPDATE Component SET Condition = '0' Where Component = 'ShellExtensionClassifyRegistry64VistaMagic'");
                    }

                    if (!options.ExplorerIntegration)
                    {
                        // ShellExtension and its two file components are switched off only when
                        // explorer integration is off and classification is absent or also off.
                        // With integration off and classification on and present, they stay
                        // installed.
                        if (classificationNotPresent || !options.ExplorerIntegrationClassification)
                        {
                            db.Execute("UPDATE Feature SET Level = '1000' Where Feature = 'ShellExtension'");
                            db.Execute("UPDATE Component SET Condition = '0' Where Component = 'ShellExtC64File'");
                            db.Execute("UPDATE Component SET Condition = '0' Where Component = 'ShellExtC32File'");
                        }
                    }

                    // Office and Outlook features are raised to level 1 separately. The .NET
                    // prompt is suppressed only when at least one of them is chosen, so
                    // SuppressNET4Prompt alone changes nothing.
                    if (options.OfficeIntegration || options.OutlookIntegration)
                    {
                        if (options.OfficeIntegration)
                        {
                            db.Execute("UPDATE Feature SET Level = '1' Where Feature = 'MicrosoftOffice'");
                        }

                        if (options.OutlookIntegration)
                        {
                            db.Execute("UPDATE Feature SET Level = '1' Where Feature = 'MicrosoftOutlook'");
                        }

                        if (options.SuppressNET4Prompt)
                        {
                            db.Execute("UPDATE Property SET Value = '0' Where Property = 'ASKABOUTDOTNET'");
                        }
                    }

                    if (options.AcrobatIntegration)
                    {
                        db.Execute("UPDATE Feature SET Level = '1' Where Feature = 'Acrobat'");
                    }

                    // The shared 'AppIntegration' feature is enabled whenever any of the three
                    // integrations is chosen.
                    if (options.OfficeIntegration || options.OutlookIntegration || options.AcrobatIntegration)
                    {
                        db.Execute("UPDATE Feature SET Level = '1' Where Feature = 'AppIntegration'");
                    }

                    if (options.LaunchOnExit)
                    {
                        // AddPropertyToMSI inserts a new row, so it throws when the base msi
                        // already defines the property; the outer catch turns that into
                        // errorMessage.
                        AddPropertyToMSI(db, "LAUNCHONEXIT", 1);
                    }

                    // Unlike the inserts around it, this property may already exist, so the list
                    // read earlier chooses between UPDATE and INSERT; the value is 1 or 0.
                    string prop = "MergeAdminRegSettingsOnUpgrade";
                    int value = options.MergeAdminRegSettingsOnUpgrade ? 1 : 0;

                    if (msiProperties.Contains(prop))
                    {
                        db.Execute(string.Format("UPDATE Property SET Value = '{0}' Where Property = '{1}'", value, prop));
                    }
                    else
                    {
                        AddPropertyToMSI(db, prop, value);
                    }

                    
                    if (options.ForceUserSettingsRemoval)
                    {
                        AddPropertyToMSI(db, "FULLCLEANUP", 1);
                    }

                    if (options.ForceUserSettingsSave)
                    {
                        AddPropertyToMSI(db, "FULLCLEANUP", 0);
                    }

                    // Suppressing the UI sets both LIMITUI and ARPNOMODIFY to 1 through inserts.
                    if (options.SuppressUI)
                    {
                        AddPropertyToMSI(db, "LIMITUI", 1);
                        AddPropertyToMSI(db, "ARPNOMODIFY", 1);
                    }

                    if (options.DisableTypicalInstall)
                    {
                        AddPropertyToMSI(db, "DISABLETYPICALINSTALL", 1);
                    }

                    if (options.DisableCustomInstall)
                    {
                        AddPropertyToMSI(db, "DISABLECUSTOMINSTALL", 1);
                    }

                    if (options.LicenseAgree)
                    {
                        db.Execute("UPDATE Property SET Value = 'Yes' Where Property = 'IAgree'");
                    }

                    if (options.DisableVisualC2015Update3Check)
                    {
                        db.Execute("UPDATE Property SET Value = '0' Where Property = 'WARNABOUTVC2015U3MISSING'");
                    }
                    
                    // SHOWIDFSERVICEFEATURE is always written here, as "1" or "0".
                    // SetServicesProperties writes it too, so whichever of the two runs later sets
                    // the final value.
                    db.Execute(string.Format("UPDATE Property SET Value = '{0}' Where Property = 'SHOWIDFSERVICEFEATURE'", 
                        (options.DisplayEndpointServiceFeature ? "1" : "0")));

                    // Flags add their switches with a trailing space. JobMode plus a configuration
                    // file at C:\a.cfg gives "/jobmode /configurationfile="C:\a.cfg"" after the
                    // trim.
                    if (options.ApplyCommandLineTo != ApplyCommandLineOptions.DoNotApply)
                    {
                        string args = string.Empty;

                        if (options.JobModeCommandLine)
                        {
                            args += "/jobmode ";
                        }

                        if (options.PasswordVaultCommandLine)
                        {
                            args += "/passwordvault ";
                        }

                        if (options.ConfigurationFileCommandLine)
                        {
                            args += string.Format("/configurationfile=\"{0}\" ", options.ConfigurationFilePath);
                        }

                        args = args.Trim();

                        // With no command-line flags set, args is empty and nothing is written,
                        // even though ApplyCommandLineTo asked for it.
                        if (!string.IsNullOrEmpty(args))
                        {

                            if (options.ApplyCommandLineTo == ApplyCommandLineOptions.InitialLaunchOnly ||
                                options.ApplyCommandLineTo == ApplyCommandLineOptions.InitialLaunchAndShortcuts)
                            {
                                // args travels as a Record parameter rather than being formatted
                                // into the SQL, so quotes in the configuration path do not break
                                // the statement. The LaunchFile action's Target is replaced whole.
                                db.Execute("UPDATE CustomAction SET Target = ? Where Action = 'LaunchFile'", new Record(args));
                            }

                            if (options.ApplyCommandLineTo == ApplyCommandLineOptions.ShortcutsOnly ||
                                options.ApplyCommandLineTo == ApplyCommandLineOptions.InitialLaunchAndShortcuts)
                            {
                                // Arguments go only on shortcuts that were requested. When
                                // IDFStartMenuShortcut is off, its rows were deleted above, so
                                // there is nothing to update.
                                if (options.DesktopShortcuts)
                                {
                                    db.Execute("UPDATE Shortcut SET Arguments = ? Where Shortcut = 'desktopIDF'", new Record(args));
                                    db.Execute("UPDATE Shortcut SET Arguments = ? Where Shortcut = 'desktopIDFAU'", new Record(args));
                                }

                                if (options.IDFStartMenuShortcut)
                                {
                                    db.Execute("UPDATE Shortcut SET Arguments = ? Where Shortcut = 'startmenuIDF'", new Record(args));
                                    db.Execute("UPDATE Shortcut SET Arguments = ? Where Shortcut = 'startmenuIDFAU'", new Record(args));
                                }
                            }
                        }
                    }

                    db.Commit();
                }

                // Runs after the using block has closed the database, because LoadAdditionalFiles
                // opens its own read-only and writable handles on the same file. Its exception is
                // caught below like any other.
                LoadAdditionalFiles(options, outputFilePath);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }

            return true;
        }

        private static void LoadAdditionalFiles(AdvancedOptions options, string outputFilePath)
        {
            try
            {
                // A null or empty list returns before any cabinet is created.
                if (options.AdditionalFilesList == null || options.AdditionalFilesList.Count == 0)
                {
                    return;
                }

                List<string> filesSource = new List<string>();
                List<string> filesDest = new List<string>();

                // Each file gets the key "ADLFILE" plus its index, so the third file is ADLFILE2.
                // The same key names the file inside the cabinet and the File row, which the
                // installer needs to match them.
                for (int i = 0; i < options.AdditionalFilesList.Count; i++)
                {
                    filesSource.Add(options.AdditionalFilesList[i].FileInformation.FullName);
                    filesDest.Add("ADLFILE" + i);
                }

                // pack files into adl.cab
                CabInfo cab = new CabInfo(@".\adl.cab");
                // Removes a cabinet left from an earlier run so the pack holds only this list.
                cab.Delete();
                cab.PackFiles(null, filesSource, filesDest);

                // Both values come from read-only handles that are closed before the writable
                // database opens below.
                int nextSequenceValue = GetNextSequenceValue(outputFilePath);
                int nextDiskId = GetNextDiskId(outputFilePath);

                using (Database db = new Database(outputFilePath, DatabaseOpenMode.Transact))
                {                    
                    // Stores the cabinet as an embedded stream named "adl.cab", which the Media
                    // row's "#adl.cab" refers to.
                    using (Record record = new Record(2))
                    {
                        record.SetString(1, "adl.cab");
                        record.SetStream(2, @".\adl.cab");
                        db.Execute("INSERT INTO _Streams (Name,Data) VALUES (?, ?)", record);
                    }

                    // Starting one below and incrementing before each insert gives the files
                    // consecutive sequence numbers. A highest existing sequence of 40 gives 41,
                    // three files get 41, 42 and 43, and 43 is left for the Media row's last
                    // sequence.
                    nextSequenceValue = nextSequenceValue - 1;

                    for (int i = 0; i < options.AdditionalFilesList.Count; i++)
                    {
                        // Each File row uses component "MainExecutable", takes its short|long name
                        // from GetFileName and its size from the source file's current length.
                        ++nextSequenceValue;                        

                        //key column         
                        db.Execute(db.Tables["File"].SqlInsertString, 
                            new Record(filesDest[i], "MainExecutable", GetFileName(options.AdditionalFilesList[i].FileInformation), 
                            options.AdditionalFilesList[i].FileInformation.Length, null, null, 512, nextSequenceValue));
                    } 

                    //add media entry
                    db.Execute(db.Tables["Media"].SqlInsertString, 
                        new Record(nextDiskId, nextSequenceValue, "Disk " + nextDiskId, "#adl.cab", string.Empty, string.Empty));
                    
                    // One commit covers the stream, the File rows and the Media row together.
                    db.Commit();
                }

                // The temporary cabinet is deleted only after the commit; if an exception occurs
                // earlier, .\adl.cab stays in the current directory.
                cab.Delete();
            }
            catch (Exception ex)
            {
                // Rethrows with only the message kept, so the original exception type and stack
                // trace are lost; LoadAdvancedOptions reports this text.
                throw new Exception("Error loading additional files: " + ex.Message);
            }
        }
             
        private static void AddPropertyToMSI(Database db, string propertyName, object propertyValue)
        {
            // Uses the table's generated insert statement with a two-field record of name and
            // value; a name already present makes Execute throw.
            db.Execute(db.Tables["Property"].SqlInsertString, new Record(propertyName, propertyValue));
        }

        private static void AddMSIBoolProperty(Database db, string propertyName, bool propertyValue)
        {
            AddPropertyToMSI(db, propertyName, propertyValue ? 1 : 0);
        }

        private static void UpdateMSIProperty(Database db, string propertyName, object propertyValue)
        {
            // A parameterized update that converts the value to text, so 5500 is stored as "5500".
            // A property missing from the table matches no row and is left absent.
            db.Execute("UPDATE Property SET Value = ? Where Property = ?", new Record(Convert.ToString(propertyValue), propertyName));
        }

        private static void UpdateMSIBoolProperty(Database db, string propertyName, bool propertyValue)
        {
            UpdateMSIProperty(db, propertyName, propertyValue ? 1 : 0);
        }

        private static void AddOrUpdateMSIProperty(Database db, bool isUpdate, string propertyName, object propertyValue)
        {
            // Callers pass isUpdate from the GetMSIProperties list, so an existing row is updated
            // and a new one inserted.
            if (isUpdate)
            {
                UpdateMSIProperty(db, propertyName, propertyValue);
            }
            else
            {
                AddPropertyToMSI(db, propertyName, propertyValue);
            }
        }
        private static void AddOrUpdateMSIBoolProperty(Database db, bool isUpdate, string propertyName, bool propertyValue)
        {
            if (isUpdate)
            {
                UpdateMSIBoolProperty(db, propertyName, propertyValue);
            }
            else
            {
                AddMSIBoolProperty(db, propertyName, propertyValue);
            }
        }

        /// <summary>
        /// Builds the File table's "short|long" name. A base name longer than 8 characters becomes
        /// its first 6 characters plus "~1"; for example "Reference.txt" becomes
        /// "Refere~1.txt|Reference.txt". An extension keeps at most its first 3 characters, so
        /// "notes.json" becomes "notes.jso|notes.json", and two long names with the same first six
        /// characters produce the same short name.
        /// </summary>
        public static string GetFileName(FileInfo info)
        {
            // Extension includes its leading dot, so keeping four characters keeps the dot plus
            // three letters. A name without an extension uses the whole name as the base.
            string fileShortNameNoExt = info.Name.Substring(0, info.Name.Length - info.Extension.Length);
            string fileShortExt = info.Extension.Length > 4 ? info.Extension.Substring(0, 4) : info.Extension;

            //handle long file names
            if (fileShortNameNoExt.Length > 8)
            {
                fileShortNameNoExt = fileShortNameNoExt.Substring(0, 6) + "~1";
            }

            return fileShortNameNoExt + fileShortExt + "|" + info.Name;
        }
        
        /// <summary>
        /// Adds a Registry row for each value in a .reg export under the local-machine and
        /// current-user hives. There is no catch here, so parse or database exceptions reach the
        /// caller.
        /// </summary>
        public static bool LoadRegestrySettings(string regFilePath, string outputFilePath, ref string errorMessage)
        {
            errorMessage = string.Empty;

            FileInfo regFileInfo = new FileInfo(regFilePath);
            FileInfo msiFileInfo = new FileInfo(outputFilePath);

            RegistryFileParser regFileParser = new RegistryFileParser(regFileInfo);

            // Files with 64-bit entries are rejected before the msi is opened.
            if (regFileParser.Has64BitEntries)
            {
                errorMessage = "The 64 bit resigtry file was specified.  The msi requires the use of the 32 bit registry file and will properly " +
                                "install the specified entries on both 32 bit and 64 bit systems.  Please rebuild the msi using the 32 bit registry file.";
                return false;
            }

            using (Database dbMSI = new Database(msiFileInfo.FullName, DatabaseOpenMode.Transact))
            {
                foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> regKey in regFileParser.RegistryKeyEntries)
                {
                    int root = 0; string key = string.Empty; string component = string.Empty;

                    // Root 2 marks local-machine keys and 1 marks current-user keys. The prefix
                    // lengths, 19 and 18, include the trailing backslash. Keys under other hives
                    // are skipped.
                    if (regKey.Key.StartsWith(@"HKEY_LOCAL_MACHINE\"))
                    {
                        root = 2;
                        key = regKey.Key.Substring(19);
                        component = "MainHKLMItems";
                    }                    
                    else if (regKey.Key.StartsWith(@"HKEY_CURRENT_USER\"))
                    {
                        root = 1;
                        key = regKey.Key.Substring(18);
                        component = "MainHKCUItems";
                    }
                    else
                    {
                        continue;
                    }

                    // "HKEY_LOCAL_MACHINE\SOFTWARE\EvneNo\Settings" becomes
                    // "Software\[ShortAppNameForReg]\Settings", and the bracketed property is
                    // resolved at install time. Both replacements apply anywhere in the key, not
                    // only at its start.
                    key = key.Replace("SOFTWARE", "Software");
                    key = key.Replace(@"EvneNo\", @"[ShortAppNameForReg]\");                    

                    foreach (KeyValuePair<string, string> regValue in regKey.Value)
                    {
                        string modifiedValue = null;

                        //sz or expandsz
                        if (regValue.Value[0].Equals('"'))
                        {
                            // Quoted strings lose their quotes. A value starting with "#" gets a
                            // second "#", so "#abc" is stored as "##abc", which the Registry table
                            // reads as a literal string rather than a type prefix.
                            modifiedValue = regValue.Value.Trim('"');

                            if (modifiedValue.StartsWith("#"))
                            {
                                modifiedValue = "#" + modifiedValue;
                            }
                        }
                        //dword
                        else if (regValue.Value.StartsWith("dword:"))
                        {
                            // The eight hex digits after "dword:" become a decimal number after
                            // "#", so "dword:0000001a" becomes "#26".
                            modifiedValue = "#" + uint.Parse(regValue.Value.Substring(6, 8), System.Globalization.NumberStyles.HexNumber).ToString();                                                            
                        }
                        //hex
                        else if (regValue.Value.StartsWith("hex:"))
                        {
                            // Binary data keeps its hex bytes without commas after "#x", so
                            // "hex:01,ab" becomes "#x01ab".
                            modifiedValue = string.Concat("#x", regValue.Value.Remove(0, 4).Replace(",", string.Empty));                            
                        }
                        //hex(7) multi sz
                        else if (regValue.Value.StartsWith("hex(7):"))
                        {
                            // Multi-string and expandable-string values are converted by the
                            // parser. Any other type leaves modifiedValue null, and the row is
                            // still inserted with a null value.
                            modifiedValue = RegistryFileParser.HexStringRegMultiSz(regValue.Value);
                        }
                        //hex(2) expand sz
                        else if (regValue.Value.StartsWith("hex(2):"))
                        {
                            modifiedValue = RegistryFileParser.HexStringRegExpandSz(regValue.Value);
                        }

                        // A fresh Guid without dashes gives each row the unique key "customreg"
                        // plus 32 hex digits, so running this again adds new rows instead of
                        // colliding with old ones.
                        Guid keyColumn = Guid.NewGuid();

                        dbMSI.Execute(dbMSI.Tables["Registry"].SqlInsertString, new Record
                        ( 
                            "customreg" + keyColumn.ToString().Replace("-", string.Empty), root, key, regValue.Key, modifiedValue, component
                        ));
                    }

                    // Commits after each key's values, so an exception in a later key leaves the
                    // earlier keys committed.
                    dbMSI.Commit();
                }
            }

            return true;
        }

        /// <summary>
        /// Loads one license file with the same cabinet, stream, Media and File steps as
        /// LoadAdditionalFiles. It is installed under the fixed key IDFLIC with the name
        /// "idf.lic|evneno.lic".
        /// </summary>
        public static bool LoadLicenseFile(string licenseFilePath, string outputFilePath, ref string errorMessage)
        {
            errorMessage = string.Empty;

            FileInfo licFileInfo = new FileInfo(licenseFilePath);
            FileInfo msiFileInfo = new FileInfo(outputFilePath);

            try
            {
                List<string> filesSource = new List<string>();
                filesSource.Add(licFileInfo.FullName);

                List<string> filesDest = new List<string>();
                filesDest.Add("IDFLIC");

                // pack files into lic.cab
                CabInfo cab = new CabInfo(@".\lic.cab");
                cab.Delete();
                cab.PackFiles(null, filesSource, filesDest);

                // The single file and the Media row share one sequence value: a highest existing
                // sequence of 40 gives the file 41 and a last sequence of 41.
                int nextSequenceValue = GetNextSequenceValue(msiFileInfo.FullName);
                int nextDiskId = GetNextDiskId(msiFileInfo.FullName);

                using (Database db = new Database(msiFileInfo.FullName, DatabaseOpenMode.Transact))
                {
                    using (Record record = new Record(2))
                    {
                        record.SetString(1, "lic.cab");
                        record.SetStream(2, @".\lic.cab");
                        db.Execute("INSERT INTO _Streams (Name,Data) VALUES (?, ?)", record);
                    }

                    //add media entry
                    db.Execute(db.Tables["Media"].SqlInsertString, 
                        new Record(nextDiskId, nextSequenceValue, "Disk " + nextDiskId, "#lic.cab", string.Empty, string.Empty));

                    //key column         
                    db.Execute(db.Tables["File"].SqlInsertString, 
                        new Record("IDFLIC", "MainExecutable", "idf.lic|evneno.lic", 
                        licFileInfo.Length, null, null, 512, nextSequenceValue));                    

                    db.Commit();
                }

                // The temporary cabinet is removed only on success; after an exception, .\lic.cab
                // stays in the current directory.
                cab.Delete();
            }
            catch (Exception ex)
            {
                errorMessage = "Error loading license file: " + ex.Message;
                return false;
            }

            return true;
        }

        public static bool SetServicesProperties(string outputFilePath, bool installEPS, 
            bool installDriveWatcher, bool installServicesMonitor, ref string errorMessage)
        {
            errorMessage = string.Empty;

            //handle case of no eps installation set up
            string isInstallEPSString = installEPS ? "1" : "0";

            // Without either service, the services monitor is forced off. The parameter is a local
            // copy, so the caller's variable is unchanged.
            if (!installEPS && !installDriveWatcher)
            {
                installServicesMonitor = false;
            }

            try
            {
                using (Database dbMSI = new Database(outputFilePath, DatabaseOpenMode.Transact))
                {
                    dbMSI.Execute("UPDATE Property SET Value = '" + isInstallEPSString + "' WHERE Property = 'INSTALLIDFSERVICE'");
                    dbMSI.Execute("UPDATE Property SET Value = '" + isInstallEPSString + "' WHERE Property = 'SHOWIDFSERVICEFEATURE'");

                    if (!installDriveWatcher)
                    {
                        // The drive watcher feature's level is raised only when it is not wanted;
                        // otherwise the base msi's level stays.
                        dbMSI.Execute("UPDATE Feature SET Level = '1200' WHERE Feature = 'IDFEndpointWatcherServiceInstall'");
                    }

                    string isInstallSMString = installServicesMonitor ? "1" : "0";
                    dbMSI.Execute("UPDATE Property SET Value = '" + isInstallSMString + "' WHERE Property = 'INSTALLWATCHDOGSERVICE'");

                    dbMSI.Commit();
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }

            return true;
        }

        public static bool ConfigurePostgreSql(string outputFilePath, int postgreSqlPort,
            int pgBouncerPort, bool removeRmq, bool removeErlang, bool configureFirewall, 
            string firewallIpRanges, ref string errorMessage)
        {
            errorMessage = string.Empty;
            
            try
            {
                List<string> msiProperties = GetMSIProperties(outputFilePath);

                using (Database dbMSI = new Database(outputFilePath, DatabaseOpenMode.Transact))
                {
                    string propName = string.Empty;

                    // A port equal to its default writes nothing. A port of 5500 sets
                    // POSTGRES_PORT to "5500", updating the row if the msi has one and inserting
                    // it otherwise.
                    if (postgreSqlPort != DefaultPostgreSqlPort)
                    {
                        propName = "POSTGRES_PORT";
                        AddOrUpdateMSIProperty(dbMSI, msiProperties.Contains(propName), propName, postgreSqlPort);
                    }
                    
                    if (pgBouncerPort != DefaultPgBouncerPort)
                    {
                        propName = "PGBOUNCER_PORT";
                        AddOrUpdateMSIProperty(dbMSI, msiProperties.Contains(propName), propName, pgBouncerPort);
                    }
                    
                    // With firewall configuration off, the CONFIGURE_FIREWALL_FOR_PGBOUNCER_PORT
                    // row is deleted. With it on, the row is left as the base msi has it.
                    if (!configureFirewall)
                    {
                        propName = "CONFIGURE_FIREWALL_FOR_PGBOUNCER_PORT";

                        if (!configureFirewall)
                        {
                            dbMSI.Execute(string.Format("DELETE FROM Property WHERE Property = '{0}'", propName));
                        }
                        else
                        {
                            AddOrUpdateMSIBoolProperty(dbMSI, msiProperties.Contains(propName), propName, configureFirewall);
                        }
                    }
                    
                    // IP ranges are written only when the firewall is configured and the text is
                    // not blank or whitespace.
                    if (configureFirewall && !string.IsNullOrWhiteSpace(firewallIpRanges))
                    {
                        propName = "ALLOWED_IP_RANGES";
                        AddOrUpdateMSIProperty(dbMSI, msiProperties.Contains(propName), propName, firewallIpRanges);
                    }

                    // The uninstall flags are written only when true, as 1; false leaves the base
                    // msi's value.
                    if (removeRmq)
                    {
                        propName = "UNINSTALL_RABBITMQ";
                        AddOrUpdateMSIBoolProperty(dbMSI, msiProperties.Contains(propName), propName, removeRmq);
                    }

                    if (removeErlang)
                    {
                        propName = "UNINSTALL_ERLANG";
                        AddOrUpdateMSIBoolProperty(dbMSI, msiProperties.Contains(propName), propName, removeErlang);
                    }

                    dbMSI.Commit();
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }

            return true;
        }
        
        public static bool ConfigureServices(string outputFilePath, bool installEPS, ServicesConfiguration config, 
            ref string errorMessage)
        {
            errorMessage = string.Empty;

            // When the endpoint service is not installed, this returns success without validating
            // or opening the msi.
            if (!installEPS)
            {
                return true;
            }

            if (config == null)
            {
                // A null config is replaced by a default one, which then passes through the same
                // validation.
                config = new ServicesConfiguration();
            }

            if (!config.Validate(ref errorMessage))
            {
                return false;
            }

            try
            {
                using (Database dbMSI = new Database(outputFilePath, DatabaseOpenMode.Transact))
                {
                    // Display name and description are written together when either differs from
                    // its default; changing only the description also writes the default display
                    // name. string.Compare is case-sensitive here, so a change in case alone
                    // counts as different.
                    if (string.Compare(config.EPSDisplayName, ServicesConfiguration.DefaultEpsDisplayName) != 0 ||
                        string.Compare(config.EPSDescription, ServicesConfiguration.DefaultEpsDescription) != 0)
                    {
                        dbMSI.Execute("UPDATE ServiceInstall SET DisplayName = ?, Description = ? WHERE ServiceInstall = 'IDFEPSvc'", 
                            new Record(config.EPSDisplayName, config.EPSDescription));
                    }

                    if (string.Compare(config.DriveDisplayName, ServicesConfiguration.DefaultDriveDisplayName) != 0 ||
                        string.Compare(config.DriveDescription, ServicesConfiguration.DefaultDriveDescription) != 0)
                    {
                        dbMSI.Execute("UPDATE ServiceInstall SET DisplayName = ?, Description = ? WHERE ServiceInstall = 'IDFDWSvc'", 
                            new Record(config.DriveDisplayName, config.DriveDescription));
                    }

                    if (string.Compare(config.SMDisplayName, ServicesConfiguration.DefaultSMDisplayName) != 0 ||
                        string.Compare(config.SMDescription, ServicesConfiguration.DefaultSMDescription) != 0)
                    {
                        dbMSI.Execute("UPDATE ServiceInstall SET DisplayName = ?, Description = ? WHERE ServiceInstall = 'IDFWDSvc'", 
                            new Record(config.SMDisplayName, config.SMDescription));
                    }

                    dbMSI.Commit();
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the highest Sequence in the File table plus one: values 12, 40 and 7 give 41,
        /// and an empty table gives 1. It opens and closes its own read-only handle.
        /// </summary>
        public static int GetNextSequenceValue(string msiFullPath)
        {
            int counter = 0;

            Database db = new Database(msiFullPath, DatabaseOpenMode.ReadOnly);
            
            string query = "SELECT `Sequence` FROM `File`";

            View view = db.OpenView(query);
            view.Execute(null);

            Record row = view.Fetch();

            while (row != null)
            {
                if (row.GetInteger(1) > counter)
                {
                    counter = row.GetInteger(1);
                }

                row = view.Fetch();
            }

            view.Close();
            db.Close();

            return ++counter;
        }

        /// <summary>
        /// Returns the highest DiskId in the Media table plus one, or 1 for an empty table, using
        /// its own read-only handle.
        /// </summary>
        public static int GetNextDiskId(string msiFullPath)
        {
            int counter = 0;

            Database db = new Database(msiFullPath, DatabaseOpenMode.ReadOnly);

            string query = "SELECT `DiskId` FROM `Media`";

            View view = db.OpenView(query);
            view.Execute(null);

            Record row = view.Fetch();

            while (row != null)
            {
                if (row.GetInteger(1) > counter)
                {
                    counter = row.GetInteger(1);
                }

                row = view.Fetch();
            }

            view.Close();
            db.Close();
                        
            return ++counter;
        }

        /// <summary>
        /// Collects the name of every Property row, skipping empty names. Callers use the list to
        /// choose between UPDATE and INSERT before opening their writable handle.
        /// </summary>
        public static List<string> GetMSIProperties(string msiFullPath)
        {
            List<string> properties = new List<string>();

            string property = string.Empty;

            Database db = new Database(msiFullPath, DatabaseOpenMode.ReadOnly);

            string query = "SELECT `Property` FROM `Property`";

            View view = db.OpenView(query);
            view.Execute(null);

            Record row = view.Fetch();

            while (row != null)
            {
                property = row.GetString(1);

                if (!string.IsNullOrEmpty(property))
                {
                    properties.Add(property);
                }

                row = view.Fetch();
            }

            view.Close();
            db.Close();

            return properties;
        }
    }
}
