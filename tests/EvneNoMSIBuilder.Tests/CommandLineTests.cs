/*
 * Runs the builder executable end to end against sample setup programs and checks the resulting
 * MSI database, its tables, properties, embedded streams and cabinets, plus the exit code and log
 * text. Each test gets its own working folder, builds through Builder with the chosen switches,
 * then reads the package back through Property, Row, Rows, Streams and CabinetEntries, where a row
 * is an array of column strings in table order. Two tests call OCR.ProcessKeepOCRNetOnly and
 * SharePoint.RemoveSharePointFiles directly on a package to check what they leave behind.
 */
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Xunit;
using static EvneNo.Deployment.Tests.TestSupport;

namespace EvneNo.Deployment.Tests
{
    /// <summary>
    /// The command-line jobs, each run as "mono EvneNoMSIBuilder.exe -installer X -output Y ...".
    /// </summary>
    public class CommandLineTests
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test gets a fresh folder and
        /// the output, log and zip files never carry over between tests.
        /// </summary>
        private readonly string work = NewFolder();

        private string Out
        {
            get { return Path.Combine(work, "out.msi"); }
        }

        private Run Build(string setup, params string[] more)
        {
            // The fixed arguments always include -quiet, so the builder's messages go to the log
            // file that run.Log returns; extra switches follow in order.
            Run run = Builder(work, new[] { "-installer", setup, "-output", Out, "-quiet" }.Concat(more).ToArray());
            // The log is passed as the assertion message so a failed build shows the builder's own
            // text; tests that expect a failure call Builder directly instead.
            Assert.True(run.ExitCode == 0, run.Log);
            return run;
        }

        /// <summary>
        /// Each entry holds the ASCII text "content of " plus its name, so its size is 11 plus the
        /// name length, as the expected FileSize columns below rely on.
        /// </summary>
        private string Zip(string name, params string[] files)
        {
            string zip = Path.Combine(work, name);
            using (var archive = new ZipFile())
            {
                foreach (string file in files)
                {
                    archive.AddEntry(file, Encoding.ASCII.GetBytes("content of " + file));
                }
                archive.Save(zip);
            }
            return zip;
        }

        [Fact]
        public void InstallerAndOutputBuildThePackageWithServicesOn()
        {
            Run run = Build(SetupOCR);

            Assert.Contains("Creating MSI: " + Out, run.Log);
            Assert.Contains("MSI created successfully", run.Log);
            // A plain build with no service switches must leave both service properties at 1.
            Assert.Equal("1", Property(Out, "INSTALLIDFSERVICE"));
            Assert.Equal("1", Property(Out, "INSTALLWATCHDOGSERVICE"));
            Assert.NotNull(Row(Out, "Component", "OCR"));
            // The package is written to Out, and the intermediate EvneNoSetupOCR.msi must not be
            // left in the working folder.
            Assert.False(File.Exists(Path.Combine(work, "EvneNoSetupOCR.msi")));
        }

        [Fact]
        public void SetupExtractsIntoAWorkingFolderWithASpace()
        {
            string spaced = Path.Combine(work, "with space");
            Directory.CreateDirectory(spaced);

            // Builder's first argument is the working folder, so this run extracts the setup into
            // a path that contains a space.
            Run run = Builder(spaced, "-installer", Setup, "-output", Out, "-quiet");

            Assert.True(run.ExitCode == 0, run.Log);
            Assert.Equal("1", Property(Out, "INSTALLIDFSERVICE"));
        }

        [Fact]
        public void ExistingOutputIsReplacedAndBareNameLandsBesideSetup()
        {
            string setupDir = NewFolder();
            File.Copy(Setup, Path.Combine(setupDir, "EvneNoSetup.exe"));
            // The setup copy needs the stub folder beside it and execute permission, or the
            // builder cannot run it from its new location.
            Command("cp", "-r \"" + Path.Combine(Repo, "stubs", "setup") + "\" \"" + setupDir + "\"");
            Command("chmod", "+x \"" + Path.Combine(setupDir, "EvneNoSetup.exe") + "\"");
            string bare = Path.Combine(setupDir, "Custom.msi");
            File.WriteAllText(bare, "old");

            // The output is a bare file name, and the expected path shows it resolves beside the
            // setup, not in the working folder.
            Run run = Builder(work, "-installer", Path.Combine(setupDir, "EvneNoSetup.exe"), "-output", "Custom.msi", "-quiet");

            Assert.Equal(0, run.ExitCode);
            // The old text file at that path must be reported as replaced and must end up as a
            // valid package with the property set.
            Assert.Contains("Replacing MSI: " + bare, run.Log);
            Assert.Equal("1", Property(bare, "INSTALLIDFSERVICE"));
        }

        [Theory]
        [InlineData(3, "Argument [Output] is required.", "-installer", "SETUP")]
        [InlineData(1, "Invalid Argument: [-bogus]", "-installer", "SETUP", "-bogus")]
        [InlineData(1, "Argument [-output] requires a file path", "-installer", "SETUP", "-output")]
        [InlineData(2, "Invalid file path [missing.exe] for argument [-installer]", "-installer", "missing.exe", "-output", "o.msi")]
        [InlineData(4, "Output file name must have \".msi\" extension.", "-installer", "SETUP", "-output", "OUT.txt")]
        public void BadArgumentsGiveTheirExitCodeAndMessage(int exitCode, string message, params string[] args)
        {
            // SETUP becomes the real setup path, and OUT.txt is moved into the working folder so
            // the final check would catch a stray file written there.
            args = args.Select(a => a == "SETUP" ? Setup : a == "OUT.txt" ? Path.Combine(work, a) : a).ToArray();

            // -quiet goes first so every case writes to the log; the cases show exit code 3 for a
            // missing output, 1 for an unknown switch, 2 for a bad installer path and 4 for a
            // wrong extension.
            Run run = Builder(work, new[] { "-quiet" }.Concat(args).ToArray());

            Assert.Equal(exitCode, run.ExitCode);
            Assert.Contains(message, run.Log);
            Assert.Contains("Failed to create MSI. Exit Code " + exitCode, run.Log);
            // None of the failures may leave any .msi in the working folder.
            Assert.Empty(Directory.GetFiles(work, "*.msi"));
        }

        [Fact]
        public void QuietWritesTheLogAndOtherwiseTheTerminal()
        {
            // --QUIET is accepted as the quiet switch, so nothing reaches standard output and the
            // message goes to the log.
            Run quiet = Builder(work, "-bogus", "--QUIET");
            Assert.Equal("", quiet.Output);
            Assert.Contains("Invalid Argument: [-bogus]", quiet.Log);

            // The log from the quiet run is deleted first so the null check below proves the
            // non-quiet run writes no log.
            File.Delete(Path.Combine(work, "EvneNoMSIBuilder.log"));
            Run loud = Builder(work, "-bogus");
            Assert.Equal(1, loud.ExitCode);
            Assert.Contains("Invalid Argument: [-bogus]", loud.Output);
            Assert.Contains("Press any key to exit...", loud.Output);
            Assert.Null(loud.Log);
        }

        [Theory]
        [InlineData("-noocr", false, true)]
        [InlineData("-noocrnet", true, false)]
        [InlineData("-noocr -noocrnet", false, false)]
        public void NoOcrSwitchesRemoveTheirModule(string switches, bool keepsOcr, bool keepsOcrNet)
        {
            // Splitting on spaces lets one case pass both switches as separate arguments.
            Build(SetupOCR, switches.Split(' '));

            Assert.Equal(keepsOcr, Row(Out, "Component", "OCR") != null);
            Assert.Equal(keepsOcr, Streams(Out).Contains("ocr.cab"));
            // In the OCR setup each module ships two files, so a kept module has exactly two File
            // rows whose Component_ column names it, and a removed one has none.
            Assert.Equal(keepsOcr ? 2 : 0, Rows(Out, "File").Count(r => r[1] == "OCR"));
            Assert.Equal(keepsOcrNet ? 2 : 0, Rows(Out, "File").Count(r => r[1] == "OCRNet"));
            Assert.Equal(keepsOcrNet, Row(Out, "Component", "OCRNet") != null);
            Assert.Equal(keepsOcrNet, Streams(Out).Contains("ocrnet.cab"));
            Assert.Equal(keepsOcrNet, Row(Out, "Directory", "OCRNet") != null);
        }

        [Fact]
        public void KeepingOcrNetOnlyFailsWithoutChangeWhenItsCabinetIsMissing()
        {
            Command(SetupOCR, "/msidir=" + work);
            string msi = Path.Combine(work, "EvneNoSetupOCR.msi");
            // Transact mode is needed so that Commit writes the deleted ocrnet.cab stream back
            // into the package.
            using (var db = new Microsoft.Deployment.WindowsInstaller.Database(msi, Microsoft.Deployment.WindowsInstaller.DatabaseOpenMode.Transact))
            {
                db.Execute("DELETE FROM _Streams WHERE Name = 'ocrnet.cab'");
                db.Commit();
            }
            // A copy left in the working folder by an earlier failed run
            File.WriteAllText(Path.Combine(work, "ocrnet.cab"), "stale");
            // The current directory is set to the working folder, where the stale ocrnet.cab sits,
            // and is restored in finally because it is process-wide and would affect later tests.
            string oldDirectory = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(work);
            try
            {
                string error = null;
                // The call must report failure even with that stale file present.
                Assert.False(OCR.ProcessKeepOCRNetOnly(msi, ref error));
            }
            finally
            {
                Directory.SetCurrentDirectory(oldDirectory);
            }

            // After the failed call the package must be unchanged: the OCR cabinet stream and OCR
            // component are still there.
            Assert.Contains("ocr.cab", Streams(msi));
            Assert.DoesNotContain("ocrnet.cab", Streams(msi));
            Assert.NotNull(Row(msi, "Component", "OCR"));
        }

        [Fact]
        public void RegSettingsBecomeRegistryRows()
        {
            string reg = Path.Combine(work, "settings.reg");
            // Written as UTF-16 with CRLF line endings; the Blob line continues onto the next with
            // a trailing backslash.
            File.WriteAllText(reg, string.Join("\r\n",
                "Windows Registry Editor Version 5.00",
                "",
                @"[HKEY_LOCAL_MACHINE\SOFTWARE\EvneNo\Endpoint]",
                "\"Server\"=\"console.local\"",
                "\"Tag\"=\"#1\"",
                "\"Port\"=dword:0000000a",
                "\"Blob\"=hex:01,ff,\\",
                "  10",
                "@=\"C:\\\\Data\"",
                "",
                @"[HKEY_CURRENT_USER\Software\EvneNo\Client]",
                "\"List\"=hex(7):61,00,00,00,62,00,00,00,00,00",
                "\"Path\"=hex(2):25,00,54,00,25,00,00,00",
                @"[HKEY_CLASSES_ROOT\.idf]",
                "@=\"skipped\"",
                ""), Encoding.Unicode);

            Build(Setup, "-regsettings", reg);

            // Skip(1) drops the generated Registry key, leaving Root, Key, Name, Value and
            // Component_; both lists are sorted so row order does not matter.
            var rows = Rows(Out, "Registry").Select(r => string.Join("|", r.Skip(1))).ToList();
            Assert.Equal(new[]
            {
                @"2|Software\[ShortAppNameForReg]\Endpoint|Server|console.local|MainHKLMItems",
                @"2|Software\[ShortAppNameForReg]\Endpoint|Tag|##1|MainHKLMItems",
                @"2|Software\[ShortAppNameForReg]\Endpoint|Port|#10|MainHKLMItems",
                @"2|Software\[ShortAppNameForReg]\Endpoint|Blob|#x01ff10|MainHKLMItems",
                @"2|Software\[ShortAppNameForReg]\Endpoint||C:\Data|MainHKLMItems",
                @"1|Software\[ShortAppNameForReg]\Client|List|a[~]b|MainHKCUItems",
                @"1|Software\[ShortAppNameForReg]\Client|Path|#%%T%|MainHKCUItems",
            }.OrderBy(s => s), rows.OrderBy(s => s));
        }

        [Fact]
        public void SixtyFourBitRegistryFileIsRefused()
        {
            string reg = Path.Combine(work, "settings64.reg");
            // A key under Wow6432Node marks the file as a 64-bit export, which the builder
            // rejects.
            File.WriteAllText(reg, "REGEDIT4\r\n\r\n[HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\EvneNo]\r\n\"A\"=\"b\"\r\n");

            Run run = Builder(work, "-installer", Setup, "-output", Out, "-regsettings", reg, "-quiet");

            Assert.Equal(4, run.ExitCode);
            Assert.Contains("Please rebuild the msi using the 32 bit registry file.", run.Log);
            // The expected result is no Registry rows in Out.
            Assert.Empty(Rows(Out, "Registry"));
        }

        [Fact]
        public void LicenseGoesInItsOwnCabinet()
        {
            string lic = Path.Combine(work, "customer.lic");
            File.WriteAllText(lic, "licence text");

            Build(Setup, "-license", lic);

            // The file size 12 is the length of "licence text", the short and long names become
            // idf.lic|evneno.lic, and the file takes sequence 2.
            Assert.Equal(new[] { "IDFLIC", "MainExecutable", "idf.lic|evneno.lic", "12", "", "", "512", "2" }, Row(Out, "File", "IDFLIC"));
            // The license gets disk 2 with last sequence 2 in an embedded lic.cab, and that
            // cabinet is not left in the working folder.
            Assert.Equal(new[] { "2", "2", "Disk 2", "#lic.cab", "", "" }, Row(Out, "Media", "2"));
            Assert.Equal(new[] { "IDFLIC" }, CabinetEntries(Out, "lic.cab"));
            Assert.False(File.Exists(Path.Combine(work, "lic.cab")));
        }

        [Fact]
        public void OcrFilesAddTheMissingComponents()
        {
            // The OCR zip holds two files and the OCRNet zip one, so sequences run 2 to 3 for OCR
            // and 4 for OCRNet.
            Build(Setup, "-ocrfiles", Zip("ocr.zip", "a.dll", "LongerName.dat"), "-ocrnetfiles", Zip("ocrnet.zip", "n.dll"));

            Assert.Equal(new[] { "OCR", "{7B9FA388-A6FD-4366-9288-5073FC28564E}", "OCR", "0", "", "" }, Row(Out, "Component", "OCR"));
            Assert.Equal(new[] { "OCRNet", "INSTALLDIR", "OCR.Net" }, Row(Out, "Directory", "OCRNet"));
            Assert.Equal(new[] { "OCRDir", "OCR", "", "OCR", "2" }, Row(Out, "RemoveFile", "OCRDir"));
            Assert.Contains(Rows(Out, "FeatureComponents"), r => r[0] == "MainProgram" && r[1] == "OCRNet");
            // LongerName.dat does not fit a short name, so it gets Longer~1.dat; its size 25 is 11
            // plus 14 characters.
            string[] longer = Rows(Out, "File").Single(r => r[2] == "Longer~1.dat|LongerName.dat");
            Assert.Equal(new[] { "OCR", "25", "", "", "512" }, new[] { longer[1], longer[3], longer[4], longer[5], longer[6] });
            // Disk 2 ends at sequence 3 with ocr.cab and disk 3 at 4 with ocrnet.cab, matching one
            // cabinet per added module.
            Assert.Equal(new[] { "2", "3", "Disk 2", "#ocr.cab", "", "" }, Row(Out, "Media", "2"));
            Assert.Equal(new[] { "3", "4", "Disk 3", "#ocrnet.cab", "", "" }, Row(Out, "Media", "3"));
            Assert.Equal(new[] { "IDFOCR0", "IDFOCR1" }, CabinetEntries(Out, "ocr.cab").OrderBy(n => n));
            // The temporary OCRTemp extraction folder must be gone after the build.
            Assert.False(Directory.Exists(Path.Combine(work, "OCRTemp")));
        }

        [Fact]
        public void NoOcrWinsOverOcrFilesAndAPresentModuleIsKept()
        {
            // The OCR setup already contains OCRNet, so the given OCRNet zip must not replace it,
            // and -noocr still drops OCR even though OCR files are supplied.
            Build(SetupOCR, "-noocr", "-ocrfiles", Zip("ocr.zip", "a.dll"), "-ocrnetfiles", Zip("ocrnet.zip", "n.dll"));

            Assert.Null(Row(Out, "Component", "OCR"));
            // The two original OCRNet files remain under their existing keys, and n.dll from the
            // zip is not added.
            Assert.Equal(new[] { "IDFOCRNet0", "IDFOCRNet1" }, Rows(Out, "File").Where(r => r[1] == "OCRNet").Select(r => r[0]).OrderBy(n => n));
            Assert.DoesNotContain(Rows(Out, "File"), r => r[2] == "n.dll");
        }

        [Fact]
        public void SharePointFilesAreAddedAndCanBeRemoved()
        {
            Build(Setup, "-sharepointfiles", Zip("sp.zip", "sp.wsp", "spb.dll"));

            string[] wsp = Rows(Out, "File").Single(r => r[2] == "sp.wsp|sp.wsp");
            // Size 17 is 11 plus the 6 characters of sp.wsp, and a name that already fits stays
            // unchanged on both sides of the bar.
            Assert.Equal(new[] { "SharePoint", "17", "", "", "512" }, new[] { wsp[1], wsp[3], wsp[4], wsp[5], wsp[6] });
            Assert.Equal(new[] { "SharePoint", "INSTALLDIR", "SharePoint" }, Row(Out, "Directory", "SharePoint"));
            Assert.Equal(new[] { "IDFSharePoint0", "IDFSharePoint1" }, CabinetEntries(Out, "sharepoint.cab").OrderBy(n => n));

            string error = null;
            // The removal runs directly on the built package, with the error text as the failure
            // message.
            Assert.True(SharePoint.RemoveSharePointFiles(Out, ref error), error);

            Assert.Null(Row(Out, "Component", "SharePoint"));
            Assert.DoesNotContain(Rows(Out, "File"), r => r[1] == "SharePoint");
            // Removal drops the SharePoint media row, RemoveFile row and cabinet stream, yet the
            // main component must survive.
            Assert.Null(Row(Out, "Media", "2"));
            Assert.Null(Row(Out, "RemoveFile", "SharePointDir"));
            Assert.DoesNotContain("sharepoint.cab", Streams(Out));
            Assert.NotNull(Row(Out, "Component", "MainExecutable"));
        }

        [Theory]
        [InlineData("-nosms", "1", "1", "0")]
        [InlineData("-noeps -noews", "0", "1200", "0")]
        [InlineData("-noews", "1", "1200", "1")]
        public void ServiceSwitchesTurnServicesOff(string switches, string eps, string watcherLevel, string monitor)
        {
            // Columns checked are the service properties, the watcher feature's Level (index 5)
            // and the watchdog property.
            Build(Setup, switches.Split(' '));

            Assert.Equal(eps, Property(Out, "INSTALLIDFSERVICE"));
            Assert.Equal(eps, Property(Out, "SHOWIDFSERVICEFEATURE"));
            Assert.Equal(watcherLevel, Row(Out, "Feature", "IDFEndpointWatcherServiceInstall")[5]);
            Assert.Equal(monitor, Property(Out, "INSTALLWATCHDOGSERVICE"));
        }

        /// <summary>
        /// Each call rewrites the same options.xml, wrapping the body in an AdvancedOptions root.
        /// </summary>
        private string Options(string body)
        {
            string xml = Path.Combine(work, "options.xml");
            File.WriteAllText(xml, "<AdvancedOptions>" + body + "</AdvancedOptions>");
            return xml;
        }

        [Fact]
        public void AdvancedOptionsAreApplied()
        {
            string extra = Path.Combine(work, "ReadMeFirst.txt");
            File.WriteAllText(extra, "extra");
            string json = Path.Combine(work, "notes.json");
            File.WriteAllText(json, "{}");
            string xml = Options(
                "<InstallerUIOptions><InstallationMode>DisableTypical</InstallationMode>" +
                "<UninstallUserSettings>ForceRemoval</UninstallUserSettings><LicenseAgree>true</LicenseAgree></InstallerUIOptions>" +
                "<Shortcuts><AddDesktopShortcuts>false</AddDesktopShortcuts><AddHelpStartMenuShortcut>false</AddHelpStartMenuShortcut></Shortcuts>" +
                "<WindowsIntegration><AddOutlookIntegration>true</AddOutlookIntegration><SuppressNet4Prompt>true</SuppressNet4Prompt></WindowsIntegration>" +
                "<LaunchOptions><LaunchIDFAfterInstall>ForceLaunch</LaunchIDFAfterInstall>" +
                "<ApplyCommandLineOptions>InitialLaunchAndShortcuts</ApplyCommandLineOptions><JobMode>true</JobMode></LaunchOptions>" +
                "<AdditionalFiles><File>" + extra + "</File><File>" + json + "</File></AdditionalFiles>" +
                "<Upgrade><MergeAdminRegSettingsOnUpgrade>true</MergeAdminRegSettingsOnUpgrade></Upgrade>");

            Run run = Build(Setup, "-advanced", xml);

            Assert.Contains("Option: Force launch will open the application even with silent installs.", run.Log);
            // Index 4 of a Component row is its Condition, so "0" keeps desktop shortcuts from
            // installing.
            Assert.Equal("0", Row(Out, "Component", "DesktopShortcuts")[4]);
            Assert.Equal("1000", Row(Out, "Feature", "Desktop")[5]);
            Assert.Null(Row(Out, "Shortcut", "startmenuhelp"));
            // Index 5 of a Shortcut row is its Arguments, and index 3 of a CustomAction row is its
            // Target; JobMode with InitialLaunchAndShortcuts puts /jobmode in both.
            Assert.Equal("/jobmode", Row(Out, "Shortcut", "startmenuIDF")[5]);
            Assert.Equal("/jobmode", Row(Out, "CustomAction", "LaunchFile")[3]);
            Assert.Equal("1", Row(Out, "Feature", "MicrosoftOutlook")[5]);
            Assert.Equal("1", Row(Out, "Feature", "AppIntegration")[5]);
            Assert.Equal("0", Property(Out, "ASKABOUTDOTNET"));
            Assert.Equal("1", Property(Out, "LAUNCHONEXIT"));
            Assert.Equal("1", Property(Out, "DISABLETYPICALINSTALL"));
            Assert.Equal("1", Property(Out, "FULLCLEANUP"));
            Assert.Equal("1", Property(Out, "MergeAdminRegSettingsOnUpgrade"));
            Assert.Equal("Yes", Property(Out, "IAgree"));
            // The extra file gets a short name ReadMe~1.txt and size 5 for "extra", while
            // notes.json keeps notes.jso as its short name.
            Assert.Equal(new[] { "ADLFILE0", "MainExecutable", "ReadMe~1.txt|ReadMeFirst.txt", "5", "", "", "512", "2" }, Row(Out, "File", "ADLFILE0"));
            Assert.Equal("notes.jso|notes.json", Row(Out, "File", "ADLFILE1")[2]);
            Assert.Equal(new[] { "ADLFILE0", "ADLFILE1" }, CabinetEntries(Out, "adl.cab").OrderBy(n => n));
        }

        [Theory]
        [InlineData("<Shortcuts><AddDesktopShortcuts>yes</AddDesktopShortcuts></Shortcuts>", "Configuration error: Invalid value for [AddDesktopShortcuts].")]
        [InlineData("<LaunchOptions><ApplyCommandLineOptions>Always</ApplyCommandLineOptions></LaunchOptions>", "Configuration error: Invalid value for [ApplyCommandLineOptions].")]
        [InlineData("<AdditionalFiles><File>/nowhere/x.txt</File></AdditionalFiles>", "Configuration error: AdditionalFiles - File does not exist [/nowhere/x.txt].")]
        [InlineData("<LaunchOptions><JobMode>true</JobMode></LaunchOptions>", "cannot be true when ApplyCommandLineOptions is 'DoNotApply'")]
        public void BadAdvancedOptionsStopBeforeThePackageIsMade(string body, string message)
        {
            // Every bad option must end with exit code 4 and no output package.
            Run run = Builder(work, "-installer", Setup, "-output", Out, "-advanced", Options(body), "-quiet");

            Assert.Equal(4, run.ExitCode);
            Assert.Contains(message, run.Log);
            Assert.False(File.Exists(Out));
        }

        [Fact]
        public void NoEpsMakesTheServiceFeatureDisplayInvalid()
        {
            string xml = Options("<InstallerUIOptions><DisplayEndpointServiceFeature>true</DisplayEndpointServiceFeature></InstallerUIOptions>");

            // -noeps disables the endpoint service, so asking to display its feature is a
            // configuration error with exit code 4.
            Run run = Builder(work, "-installer", Setup, "-output", Out, "-advanced", xml, "-noeps", "-quiet");

            Assert.Equal(4, run.ExitCode);
            Assert.Contains("DisplayEndpointServiceFeature can only be true when installing the endpoint service.", run.Log);
        }
    }
}
