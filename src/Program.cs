/*
 * Runs a deployment tool either as a Windows Forms GUI, when started with no arguments, or as a
 * command-line MSI builder. On the command line, ProcessCommandLine first scans for the quiet
 * switch, which sends all status output to the log instead of an allocated console.
 * LoadCommandList then parses and validates every switch into the shared commandList. CreateMSI
 * reads that list through FindOption to decide which build steps run. The resulting ExitCode is
 * passed by Main to Environment.Exit as the process exit code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace EvneNo.Deployment
{
    static class Program
    {
        /// <summary>
        /// Lets a GUI-subsystem process get a console window for command-line runs; paired with
        /// FreeConsole at the end of ProcessCommandLine, and skipped entirely in quiet mode.
        /// </summary>
        [DllImport("kernel32.dll",
            EntryPoint = "AllocConsole",
            SetLastError = true,
            CharSet = CharSet.Auto,
            CallingConvention = CallingConvention.StdCall)]
        private static extern bool AllocConsole();

        [DllImport("kernel32.dll",
          EntryPoint = "FreeConsole",
          SetLastError = true,
          CharSet = CharSet.Auto,
          CallingConvention = CallingConvention.StdCall)]
        private static extern bool FreeConsole();

        /// <summary>
        /// Each value becomes the process exit code through Main; for example, omitting the Output
        /// switch exits with 3.
        /// </summary>
        public enum ExitCode
        {
            Success = 0,
            InvalidArgument = 1,
            InvalidFile = 2,
            MissingParameter = 3,
            Error = 4
        }

        /// <summary>
        /// Filled by LoadCommandList and read only through FindOption. Quiet is never added to it,
        /// so quiet mode is known only through quietMode.
        /// </summary>
        private static List<CommandOption> commandList = new List<CommandOption>();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            ExitCode ec = ExitCode.Success;
            // Any argument at all selects command-line mode. The GUI path leaves ec at Success, so
            // closing the form exits with 0.
            if (args.Length > 0)
            {
                ec = ProcessCommandLine(args);
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Form1());
            }

            Environment.Exit((int)ec);
        }

        /// <summary>
        /// Must be settled before anything is printed so PrintStatusMessage picks the log or the
        /// console consistently for the whole run.
        /// </summary>
        private static bool quietMode = false;
        private static ExitCode ProcessCommandLine(string[] args)
        {
            //set quiet mode if specified
            foreach (string sArg in args)
            {
                // Quiet is found in a separate pre-pass because it may appear anywhere in args,
                // yet messages from LoadCommandList must already reach the right sink. Replace
                // strips every dash, so "-quiet", "--Quiet" and "qui-et" all match,
                // case-insensitively.
                if (string.Compare(sArg.Replace("-", ""), CommandSwitchType.Quiet.ToString(), true) == 0)
                {
                    quietMode = true;
                    // Written once per quiet run, before any logged message.
                    Logger.WriteTimeStamp();
                    break;
                }
            }

            if (!quietMode)
            {
                //allow a console window to be opened
                AllocConsole();
            }

            // Parse and validation errors are reported inside LoadCommandList. CreateMSI runs only
            // when every switch parsed and both required switches are present.
            ExitCode ec = LoadCommandList(args);

            if (ec == ExitCode.Success)
            {
                try
                {
                    ec = CreateMSI();
                }
                catch (Exception ex)
                {
                    // CreateMSI catches its own exceptions; this outer catch turns anything that
                    // still escapes into ExitCode.Error.
                    ec = ExitCode.Error;
                    PrintStatusMessage("Error: " + ex.Message);
                }
            }

            if (ec == ExitCode.Success)
            {
                PrintStatusMessage("MSI created successfully");
            }
            else
            {
                // Example: a missing Output switch prints "Failed to create MSI. Exit Code 3 -
                // MissingParameter".
                PrintStatusMessage(string.Format("Failed to create MSI. Exit Code {0} - {1}", (int)ec, ec));
            }

            if (!quietMode)
            {
                Console.WriteLine("Press any key to exit...");
                // ReadLine returns on Enter, which keeps the console open so messages can be read
                // before FreeConsole detaches it.
                Console.ReadLine();
                FreeConsole();
            }

            return ec;
        }

        /// <summary>
        /// Walks args left to right. Each switch becomes a CommandOption chosen by the mapping
        /// table, and a file-path switch consumes the following argument. Parsing stops at the
        /// first bad switch or path. Required switches are checked only after the whole list is
        /// parsed; every missing one is reported, but the single code returned is MissingParameter.
        /// </summary>
        private static ExitCode LoadCommandList(string[] args)
        {
            PrintStatusMessage("Validating command arguments");
            Dictionary<CommandSwitchType, Type> mappings = LoadCommandMappings();

            for (int i = 0; i < args.Length; i++)
            {
                string cmd = args[i];
                object enumObj = null;
                try
                {
                    // A dash-stripped switch name is matched to the enum, ignoring case; any parse
                    // failure leaves enumObj null, and it or a number that names no switch becomes
                    // InvalidArgument.
                    enumObj = Enum.Parse(typeof(CommandSwitchType), cmd.Replace("-", ""), true);
                }
                catch { }

                // Enum.Parse also accepts numeric text such as "99"; IsDefined rejects any number
                // that names no member.
                if (enumObj == null || !Enum.IsDefined(typeof(CommandSwitchType), enumObj))
                {
                    PrintStatusMessage(string.Format("Invalid Argument: [{0}]", cmd));
                    return ExitCode.InvalidArgument;
                }

                // A fresh option is created for each occurrence, so a switch given twice is stored
                // twice and FindOption returns the first. The indexer throws KeyNotFoundException
                // for a defined switch that has no entry in the mapping.
                object objOption = Activator.CreateInstance(mappings[(CommandSwitchType)enumObj]);
                (objOption as CommandOption).CommandSwitch = (CommandSwitchType)enumObj;

                if (objOption is FilePathCommandOption)
                {
                    // The next argument is taken as the path, so "-Installer setup.exe" uses two
                    // slots. A path that begins with a dash is never parsed as a switch.
                    i++;
                    if (i >= args.Length)
                    {
                        PrintStatusMessage(string.Format("Argument [{0}] requires a file path", cmd));
                        // A path switch in last position returns InvalidArgument, not
                        // MissingParameter.
                        return ExitCode.InvalidArgument;
                    }

                    FilePathCommandOption option = objOption as FilePathCommandOption;
                    option.FilePath = args[i];
                    
                    //Only do the file exists validation if this is not the output file
                    //The output file doesn't have to exist 
                    bool isOutput = option.CommandSwitch == CommandSwitchType.Output;
                    if (!option.FilePathIsValid(isOutput))
                    {
                        PrintStatusMessage(string.Format("Invalid file path [{0}] for argument [{1}]", option.FilePath, cmd));
                        return ExitCode.InvalidFile;
                    }

                    commandList.Add(option);
                }
                else
                {
                    CommandOption option = objOption as CommandOption;
                    
                    // Quiet was already applied in the pre-pass, so it is left out of the list.
                    if (option.CommandSwitch != CommandSwitchType.Quiet)
                    {
                        commandList.Add(option);
                    }
                }
            }

            //See if any required ones are missing
            List<CommandSwitchType> requiredSwitches = new List<CommandSwitchType>();
            // Installer and Output must be present because CreateMSI dereferences both lookups
            // without null checks.
            requiredSwitches.Add(CommandSwitchType.Installer);
            requiredSwitches.Add(CommandSwitchType.Output);

            ExitCode ec = ExitCode.Success;
            foreach (CommandSwitchType rs in requiredSwitches)
            {
                if (FindOption(rs) == null)
                {
                    ec = ExitCode.MissingParameter;
                    PrintStatusMessage(string.Format("Argument [{0}] is required.", rs.ToString()));
                }
            }

            return ec;
        }

        /// <summary>
        /// Decides the argument shape of each switch. Entries mapped to FilePathCommandOption
        /// consume the next argument as a path, and CommandOption entries are bare flags. A switch
        /// without an entry makes LoadCommandList throw on the dictionary lookup.
        /// </summary>
        private static Dictionary<CommandSwitchType, Type> LoadCommandMappings()
        {
            return new Dictionary<CommandSwitchType, Type>
            {
                { CommandSwitchType.Advanced, typeof(FilePathCommandOption)}
                ,{ CommandSwitchType.Installer, typeof(FilePathCommandOption)}
                ,{ CommandSwitchType.Output, typeof(FilePathCommandOption)}
                ,{ CommandSwitchType.OCRFiles, typeof(FilePathCommandOption)}
                ,{ CommandSwitchType.OCRNetFiles , typeof(FilePathCommandOption)}
                ,{ CommandSwitchType.License, typeof(FilePathCommandOption)}
                ,{ CommandSwitchType.RegSettings, typeof(FilePathCommandOption)}
                ,{ CommandSwitchType.NoOCR, typeof(CommandOption)}
                ,{ CommandSwitchType.NoOCRNet, typeof(CommandOption)}
                ,{ CommandSwitchType.NoEPS, typeof(CommandOption)}
                ,{ CommandSwitchType.EPS, typeof(CommandOption)}
                ,{ CommandSwitchType.Quiet, typeof(CommandOption)}
                ,{ CommandSwitchType.NoEWS, typeof(CommandOption)}
                ,{ CommandSwitchType.NoSMS, typeof(CommandOption)}
                ,{ CommandSwitchType.SharepointFiles , typeof(FilePathCommandOption)}
                
            };

        }

        /// <summary>
        /// Linear search that returns the first match or null. Null means the switch was not given,
        /// and every optional step in CreateMSI is gated on that.
        /// </summary>
        private static CommandOption FindOption(CommandSwitchType switchType)
        {

            foreach (CommandOption option in commandList)
            {
                if (option.CommandSwitch == switchType)
                {
                    return option;
                }
            }

            return null;
        }

        /// <summary>
        /// Print message to console or log file
        /// </summary>
        /// <param name="message">Message to display</param>
        private static void PrintStatusMessage(string message)
        {
            // quietMode is set only in the pre-pass of ProcessCommandLine; until then, and in the
            // GUI path, messages go to the console.
            if (quietMode)
            {
                Logger.Writeline(message);
            }
            else
            {
                Console.WriteLine(message);
            }
        }

        /// <summary>
        /// Builds the MSI in a fixed order. It loads advanced options, creates the base MSI from
        /// the installer, removes OCR files, then adds registry settings, the license, OCR, OCR.Net
        /// and SharePoint files. Finally it sets service properties and applies the advanced
        /// options. Every step after creation edits the file at foMSI.FilePath, and the first
        /// failure returns ExitCode.Error with its message printed.
        /// </summary>
        private static ExitCode CreateMSI()
        {
            try
            {
                string error = string.Empty;


                AdvancedOptions ao = null;
                FilePathCommandOption foAO = (FilePathCommandOption)FindOption(CommandSwitchType.Advanced);
                if (foAO != null)
                {
                    // The advanced configuration is read before any MSI work, so a bad file fails
                    // before the output is touched. epsValid is true only when NoEPS was not
                    // given.
                    bool epsValid = FindOption(CommandSwitchType.NoEPS) == null;
                    if (!AdvancedOptions.FromConfiguration(foAO.FilePath, epsValid, ref error, out ao))
                    {
                        PrintStatusMessage(error);
                        return ExitCode.Error;
                    }
                }


                FilePathCommandOption foInstaller = (FilePathCommandOption)FindOption(CommandSwitchType.Installer);
                FilePathCommandOption foMSI = (FilePathCommandOption)FindOption(CommandSwitchType.Output);
                // The output path is replaced by the computed one, and every later step uses this
                // updated value.
                foMSI.FilePath = Utility.GetOutputFilePath(foInstaller.FilePath, foMSI.FilePath);

                string action = "Creating";
                // When the check passes, the existing file is deleted before the base MSI is
                // created, and the message reports "Replacing".
                if (foMSI.FilePathIsValid(false))
                {
                    action = "Replacing";
                    System.IO.File.Delete(foMSI.FilePath);
                }
                PrintStatusMessage(string.Format("{0} MSI: {1}", action, foMSI.FilePath));
                if (!Utility.CreateBaseMSI(foInstaller.FilePath, foMSI.FilePath, ref error))
                {
                    PrintStatusMessage("Error: " + error);
                    return ExitCode.Error;
                }


                CommandOption optNoOCR = FindOption(CommandSwitchType.NoOCR);
                CommandOption optNoOCRNet = FindOption(CommandSwitchType.NoOCRNet);


                //keep only the OCR.Net files when just OCR is excluded
                bool keepOCRNetOnly = optNoOCRNet == null && optNoOCR != null;

                // Example: NoOCR alone makes keepOCRNetOnly true, so there is one
                // ProcessKeepOCRNetOnly call. NoOCR with NoOCRNet takes the else branch and calls
                // RemoveOCRFiles twice, first with false and then with true. NoOCRNet alone runs
                // only the second removal.
                if (keepOCRNetOnly)
                {
                    PrintStatusMessage("Removing OCR files");
                    if (!OCR.ProcessKeepOCRNetOnly(foMSI.FilePath, ref error))
                    {
                        PrintStatusMessage("Error: " + error);
                        return ExitCode.Error;
                    }
                }
                else
                {

                    //remove OCR files
                    if (optNoOCR != null)
                    {
                        PrintStatusMessage("Removing OCR files");
                        if (!OCR.RemoveOCRFiles(foMSI.FilePath, ref error, false))
                        {
                            PrintStatusMessage("Error: " + error);
                            return ExitCode.Error;
                        }
                    }

                    //remove OCRNet files
                    if (optNoOCRNet != null)
                    {
                        PrintStatusMessage("Removing OCR.Net files");
                        if (!OCR.RemoveOCRFiles(foMSI.FilePath, ref error, true))
                        {
                            PrintStatusMessage("Error: " + error);
                            return ExitCode.Error;
                        }
                    }
                }

                //load settings into registry tables
                FilePathCommandOption foRegistrySettings = (FilePathCommandOption)FindOption(CommandSwitchType.RegSettings);
                if (foRegistrySettings != null)
                {
                    PrintStatusMessage("Adding registry settings");
                    if (!Utility.LoadRegestrySettings(foRegistrySettings.FilePath, foMSI.FilePath, ref error))
                    {
                        PrintStatusMessage("Error: " + error);
                        return ExitCode.Error;
                    }
                }

                //add license file
                FilePathCommandOption foLicense = (FilePathCommandOption)FindOption(CommandSwitchType.License);
                if (foLicense != null)
                {

                    PrintStatusMessage("Adding license file");
                    if (!Utility.LoadLicenseFile(foLicense.FilePath, foMSI.FilePath, ref error))
                    {
                        PrintStatusMessage("Error: " + error);
                        return ExitCode.Error;
                    }

                }

                //add OCR files
                FilePathCommandOption foOCRFile = (FilePathCommandOption)FindOption(CommandSwitchType.OCRFiles);
                // Adding OCR files is skipped whenever NoOCR was given, even if an OCRFiles path
                // was also supplied.
                if (optNoOCR == null && foOCRFile != null)
                {
                    PrintStatusMessage("Adding OCR files");
                    if (!OCR.AddOCRFiles(foMSI.FilePath, foOCRFile.FilePath, ref error, false))
                    {
                        PrintStatusMessage("Error: " + error);
                        return ExitCode.Error;
                    }
                }

                //add OCRNet files
                FilePathCommandOption foOCRNetFile = (FilePathCommandOption)FindOption(CommandSwitchType.OCRNetFiles);
                // Likewise, NoOCRNet suppresses OCRNetFiles even when a path was supplied.
                if (optNoOCRNet == null && foOCRNetFile != null)
                {
                    PrintStatusMessage("Adding OCR.Net files");
                    if (!OCR.AddOCRFiles(foMSI.FilePath, foOCRNetFile.FilePath, ref error, true))
                    {
                        PrintStatusMessage("Error: " + error);
                        return ExitCode.Error;
                    }
                }

                //add Sharepoint files
                FilePathCommandOption foSPFile = (FilePathCommandOption)FindOption(CommandSwitchType.SharepointFiles);
                if (foSPFile != null)
                {
                    PrintStatusMessage("Adding SharePoint files");
                    if (!SharePoint.AddSharePointFiles(foMSI.FilePath, foSPFile.FilePath, ref error, true))
                    {
                        PrintStatusMessage("Error: " + error);
                        return ExitCode.Error;
                    }
                }

                //Service Processing
                CommandOption optNoEPS = FindOption(CommandSwitchType.NoEPS);
                CommandOption optNoEWS = FindOption(CommandSwitchType.NoEWS);
                CommandOption optNoSMS = FindOption(CommandSwitchType.NoSMS);
                PrintStatusMessage("Configuring services");
                // Each flag is true when its matching No switch was absent, so with none of NoEPS,
                // NoEWS or NoSMS given, all three flags are true.
                if (!Utility.SetServicesProperties(foMSI.FilePath, optNoEPS == null, optNoEWS == null, optNoSMS == null, ref error))
                {
                    PrintStatusMessage("Error: " + error);
                    return ExitCode.Error;
                }

                //load any advanced options from the XML file
                if (ao != null)
                {
                    PrintStatusMessage("Configuring advanced options");

                    if (!Utility.LoadAdvancedOptions(foMSI.FilePath, ao, ref error))
                    {
                        PrintStatusMessage("Error: " + error);
                        return ExitCode.Error;
                    }

                    if (ao.LaunchOnExit)
                    {
                        PrintStatusMessage("Option: Force launch will open the application even with silent installs.");
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception from a step, including an IO failure from File.Delete, becomes
                // ExitCode.Error with its message printed.
                PrintStatusMessage("Error: " + ex.Message);
                return ExitCode.Error;
            }

            return ExitCode.Success;

        }

    }
}
