/*
 * Runs a Windows Forms dialog that collects an installer executable, an output path, optional
 * license and registry files, service choices, an OCR option and PostgreSQL and firewall settings,
 * then writes a customized MSI from them. The constructor sets up one file dialog that every
 * browse button shares, and creates an AdvancedOptions and a ServicesConfiguration object. Child
 * dialogs edit those two objects in place, and BuildMSI reads them later. BuildMSI checks its
 * inputs first, then runs Utility and OCR steps on the output file in a fixed order. Each step
 * reports failure through a bool and a shared error-message string, and the build stops at the
 * first step that fails. The checkbox handlers keep the Services section consistent, because the
 * monitor service depends on at least one other service.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using System.IO;

namespace EvneNo.Deployment
{
    public partial class Form1 : Form
    {
        //Non-designer variables
        internal static string DOWNLOADED_FILE = @".\EvneNoSetupOCR.exe";
        /// <summary>
        /// File name that the output browse button fills in before it opens the dialog.
        /// </summary>
        internal static string DEFAULT_MSI_NAME = "Torrotec-Custom.msi";

        /// <summary>
        /// Created once and passed by reference to every AdvancedOptionsForm, so edits made there
        /// survive between openings. The endpoint checkbox handler also writes into it, and
        /// BuildMSI hands it to LoadAdvancedOptions.
        /// </summary>
        private AdvancedOptions advancedOptions;
        /// <summary>
        /// One shared instance is edited by all three service Configure dialogs and later passed to
        /// ConfigureServices.
        /// </summary>
        private ServicesConfiguration servicesConfig;

        /// <summary>
        /// Default constructor for the form
        /// </summary>
        public Form1()
        {
            // Must run first, because every later line touches controls that it creates.
            InitializeComponent();

            // The same dialog serves the license, registry, installer and output buttons. The
            // FileOk handler moves the start folder to wherever the last accepted file lives.
            openFileDialog1.InitialDirectory = Application.StartupPath;
            openFileDialog1.FileOk += new CancelEventHandler(openFileDialog1_FileOk);

            // These objects must exist before any Configure button or the endpoint checkbox
            // handler can use them.
            advancedOptions = new AdvancedOptions();
            servicesConfig = new ServicesConfiguration();
            AddOCRDropDownOptions();
            // Overrides the designer values (5433 and 6433) with the Utility defaults. A
            // NumericUpDown throws if Value falls outside its 0 to 65535 range. If the firewall
            // default differs from the designer's checked state, its CheckedChanged handler fires
            // here and sets the IP range box's Enabled state to match.
            InitPostgreSqlInputs();
        }

        private void InitPostgreSqlInputs()
        {
            postgreSqlPortInput.Value = Utility.DefaultPostgreSqlPort;
            pgBouncerPortInput.Value = Utility.DefaultPgBouncerPort;
            configurePgBouncerFirewallCheckBox.Checked = Utility.DefaultConfigurePgBouncerFirewall;

            removeRmqCheckbox.Checked = Utility.DefaultRemoveRmq;
            removeErlangCheckbox.Checked = Utility.DefaultRemoveErlang;
        }

        private void AddOCRDropDownOptions()
        {
            // Each item pairs an enum value with its display text. Index 0 below makes AutoDetect
            // the default.
            ocrOptionComboBox.Items.Add(new OCRInstallOptionItem(
                OCRInstallOption.AutoDetect,
                "ALL (Install 2013 and Legacy. Auto Detect on client)"));
            ocrOptionComboBox.Items.Add(new OCRInstallOptionItem(
                OCRInstallOption.OCR2013,
                "OCR 2013 (Recommended. .Net 4.0 required on client)"));
            ocrOptionComboBox.Items.Add(new OCRInstallOptionItem(
                OCRInstallOption.OCRLegacy,
                "OCR LEGACY (.Net not required on client)"));
            ocrOptionComboBox.Items.Add(new OCRInstallOptionItem(
                OCRInstallOption.None,
                "NONE (If not licensed to OCR, select to reduce file size)"));

            // The box is a DropDownList with an item selected and no way for the user to clear it,
            // so BuildMSI can cast SelectedItem without a null check.
            ocrOptionComboBox.SelectedIndex = 0;
        }

        #region UI EVENT HANDLERS

        void openFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            // FileOk fires only when the user confirms a file. For example, choosing a file in one
            // folder makes the next browse, for any field, start in that folder.
            FileInfo fi = new FileInfo(openFileDialog1.FileName);
            openFileDialog1.InitialDirectory = fi.DirectoryName;
        }

        /// <summary>
        /// Downloads the client executable
        /// </summary>
        public void DownloadClientExe()
        {
            // DownloadFileAsync called from the UI thread raises its progress and completion
            // events on that thread, so the handlers can update controls directly. The client is
            // disposed in the completion handler.
            WebClient client = new WebClient();
            client.DownloadProgressChanged += client_DownloadProgressChanged;
            client.DownloadFileCompleted += client_DownloadFileCompleted;
            client.DownloadFileAsync(new Uri("https://www.vendor.example/software/EvneNoSetupOCR.exe"), DOWNLOADED_FILE);
        }

        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The build is re-enabled whenever the completed event fires; the path is filled in
            // only when the download succeeded.
            ((WebClient)sender).Dispose();
            buildMSIButton.Enabled = true;
            // A cancelled download has no Error, so the message then reads only "Download failed.
            // ".
            if (e.Error != null || e.Cancelled)
            {
                MessageBox.Show("Download failed. " + (e.Error == null ? string.Empty : e.Error.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            clientInstallerPathTextBox.Text = DOWNLOADED_FILE;
        }

        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs from 0 to 100, which matches the ProgressBar's default
            // Minimum and Maximum.
            progressPercentageLabel.Text = e.ProgressPercentage + @"%";
            downloadProgressBar.Value = e.ProgressPercentage;
            Application.DoEvents();
        }

        private void handleNumericInputEmptyText(NumericUpDown control)
        {
            // A NumericUpDown can show blank text while Value keeps the last committed number.
            // Example: the user clears "5433" and tabs away; Value is still 5433, so "5433" is
            // written back into the box.
            if (string.IsNullOrEmpty(control.Text))
            {
                control.Text = control.Value.ToString();
            }
        }

        #region UI CONTROL EVENT HANDLERS

        /// <summary>
        /// When leaving the PostgreSQL port input, if the value is empty, default it to the current value.
        ///
        /// Necessary because numeric UpDowns allow empty values, and if empty it will default the DB value
        /// to '0' and fail.
        /// </summary>
        private void postgreSqlPortInput_Leave(object sender, EventArgs e)
        {
            handleNumericInputEmptyText(postgreSqlPortInput);
        }

        /// <summary>
        /// When leaving the pgBouncer port input, if the value is empty, default it to the current value.
        ///
        /// Necessary because numeric UpDowns allow empty values, and if empty it will default the DB value
        /// to '0' and fail.
        /// </summary>
        private void pgBouncerPortInput_Leave(object sender, EventArgs e)
        {
            handleNumericInputEmptyText(pgBouncerPortInput);
        }

        /// <summary>
        /// Opens the customer portal where the client EXE can be downloaded
        /// </summary>
        private void downloadClientButton_Click(object sender, EventArgs e)
        {
            // Hands the address to the shell, which opens the default browser; nothing is
            // downloaded by this button.
            System.Diagnostics.Process.Start("https://www.vendor.example/CustomerPortal");
        }

        private void licenseFileButton_Click(object sender, EventArgs e)
        {
            // Filter, FileName and CheckFileExists are set on every browse because the shared
            // dialog keeps whatever the previous button left in them.
            openFileDialog1.Filter = @"License files|*.lic|All files|*.*";
            openFileDialog1.FileName = "evneno.lic";
            openFileDialog1.CheckFileExists = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                licenseFilePathTextBox.Text = openFileDialog1.FileName;
            }
        }

        private void registryFileButton_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = @"Registry Entries|*.reg|All files|*.*";
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.FileName = "ClientSettings.reg";

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                registryFilePathTextBox.Text = openFileDialog1.FileName;
            }
        }

        private void clientInstallerButton_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = @"Executable Files|*.exe|All files|*.*";
            openFileDialog1.FileName = "EvneNoSetup.exe";
            openFileDialog1.CheckFileExists = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                clientInstallerPathTextBox.Text = openFileDialog1.FileName;
            }
        }

        private void outputFileButton_Click(object sender, EventArgs e)
        {
            // CheckFileExists is false so that the name of an MSI that does not exist yet can be
            // accepted; the empty Filter lists all files.
            openFileDialog1.Filter = string.Empty;
            openFileDialog1.CheckFileExists = false;
            openFileDialog1.FileName = DEFAULT_MSI_NAME;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                outputFilePathTextBox.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// On file path textbox leave. Remove unwanted chars
        /// </summary>
        private void filePathTextBox_Leave(object sender, EventArgs e)
        {
            // Only TextBoxes subscribe to this handler. It strips pasted quotes: "C:\x\setup.exe"
            // with its quotes becomes C:\x\setup.exe.
            var control = sender as TextBox;
            control.Text = control.Text.Replace("\"", "");
        }

        private void configureAdvancedOptionsButton_Click(object sender, EventArgs e)
        {
            // Shown modally with this form as owner. The child writes straight into the shared
            // advancedOptions instance.
            var advancedOptionsForm = new AdvancedOptionsForm(advancedOptions);
            advancedOptionsForm.ShowDialog(this);
        }

        private void configureEPSButton_Click(object sender, EventArgs e)
        {
            ShowConfigureServiceDialog(ServiceConfigDisplayType.EPS);
        }

        private void configureDriveWatcherButton_Click(object sender, EventArgs e)
        {
            ShowConfigureServiceDialog(ServiceConfigDisplayType.DriveWatcher);
        }

        private void configureWatchdogButton_Click(object sender, EventArgs e)
        {
            ShowConfigureServiceDialog(ServiceConfigDisplayType.Watchdog);
        }

        private void ShowConfigureServiceDialog(ServiceConfigDisplayType displayType)
        {
            var form = new ServicesConfigurationForm(servicesConfig, displayType);
            form.ShowDialog(this);
        }

        private void installEndpointServiceCheckBox_CheckedChanged(object sender, EventArgs e)
        {
             // if install endpoint checkbox is unchecked, uncheck display endpoint in advanced options
            if(advancedOptions != null)
            {
                // Mirrors the checkbox into the advanced options. Unchecking also forces
                // DisplayEndpointServiceFeature off; checking again does not turn it back on.
                advancedOptions.InstallEndpointService = installEndpointServiceCheckBox.Checked;
                if(!advancedOptions.InstallEndpointService)
                {
                    advancedOptions.DisplayEndpointServiceFeature = false;
                }
            }

            // Refreshes the Configure buttons and the monitor checkbox to match the new state.
            SetServicesSectionUI();
        }

        private void installDriveWatcherServiceCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetServicesSectionUI();
        }

        private void installWatchdogServiceCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetServicesSectionUI();
        }

        private void allowedIpRangesTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            // ignore enter/carriage return so we can enter multiple values for ip ranges
            if (e.KeyCode == Keys.Enter)
            {
                // SuppressKeyPress stops the multiline box from inserting a line break, so entries
                // stay comma separated on one line.
                e.SuppressKeyPress = true;
            } 
        }

        private void configurePgBouncerFirewallCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The range box is usable only while the firewall option is on; BuildMSI also ignores
            // its text when the option is off.
            allowedIpRangesTextbox.Enabled = configurePgBouncerFirewallCheckBox.Checked;
        }

        #endregion // END: UI CONTROL EVENT HANDLERS

        #endregion // END: UI EVENT HANDLERS

        /// <summary>
        /// Toggles enabled state of controls within the Services container (parent is Endpoint Service checkbox)
        /// </summary>
        private void SetServicesSectionUI()
        {
            // Configure buttons reflect the enabled state of their corresponding checkboxes
            configureEPSButton.Enabled = installEndpointServiceCheckBox.Checked;
            // Each Configure button is enabled only while its service is selected.
            configureDriveWatcherButton.Enabled = installDriveWatcherServiceCheckBox.Checked;

            // The monitor can only run when the endpoint service or the drive watcher is selected.
            // Setting Checked to false fires the monitor's own CheckedChanged handler, which calls
            // this method again; that second pass finds nothing left to change and returns.
            // Re-enabling the checkbox later does not check it again.
            if (!installEndpointServiceCheckBox.Checked && !installDriveWatcherServiceCheckBox.Checked)
            {
                installWatchdogServiceCheckBox.Checked = false;
                installWatchdogServiceCheckBox.Enabled = false;
            }
            else
            {
                // only allow enabling the monitor if either the endpoint or drive watcher is installed
                installWatchdogServiceCheckBox.Enabled = true;
            }

            // Read after the block above, so a monitor that was just forced off also disables its
            // button.
            configureWatchdogButton.Enabled = installWatchdogServiceCheckBox.Checked;
        }

        /// <summary>
        /// Prepares the base MSI and applies selected customizations.
        /// </summary>
        private void buildMSIButton_Click(object sender, EventArgs e)
        {
            // The build runs on the UI thread. DoEvents lets the wait cursor appear before that
            // work blocks the thread.
            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            try
            {
                BuildMSI();
            }
            catch (Exception ex)
            {
                // Catches any exception from BuildMSI, for example FileInfo rejecting a path with
                // invalid characters. Ordinary validation failures return normally and show their
                // own message boxes.
                this.Cursor = Cursors.Default;
                MessageBox.Show("MSIBuilder has encountered and unexpected error.\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.Cursor = Cursors.Default;
            Application.DoEvents();
        }

        private void BuildMSI()
        {
            // assume we failed
            finishedLabel.Hide();

            // Perform validations, to fail fast!
            if (string.IsNullOrEmpty(clientInstallerPathTextBox.Text))
            {
                MessageBox.Show("Installer Exe path is empty.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // FileInfo only parses the path; Exists below checks whether the file is really there.
            var installer = new FileInfo(clientInstallerPathTextBox.Text);

            if (!installer.Exists)
            {
                MessageBox.Show("Installer does not exist.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Only this emptiness check trims the text; the raw text is what gets passed to
            // GetOutputFilePath.
            if (string.IsNullOrEmpty(outputFilePathTextBox.Text.Trim()))
            {
                MessageBox.Show("Output file path is empty", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Null means either the firewall option is off or the box holds only whitespace, which
            // the label describes as allowing all addresses. The same value is passed to
            // ConfigurePostgreSql later.
            var allowedIpRanges = configurePgBouncerFirewallCheckBox.Checked
                && !string.IsNullOrWhiteSpace(allowedIpRangesTextbox.Text)
                ? allowedIpRangesTextbox.Text.Trim()
                : null;

            bool isValidIpRanges = true;
            if(!string.IsNullOrEmpty(allowedIpRanges))
            {
                try
                {
                    // The ranges count as invalid if ParseMany returns null or throws for any
                    // reason.
                    var ipRangeList = IPRange.ParseMany(allowedIpRanges);
                    isValidIpRanges = (ipRangeList != null);
                }
                catch
                {
                    isValidIpRanges = false;
                }
            }

            if (!isValidIpRanges)
            {
                MessageBox.Show("PostgreSQL Firewall - Allowed IP ranges is invalid",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (advancedOptions != null && advancedOptions.DisableVisualC2015Update3Check)
            {
                var warningDialog = new WarningDialog("Visual C++ 2015 Redistributable Update 3 Check",
                    "You have selected to disable the Microsoft Visual C++ 2015 Redistributable Update 3 check.\nThe redistributable is required to be installed on all endpoints and can be downloaded here:",
                    "https://aka.ms/vs/17/release/vc_redist.x86.exe\nhttps://aka.ms/vs/17/release/vc_redist.x64.exe",
                    @"Do you want to continue?");

                // Only an explicit No stops the build; any other dialog result continues.
                if(warningDialog.ShowDialog(this) == DialogResult.No)
                {
                    return;
                }
            }

            // The final path comes from both the installer's full path and the raw output text, so
            // it may differ from what the box shows.
            var outputFile = new FileInfo(Utility.GetOutputFilePath(installer.FullName, outputFilePathTextBox.Text));
            if (outputFile.Exists)
            {
                var result = MessageBox.Show(
                    string.Format(
                        @"Output file [{0}] already exists. The file will be overwritten if you continue. Do you want to continue?",
                        outputFile.Name), "Output file exists", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (result == DialogResult.Yes)
                {
                    // The existing file is removed as soon as the user agrees, before any build
                    // step runs.
                    outputFile.Delete();
                }
                else
                {
                    // cancel processing
                    return;
                }
            }

            // This one string is passed by ref to every step, and the step that fails fills it in
            // for the message box.
            string errorMsg = string.Empty;

            // Copy the MSI template, insert the installer, and apply the currently selected options
            if (!Utility.CreateBaseMSI(installer.FullName, outputFile.FullName, ref errorMsg))
            {
                MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Application.DoEvents();
            OCRInstallOptionItem ocrOption;
            // The box only ever holds OCRInstallOptionItem objects, so the cast always succeeds.
            ocrOption = (OCRInstallOptionItem)ocrOptionComboBox.SelectedItem;

            // How the cases map: OCR2013 calls only ProcessKeepOCRNetOnly; OCRLegacy calls
            // RemoveOCRFiles with true; None calls it with false and then with true; AutoDetect
            // removes nothing.
            if (ocrOption.Option == OCRInstallOption.OCR2013)
            {
                if (!OCR.ProcessKeepOCRNetOnly(outputFile.FullName, ref errorMsg))
                {
                    MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else
            {
                // Delete files under the OCRLegacy OR OCR2013 directory, as we don't plan to use them
                if (ocrOption.Option == OCRInstallOption.None || ocrOption.Option == OCRInstallOption.OCR2013)
                {
                    if (!OCR.RemoveOCRFiles(outputFile.FullName, ref errorMsg, false))
                    {
                        MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                if (ocrOption.Option == OCRInstallOption.None || ocrOption.Option == OCRInstallOption.OCRLegacy)
                {
                    if (!OCR.RemoveOCRFiles(outputFile.FullName, ref errorMsg, true))
                    {
                        MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }

            Application.DoEvents();

            // An empty path skips this step. A non-empty path must point to an existing file, or
            // the build stops before anything is imported.
            if (!string.IsNullOrEmpty(registryFilePathTextBox.Text))
            {
                var registrySettings = new FileInfo(registryFilePathTextBox.Text);
                if (!registrySettings.Exists)
                {
                    MessageBox.Show("Registry entries file does not exist: " + registrySettings.FullName, "Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (!Utility.LoadRegestrySettings(registrySettings.FullName, outputFile.FullName, ref errorMsg))
                {
                    MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            Application.DoEvents();

            // Same rule as the registry file: an empty path is skipped, and a missing file stops
            // the build.
            if (!string.IsNullOrEmpty(licenseFilePathTextBox.Text))
            {
                var licenseFile = new FileInfo(licenseFilePathTextBox.Text);
                if (!licenseFile.Exists)
                {
                    MessageBox.Show("License file does not exist: " + licenseFile.Name, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!Utility.LoadLicenseFile(licenseFile.FullName, outputFile.FullName, ref errorMsg))
                {
                    MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            Application.DoEvents();

            // services installed property needs to be set first so that advanced options can set the properties of the
            // correct service (Endpoint or McAfee etal)
            if (!Utility.SetServicesProperties(outputFile.FullName,
                installEndpointServiceCheckBox.Checked,
                installDriveWatcherServiceCheckBox.Checked,
                installWatchdogServiceCheckBox.Checked,
                ref errorMsg))
            {
                MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Application.DoEvents();

            // Runs after SetServicesProperties, following the order the comment above requires.
            if (!Utility.LoadAdvancedOptions(outputFile.FullName, advancedOptions, ref errorMsg))
            {
                MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Application.DoEvents();

            // Receives the endpoint flag along with the configuration shared by all three service
            // dialogs.
            if (!Utility.ConfigureServices(outputFile.FullName, installEndpointServiceCheckBox.Checked, servicesConfig, ref errorMsg))
            {
                MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Application.DoEvents();

            // Both inputs are limited to 0 through 65535, so converting them to int cannot
            // overflow.
            if (!Utility.ConfigurePostgreSql(
                outputFile.FullName,
                Convert.ToInt32(postgreSqlPortInput.Value),
                Convert.ToInt32(pgBouncerPortInput.Value),
                removeRmqCheckbox.Checked,
                removeErlangCheckbox.Checked,
                configurePgBouncerFirewallCheckBox.Checked,
                allowedIpRanges,
                ref errorMsg))
            {
                MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            
            Application.DoEvents();

            // Update UI to reflect success
            finishedLabel.Show();

            // Lets the Finished label paint before the click handler restores the cursor.
            Application.DoEvents();
        }

        /// <summary>
        /// ComboBox item that stores an OCR option. The box displays each item through ToString,
        /// which returns Display.
        /// </summary>
        private class OCRInstallOptionItem
        {
            public OCRInstallOption Option { get; set; }
            public string Display { get; set; }

            public OCRInstallOptionItem(OCRInstallOption option, string display)
            {
                Display = display;
                Option = option;
            }

            public override string ToString()
            {
                return Display;
            }
        }
    }
}
