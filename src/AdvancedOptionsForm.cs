/*
 * Edits a set of installer options in a modal dialog without touching the caller's instance until
 * the user confirms. The constructor copies the given options into a private working instance and
 * shows that copy in the controls. While the dialog is open, two things change the pending state:
 * the controls, and the application integration sub-dialog, which writes straight into the working
 * instance. On OK the controls are read back into the working instance, which is then validated,
 * and only a passing instance is copied over the caller's. The order is fixed: fill the
 * drop-downs, load the controls, then read them back on OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EvneNo.Deployment
{
    /// <summary>
    /// Dialog for the advanced options that Utility.LoadAdvancedOptions writes into the MSI. The
    /// dialog edits a working copy of the options it was given; on OK the copy is validated and,
    /// when it passes, copied back into the given instance. Cancel leaves the given instance
    /// untouched, including any application integration changes made through the sub-dialog.
    /// </summary>
    public class AdvancedOptionsForm : System.Windows.Forms.Form
    {
        #region Fields

        /// <summary>
        /// The instance owned by the caller. It is written only by a successful OK.
        /// </summary>
        private readonly AdvancedOptions options;

        /// <summary>
        /// The pending values. The application integration sub-dialog writes here, and OK fills
        /// the rest from the controls before validating.
        /// </summary>
        private readonly AdvancedOptions workingOptions;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// A null argument throws a NullReferenceException in CopyOptions at its first read of
        /// source, before any control is filled.
        /// </summary>
        public AdvancedOptionsForm(AdvancedOptions options)
        {
            InitializeComponent();

            this.options = options;
            workingOptions = new AdvancedOptions();
            // The working copy is the only instance that the controls, the sub-dialog and Validate
            // see, so the caller's object stays as given while the dialog is open.
            CopyOptions(options, workingOptions);

            // The drop-down items are the enum values themselves, in declaration order, so the
            // selected item maps straight back to the option.
            applyCommandLineComboBox.Items.AddRange(new object[] {
                ApplyCommandLineOptions.DoNotApply,
                ApplyCommandLineOptions.InitialLaunchOnly,
                ApplyCommandLineOptions.ShortcutsOnly,
                ApplyCommandLineOptions.InitialLaunchAndShortcuts });
            // The lists are filled before LoadControls because setting SelectedItem to a value
            // that is not yet in Items leaves the combo box with no selection.
            userSettingsComboBox.Items.AddRange(new object[] {
                UserSettingsModes.Default,
                UserSettingsModes.ForceRemoval,
                UserSettingsModes.ForceSave });
            installationModeComboBox.Items.AddRange(new object[] {
                InstallationModes.Default,
                InstallationModes.DisableCustom,
                InstallationModes.DisableTypical });

            // Must run after the three AddRange calls, since LoadControls picks drop-down entries
            // by value from those lists.
            LoadControls(workingOptions);
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Shows the given values in the controls. The two flag pairs become one drop-down each;
        /// if both flags of a pair are set (a state Validate rejects), the first one wins.
        /// </summary>
        private void LoadControls(AdvancedOptions source)
        {
            idfStartMenuShortcutCheckBox.Checked = source.IDFStartMenuShortcut;
            passwordVaultStartMenuShortcutCheckBox.Checked = source.PasswordVaultStartMenuShortcut;
            helpStartMenuShortcutCheckBox.Checked = source.HelpStartMenuShortcut;
            desktopShortcutsCheckBox.Checked = source.DesktopShortcuts;

            fileAssociationsCheckBox.Checked = source.FileAssociations;
            explorerIntegrationCheckBox.Checked = source.ExplorerIntegration;
            explorerIntegrationClassificationCheckBox.Checked = source.ExplorerIntegrationClassification;

            launchOnExitCheckBox.Checked = source.LaunchOnExit;
            // Boxed enum values compare by value, so this finds the matching item. A value outside
            // the four listed leaves no selection, and ReadControls then stores DoNotApply.
            applyCommandLineComboBox.SelectedItem = source.ApplyCommandLineTo;
            jobModeCheckBox.Checked = source.JobModeCommandLine;
            passwordVaultCommandLineCheckBox.Checked = source.PasswordVaultCommandLine;
            configurationFileCheckBox.Checked = source.ConfigurationFileCommandLine;
            // A null path is shown as empty, so after OK ReadControls stores an empty string
            // rather than null for it.
            configurationFilePathTextBox.Text = source.ConfigurationFilePath ?? string.Empty;

            // Example: ForceUserSettingsRemoval and ForceUserSettingsSave both true selects
            // ForceRemoval. An untouched OK then writes Removal true and Save false, so Validate
            // never sees the conflicting pair.
            if (source.ForceUserSettingsRemoval)
            {
                userSettingsComboBox.SelectedItem = UserSettingsModes.ForceRemoval;
            }
            else if (source.ForceUserSettingsSave)
            {
                userSettingsComboBox.SelectedItem = UserSettingsModes.ForceSave;
            }
            else
            {
                userSettingsComboBox.SelectedItem = UserSettingsModes.Default;
            }

            // Same precedence as the user settings pair. DisableCustomInstall wins when both flags
            // are set, and OK turns the pair into DisableCustom only.
            if (source.DisableCustomInstall)
            {
                installationModeComboBox.SelectedItem = InstallationModes.DisableCustom;
            }
            else if (source.DisableTypicalInstall)
            {
                installationModeComboBox.SelectedItem = InstallationModes.DisableTypical;
            }
            else
            {
                installationModeComboBox.SelectedItem = InstallationModes.Default;
            }

            suppressUICheckBox.Checked = source.SuppressUI;
            displayEndpointServiceFeatureCheckBox.Checked = source.DisplayEndpointServiceFeature;
            disableVisualC2015CheckBox.Checked = source.DisableVisualC2015Update3Check;
            licenseAgreeCheckBox.Checked = source.LicenseAgree;
            mergeAdminRegSettingsCheckBox.Checked = source.MergeAdminRegSettingsOnUpgrade;

            // Clearing first keeps repeated loads from stacking duplicate entries.
            additionalFilesListBox.Items.Clear();
            if (source.AdditionalFilesList != null)
            {
                foreach (var file in source.AdditionalFilesList)
                {
                    // The list box holds the AdditionalFileInfo objects themselves, not strings,
                    // because ReadControls casts each item back to that type.
                    additionalFilesListBox.Items.Add(file);
                }
            }
        }

        /// <summary>
        /// Writes the control values into target. The application integration values and the
        /// options without a control (StartMenuShortcuts, InstallEndpointService) are not touched.
        /// </summary>
        private void ReadControls(AdvancedOptions target)
        {
            // Every control is read unconditionally, so whatever the controls show at OK time
            // replaces the working values.
            target.IDFStartMenuShortcut = idfStartMenuShortcutCheckBox.Checked;
            target.PasswordVaultStartMenuShortcut = passwordVaultStartMenuShortcutCheckBox.Checked;
            target.HelpStartMenuShortcut = helpStartMenuShortcutCheckBox.Checked;
            target.DesktopShortcuts = desktopShortcutsCheckBox.Checked;

            target.FileAssociations = fileAssociationsCheckBox.Checked;
            target.ExplorerIntegration = explorerIntegrationCheckBox.Checked;
            target.ExplorerIntegrationClassification = explorerIntegrationClassificationCheckBox.Checked;

            target.LaunchOnExit = launchOnExitCheckBox.Checked;
            // The type test covers a combo box with no selection (SelectedItem is null). That case
            // becomes DoNotApply instead of failing the cast.
            target.ApplyCommandLineTo = applyCommandLineComboBox.SelectedItem is ApplyCommandLineOptions
                ? (ApplyCommandLineOptions)applyCommandLineComboBox.SelectedItem
                : ApplyCommandLineOptions.DoNotApply;
            target.JobModeCommandLine = jobModeCheckBox.Checked;
            target.PasswordVaultCommandLine = passwordVaultCommandLineCheckBox.Checked;
            target.ConfigurationFileCommandLine = configurationFileCheckBox.Checked;
            target.ConfigurationFilePath = configurationFilePathTextBox.Text;

            // With no selection this falls back to Default, and the two flags below both become
            // false.
            var userSettingsMode = userSettingsComboBox.SelectedItem is UserSettingsModes
                ? (UserSettingsModes)userSettingsComboBox.SelectedItem
                : UserSettingsModes.Default;
            // Each drop-down value sets at most one flag of the pair. ForceRemoval gives (true,
            // false), ForceSave gives (false, true), Default gives (false, false).
            target.ForceUserSettingsRemoval = (userSettingsMode == UserSettingsModes.ForceRemoval);
            target.ForceUserSettingsSave = (userSettingsMode == UserSettingsModes.ForceSave);

            var installationMode = installationModeComboBox.SelectedItem is InstallationModes
                ? (InstallationModes)installationModeComboBox.SelectedItem
                : InstallationModes.Default;
            // Same mapping as the user settings pair. DisableCustom gives (true, false),
            // DisableTypical gives (false, true), Default clears both.
            target.DisableCustomInstall = (installationMode == InstallationModes.DisableCustom);
            target.DisableTypicalInstall = (installationMode == InstallationModes.DisableTypical);

            target.SuppressUI = suppressUICheckBox.Checked;
            target.DisplayEndpointServiceFeature = displayEndpointServiceFeatureCheckBox.Checked;
            target.DisableVisualC2015Update3Check = disableVisualC2015CheckBox.Checked;
            target.LicenseAgree = licenseAgreeCheckBox.Checked;
            target.MergeAdminRegSettingsOnUpgrade = mergeAdminRegSettingsCheckBox.Checked;

            // A new list is built on every OK, so entries removed in the list box drop out and the
            // list held by the previous instance is not modified.
            var files = new List<AdvancedOptions.AdditionalFileInfo>();
            foreach (var item in additionalFilesListBox.Items)
            {
                // The cast holds because items enter the list box only through LoadControls and
                // addFileButton_Click, and both add AdditionalFileInfo objects.
                files.Add((AdvancedOptions.AdditionalFileInfo)item);
            }
            target.AdditionalFilesList = files;
        }

        /// <summary>
        /// Copies every option from source to target. The additional files get a new list, so
        /// later edits of one instance's list do not show up in the other.
        /// </summary>
        private static void CopyOptions(AdvancedOptions source, AdvancedOptions target)
        {
            // A null list in source becomes an empty list in target. After one round trip through
            // this dialog the caller never gets null here.
            target.AdditionalFilesList = source.AdditionalFilesList == null
                ? new List<AdvancedOptions.AdditionalFileInfo>()
                : new List<AdvancedOptions.AdditionalFileInfo>(source.AdditionalFilesList);
            // The options that have no control are copied here so that an OK does not reset them.
            // StartMenuShortcuts and InstallEndpointService pass through unchanged.
            target.StartMenuShortcuts = source.StartMenuShortcuts;
            target.IDFStartMenuShortcut = source.IDFStartMenuShortcut;
            target.PasswordVaultStartMenuShortcut = source.PasswordVaultStartMenuShortcut;
            target.HelpStartMenuShortcut = source.HelpStartMenuShortcut;
            target.DesktopShortcuts = source.DesktopShortcuts;
            target.LaunchOnExit = source.LaunchOnExit;
            target.ApplyCommandLineTo = source.ApplyCommandLineTo;
            target.JobModeCommandLine = source.JobModeCommandLine;
            target.PasswordVaultCommandLine = source.PasswordVaultCommandLine;
            target.ConfigurationFileCommandLine = source.ConfigurationFileCommandLine;
            target.ConfigurationFilePath = source.ConfigurationFilePath;
            target.ForceUserSettingsRemoval = source.ForceUserSettingsRemoval;
            target.ForceUserSettingsSave = source.ForceUserSettingsSave;
            target.SuppressUI = source.SuppressUI;
            target.DisableTypicalInstall = source.DisableTypicalInstall;
            target.DisableCustomInstall = source.DisableCustomInstall;
            target.DisplayEndpointServiceFeature = source.DisplayEndpointServiceFeature;
            target.DisableVisualC2015Update3Check = source.DisableVisualC2015Update3Check;
            target.FileAssociations = source.FileAssociations;
            target.ExplorerIntegration = source.ExplorerIntegration;
            target.ExplorerIntegrationClassification = source.ExplorerIntegrationClassification;
            // These four values change only through the sub-dialog, and reach the caller only via
            // this copy on OK.
            target.OfficeIntegration = source.OfficeIntegration;
            target.OutlookIntegration = source.OutlookIntegration;
            target.AcrobatIntegration = source.AcrobatIntegration;
            target.SuppressNET4Prompt = source.SuppressNET4Prompt;
            target.MergeAdminRegSettingsOnUpgrade = source.MergeAdminRegSettingsOnUpgrade;
            target.LicenseAgree = source.LicenseAgree;
            target.InstallEndpointService = source.InstallEndpointService;
        }

        /// <summary>
        /// Opens the application integration dialog on the pending values and keeps its result
        /// only on OK. The result stays pending until this dialog's own OK.
        /// </summary>
        private void manageAppIntegrationButton_Click(object sender, EventArgs e)
        {
            // The sub-dialog is seeded from the working instance, so reopening it shows choices
            // accepted earlier in this session rather than the caller's originals.
            using (var appIntegrationForm = new ManageAppIntegrationForm(
                workingOptions.OutlookIntegration,
                workingOptions.OfficeIntegration,
                workingOptions.AcrobatIntegration,
                workingOptions.SuppressNET4Prompt))
            {
                // Any other result, including closing the sub-dialog, keeps the previous pending
                // values.
                if (appIntegrationForm.ShowDialog(this) == DialogResult.OK)
                {
                    workingOptions.OutlookIntegration = appIntegrationForm.OutlookIntegration;
                    workingOptions.OfficeIntegration = appIntegrationForm.OfficeIntegration;
                    workingOptions.AcrobatIntegration = appIntegrationForm.AcrobatIntegration;
                    workingOptions.SuppressNET4Prompt = appIntegrationForm.SuppressNET4Prompt;
                }
            }
        }

        /// <summary>
        /// Adds the chosen file as an AdditionalFileInfo built from its FileInfo. The same path can
        /// be added more than once, giving two entries.
        /// </summary>
        private void addFileButton_Click(object sender, EventArgs e)
        {
            // CheckFileExists is set on this dialog, so OK only comes back with a path to an
            // existing file.
            if (addFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                additionalFilesListBox.Items.Add(
                    new AdvancedOptions.AdditionalFileInfo(new FileInfo(addFileDialog.FileName)));
            }
        }

        private void removeFileButton_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so pressing Remove with no selection
            // does nothing.
            if (additionalFilesListBox.SelectedIndex >= 0)
            {
                additionalFilesListBox.Items.RemoveAt(additionalFilesListBox.SelectedIndex);
            }
        }

        /// <summary>
        /// OK handler. The pending values are validated first; on failure the message is shown
        /// and the dialog stays open with nothing copied. On success every value is copied into
        /// the caller's instance and the dialog closes with OK.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Reading the controls first means Validate sees the control values together with the
            // sub-dialog values already stored in the working instance.
            ReadControls(workingOptions);

            string errorMessage = string.Empty;
            // Validate reports its reason through the ref string, which starts out empty.
            if (!workingOptions.Validate(ref errorMessage))
            {
                MessageBox.Show(this, errorMessage, "Advanced Options", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The working instance keeps the values just read, and the next OK reads the
                // controls again, so a correction in the controls replaces them.
                return;
            }

            // The caller gets a fresh AdditionalFilesList here. Later edits of that list do not
            // reach the working instance.
            CopyOptions(workingOptions, options);
            // Setting DialogResult on a dialog shown modally is what hands OK back to the caller
            // of ShowDialog.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion Private Methods

        #region Windows Forms Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed components are released on an explicit dispose. The base class disposes
            // the child controls.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.shortcutsGroupBox = new System.Windows.Forms.GroupBox();
            this.idfStartMenuShortcutCheckBox = new System.Windows.Forms.CheckBox();
            this.passwordVaultStartMenuShortcutCheckBox = new System.Windows.Forms.CheckBox();
            this.helpStartMenuShortcutCheckBox = new System.Windows.Forms.CheckBox();
            this.desktopShortcutsCheckBox = new System.Windows.Forms.CheckBox();
            this.windowsIntegrationGroupBox = new System.Windows.Forms.GroupBox();
            this.fileAssociationsCheckBox = new System.Windows.Forms.CheckBox();
            this.explorerIntegrationCheckBox = new System.Windows.Forms.CheckBox();
            this.explorerIntegrationClassificationCheckBox = new System.Windows.Forms.CheckBox();
            this.manageAppIntegrationButton = new System.Windows.Forms.Button();
            this.installerUIGroupBox = new System.Windows.Forms.GroupBox();
            this.userSettingsLabel = new System.Windows.Forms.Label();
            this.userSettingsComboBox = new System.Windows.Forms.ComboBox();
            this.installationModeLabel = new System.Windows.Forms.Label();
            this.installationModeComboBox = new System.Windows.Forms.ComboBox();
            this.suppressUICheckBox = new System.Windows.Forms.CheckBox();
            this.displayEndpointServiceFeatureCheckBox = new System.Windows.Forms.CheckBox();
            this.disableVisualC2015CheckBox = new System.Windows.Forms.CheckBox();
            this.licenseAgreeCheckBox = new System.Windows.Forms.CheckBox();
            this.launchOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.launchOnExitCheckBox = new System.Windows.Forms.CheckBox();
            this.applyCommandLineLabel = new System.Windows.Forms.Label();
            this.applyCommandLineComboBox = new System.Windows.Forms.ComboBox();
            this.jobModeCheckBox = new System.Windows.Forms.CheckBox();
            this.passwordVaultCommandLineCheckBox = new System.Windows.Forms.CheckBox();
            this.configurationFileCheckBox = new System.Windows.Forms.CheckBox();
            this.configurationFilePathTextBox = new System.Windows.Forms.TextBox();
            this.upgradeGroupBox = new System.Windows.Forms.GroupBox();
            this.mergeAdminRegSettingsCheckBox = new System.Windows.Forms.CheckBox();
            this.additionalFilesGroupBox = new System.Windows.Forms.GroupBox();
            this.additionalFilesListBox = new System.Windows.Forms.ListBox();
            this.addFileButton = new System.Windows.Forms.Button();
            this.removeFileButton = new System.Windows.Forms.Button();
            this.addFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.shortcutsGroupBox.SuspendLayout();
            this.windowsIntegrationGroupBox.SuspendLayout();
            this.installerUIGroupBox.SuspendLayout();
            this.launchOptionsGroupBox.SuspendLayout();
            this.upgradeGroupBox.SuspendLayout();
            this.additionalFilesGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // shortcutsGroupBox
            // 
            this.shortcutsGroupBox.Controls.Add(this.idfStartMenuShortcutCheckBox);
            this.shortcutsGroupBox.Controls.Add(this.passwordVaultStartMenuShortcutCheckBox);
            this.shortcutsGroupBox.Controls.Add(this.helpStartMenuShortcutCheckBox);
            this.shortcutsGroupBox.Controls.Add(this.desktopShortcutsCheckBox);
            this.shortcutsGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.shortcutsGroupBox.Location = new System.Drawing.Point(12, 12);
            this.shortcutsGroupBox.Name = "shortcutsGroupBox";
            this.shortcutsGroupBox.Size = new System.Drawing.Size(290, 116);
            this.shortcutsGroupBox.TabIndex = 0;
            this.shortcutsGroupBox.TabStop = false;
            this.shortcutsGroupBox.Text = "Shortcuts";
            // 
            // idfStartMenuShortcutCheckBox
            // 
            this.idfStartMenuShortcutCheckBox.AutoSize = true;
            this.idfStartMenuShortcutCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.idfStartMenuShortcutCheckBox.Location = new System.Drawing.Point(12, 20);
            this.idfStartMenuShortcutCheckBox.Name = "idfStartMenuShortcutCheckBox";
            this.idfStartMenuShortcutCheckBox.Size = new System.Drawing.Size(139, 17);
            this.idfStartMenuShortcutCheckBox.TabIndex = 0;
            this.idfStartMenuShortcutCheckBox.Text = "IDF start menu shortcut";
            this.idfStartMenuShortcutCheckBox.UseVisualStyleBackColor = true;
            // 
            // passwordVaultStartMenuShortcutCheckBox
            // 
            this.passwordVaultStartMenuShortcutCheckBox.AutoSize = true;
            this.passwordVaultStartMenuShortcutCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.passwordVaultStartMenuShortcutCheckBox.Location = new System.Drawing.Point(12, 43);
            this.passwordVaultStartMenuShortcutCheckBox.Name = "passwordVaultStartMenuShortcutCheckBox";
            this.passwordVaultStartMenuShortcutCheckBox.Size = new System.Drawing.Size(192, 17);
            this.passwordVaultStartMenuShortcutCheckBox.TabIndex = 1;
            this.passwordVaultStartMenuShortcutCheckBox.Text = "Password vault start menu shortcut";
            this.passwordVaultStartMenuShortcutCheckBox.UseVisualStyleBackColor = true;
            // 
            // helpStartMenuShortcutCheckBox
            // 
            this.helpStartMenuShortcutCheckBox.AutoSize = true;
            this.helpStartMenuShortcutCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpStartMenuShortcutCheckBox.Location = new System.Drawing.Point(12, 66);
            this.helpStartMenuShortcutCheckBox.Name = "helpStartMenuShortcutCheckBox";
            this.helpStartMenuShortcutCheckBox.Size = new System.Drawing.Size(142, 17);
            this.helpStartMenuShortcutCheckBox.TabIndex = 2;
            this.helpStartMenuShortcutCheckBox.Text = "Help start menu shortcut";
            this.helpStartMenuShortcutCheckBox.UseVisualStyleBackColor = true;
            // 
            // desktopShortcutsCheckBox
            // 
            this.desktopShortcutsCheckBox.AutoSize = true;
            this.desktopShortcutsCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.desktopShortcutsCheckBox.Location = new System.Drawing.Point(12, 89);
            this.desktopShortcutsCheckBox.Name = "desktopShortcutsCheckBox";
            this.desktopShortcutsCheckBox.Size = new System.Drawing.Size(110, 17);
            this.desktopShortcutsCheckBox.TabIndex = 3;
            this.desktopShortcutsCheckBox.Text = "Desktop shortcuts";
            this.desktopShortcutsCheckBox.UseVisualStyleBackColor = true;
            // 
            // windowsIntegrationGroupBox
            // 
            this.windowsIntegrationGroupBox.Controls.Add(this.fileAssociationsCheckBox);
            this.windowsIntegrationGroupBox.Controls.Add(this.explorerIntegrationCheckBox);
            this.windowsIntegrationGroupBox.Controls.Add(this.explorerIntegrationClassificationCheckBox);
            this.windowsIntegrationGroupBox.Controls.Add(this.manageAppIntegrationButton);
            this.windowsIntegrationGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowsIntegrationGroupBox.Location = new System.Drawing.Point(12, 134);
            this.windowsIntegrationGroupBox.Name = "windowsIntegrationGroupBox";
            this.windowsIntegrationGroupBox.Size = new System.Drawing.Size(290, 120);
            this.windowsIntegrationGroupBox.TabIndex = 1;
            this.windowsIntegrationGroupBox.TabStop = false;
            this.windowsIntegrationGroupBox.Text = "Windows Integration";
            // 
            // fileAssociationsCheckBox
            // 
            this.fileAssociationsCheckBox.AutoSize = true;
            this.fileAssociationsCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileAssociationsCheckBox.Location = new System.Drawing.Point(12, 20);
            this.fileAssociationsCheckBox.Name = "fileAssociationsCheckBox";
            this.fileAssociationsCheckBox.Size = new System.Drawing.Size(104, 17);
            this.fileAssociationsCheckBox.TabIndex = 0;
            this.fileAssociationsCheckBox.Text = "File associations";
            this.fileAssociationsCheckBox.UseVisualStyleBackColor = true;
            // 
            // explorerIntegrationCheckBox
            // 
            this.explorerIntegrationCheckBox.AutoSize = true;
            this.explorerIntegrationCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.explorerIntegrationCheckBox.Location = new System.Drawing.Point(12, 43);
            this.explorerIntegrationCheckBox.Name = "explorerIntegrationCheckBox";
            this.explorerIntegrationCheckBox.Size = new System.Drawing.Size(116, 17);
            this.explorerIntegrationCheckBox.TabIndex = 1;
            this.explorerIntegrationCheckBox.Text = "Explorer integration";
            this.explorerIntegrationCheckBox.UseVisualStyleBackColor = true;
            // 
            // explorerIntegrationClassificationCheckBox
            // 
            this.explorerIntegrationClassificationCheckBox.AutoSize = true;
            this.explorerIntegrationClassificationCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.explorerIntegrationClassificationCheckBox.Location = new System.Drawing.Point(12, 66);
            this.explorerIntegrationClassificationCheckBox.Name = "explorerIntegrationClassificationCheckBox";
            this.explorerIntegrationClassificationCheckBox.Size = new System.Drawing.Size(180, 17);
            this.explorerIntegrationClassificationCheckBox.TabIndex = 2;
            this.explorerIntegrationClassificationCheckBox.Text = "Explorer integration classification";
            this.explorerIntegrationClassificationCheckBox.UseVisualStyleBackColor = true;
            // 
            // manageAppIntegrationButton
            // 
            this.manageAppIntegrationButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.manageAppIntegrationButton.Location = new System.Drawing.Point(12, 89);
            this.manageAppIntegrationButton.Name = "manageAppIntegrationButton";
            this.manageAppIntegrationButton.Size = new System.Drawing.Size(200, 23);
            this.manageAppIntegrationButton.TabIndex = 3;
            this.manageAppIntegrationButton.Text = "Manage Application Integration...";
            this.manageAppIntegrationButton.UseVisualStyleBackColor = true;
            this.manageAppIntegrationButton.Click += new System.EventHandler(this.manageAppIntegrationButton_Click);
            // 
            // installerUIGroupBox
            // 
            this.installerUIGroupBox.Controls.Add(this.userSettingsLabel);
            this.installerUIGroupBox.Controls.Add(this.userSettingsComboBox);
            this.installerUIGroupBox.Controls.Add(this.installationModeLabel);
            this.installerUIGroupBox.Controls.Add(this.installationModeComboBox);
            this.installerUIGroupBox.Controls.Add(this.suppressUICheckBox);
            this.installerUIGroupBox.Controls.Add(this.displayEndpointServiceFeatureCheckBox);
            this.installerUIGroupBox.Controls.Add(this.disableVisualC2015CheckBox);
            this.installerUIGroupBox.Controls.Add(this.licenseAgreeCheckBox);
            this.installerUIGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.installerUIGroupBox.Location = new System.Drawing.Point(12, 260);
            this.installerUIGroupBox.Name = "installerUIGroupBox";
            this.installerUIGroupBox.Size = new System.Drawing.Size(290, 174);
            this.installerUIGroupBox.TabIndex = 2;
            this.installerUIGroupBox.TabStop = false;
            this.installerUIGroupBox.Text = "Installer UI Options";
            // 
            // userSettingsLabel
            // 
            this.userSettingsLabel.AutoSize = true;
            this.userSettingsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.userSettingsLabel.Location = new System.Drawing.Point(9, 23);
            this.userSettingsLabel.Name = "userSettingsLabel";
            this.userSettingsLabel.Size = new System.Drawing.Size(125, 13);
            this.userSettingsLabel.TabIndex = 0;
            this.userSettingsLabel.Text = "Uninstall user settings:";
            // 
            // userSettingsComboBox
            // 
            this.userSettingsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.userSettingsComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.userSettingsComboBox.FormattingEnabled = true;
            this.userSettingsComboBox.Location = new System.Drawing.Point(150, 20);
            this.userSettingsComboBox.Name = "userSettingsComboBox";
            this.userSettingsComboBox.Size = new System.Drawing.Size(128, 21);
            this.userSettingsComboBox.TabIndex = 1;
            // 
            // installationModeLabel
            // 
            this.installationModeLabel.AutoSize = true;
            this.installationModeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.installationModeLabel.Location = new System.Drawing.Point(9, 50);
            this.installationModeLabel.Name = "installationModeLabel";
            this.installationModeLabel.Size = new System.Drawing.Size(92, 13);
            this.installationModeLabel.TabIndex = 2;
            this.installationModeLabel.Text = "Installation mode:";
            // 
            // installationModeComboBox
            // 
            this.installationModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.installationModeComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.installationModeComboBox.FormattingEnabled = true;
            this.installationModeComboBox.Location = new System.Drawing.Point(150, 47);
            this.installationModeComboBox.Name = "installationModeComboBox";
            this.installationModeComboBox.Size = new System.Drawing.Size(128, 21);
            this.installationModeComboBox.TabIndex = 3;
            // 
            // suppressUICheckBox
            // 
            this.suppressUICheckBox.AutoSize = true;
            this.suppressUICheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.suppressUICheckBox.Location = new System.Drawing.Point(12, 77);
            this.suppressUICheckBox.Name = "suppressUICheckBox";
            this.suppressUICheckBox.Size = new System.Drawing.Size(158, 17);
            this.suppressUICheckBox.TabIndex = 4;
            this.suppressUICheckBox.Text = "Suppress user configuration";
            this.suppressUICheckBox.UseVisualStyleBackColor = true;
            // 
            // displayEndpointServiceFeatureCheckBox
            // 
            this.displayEndpointServiceFeatureCheckBox.AutoSize = true;
            this.displayEndpointServiceFeatureCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.displayEndpointServiceFeatureCheckBox.Location = new System.Drawing.Point(12, 100);
            this.displayEndpointServiceFeatureCheckBox.Name = "displayEndpointServiceFeatureCheckBox";
            this.displayEndpointServiceFeatureCheckBox.Size = new System.Drawing.Size(176, 17);
            this.displayEndpointServiceFeatureCheckBox.TabIndex = 5;
            this.displayEndpointServiceFeatureCheckBox.Text = "Display endpoint service feature";
            this.displayEndpointServiceFeatureCheckBox.UseVisualStyleBackColor = true;
            // 
            // disableVisualC2015CheckBox
            // 
            this.disableVisualC2015CheckBox.AutoSize = true;
            this.disableVisualC2015CheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.disableVisualC2015CheckBox.Location = new System.Drawing.Point(12, 123);
            this.disableVisualC2015CheckBox.Name = "disableVisualC2015CheckBox";
            this.disableVisualC2015CheckBox.Size = new System.Drawing.Size(215, 17);
            this.disableVisualC2015CheckBox.TabIndex = 6;
            this.disableVisualC2015CheckBox.Text = "Disable Visual C++ 2015 Update 3 check";
            this.disableVisualC2015CheckBox.UseVisualStyleBackColor = true;
            // 
            // licenseAgreeCheckBox
            // 
            this.licenseAgreeCheckBox.AutoSize = true;
            this.licenseAgreeCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.licenseAgreeCheckBox.Location = new System.Drawing.Point(12, 146);
            this.licenseAgreeCheckBox.Name = "licenseAgreeCheckBox";
            this.licenseAgreeCheckBox.Size = new System.Drawing.Size(150, 17);
            this.licenseAgreeCheckBox.TabIndex = 7;
            this.licenseAgreeCheckBox.Text = "Accept license agreement";
            this.licenseAgreeCheckBox.UseVisualStyleBackColor = true;
            // 
            // launchOptionsGroupBox
            // 
            this.launchOptionsGroupBox.Controls.Add(this.launchOnExitCheckBox);
            this.launchOptionsGroupBox.Controls.Add(this.applyCommandLineLabel);
            this.launchOptionsGroupBox.Controls.Add(this.applyCommandLineComboBox);
            this.launchOptionsGroupBox.Controls.Add(this.jobModeCheckBox);
            this.launchOptionsGroupBox.Controls.Add(this.passwordVaultCommandLineCheckBox);
            this.launchOptionsGroupBox.Controls.Add(this.configurationFileCheckBox);
            this.launchOptionsGroupBox.Controls.Add(this.configurationFilePathTextBox);
            this.launchOptionsGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.launchOptionsGroupBox.Location = new System.Drawing.Point(314, 12);
            this.launchOptionsGroupBox.Name = "launchOptionsGroupBox";
            this.launchOptionsGroupBox.Size = new System.Drawing.Size(290, 172);
            this.launchOptionsGroupBox.TabIndex = 3;
            this.launchOptionsGroupBox.TabStop = false;
            this.launchOptionsGroupBox.Text = "Launch Options";
            // 
            // launchOnExitCheckBox
            // 
            this.launchOnExitCheckBox.AutoSize = true;
            this.launchOnExitCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.launchOnExitCheckBox.Location = new System.Drawing.Point(12, 20);
            this.launchOnExitCheckBox.Name = "launchOnExitCheckBox";
            this.launchOnExitCheckBox.Size = new System.Drawing.Size(123, 17);
            this.launchOnExitCheckBox.TabIndex = 0;
            this.launchOnExitCheckBox.Text = "Launch after install";
            this.launchOnExitCheckBox.UseVisualStyleBackColor = true;
            // 
            // applyCommandLineLabel
            // 
            this.applyCommandLineLabel.AutoSize = true;
            this.applyCommandLineLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.applyCommandLineLabel.Location = new System.Drawing.Point(9, 47);
            this.applyCommandLineLabel.Name = "applyCommandLineLabel";
            this.applyCommandLineLabel.Size = new System.Drawing.Size(115, 13);
            this.applyCommandLineLabel.TabIndex = 1;
            this.applyCommandLineLabel.Text = "Apply command line to:";
            // 
            // applyCommandLineComboBox
            // 
            this.applyCommandLineComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.applyCommandLineComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.applyCommandLineComboBox.FormattingEnabled = true;
            this.applyCommandLineComboBox.Location = new System.Drawing.Point(12, 66);
            this.applyCommandLineComboBox.Name = "applyCommandLineComboBox";
            this.applyCommandLineComboBox.Size = new System.Drawing.Size(266, 21);
            this.applyCommandLineComboBox.TabIndex = 2;
            // 
            // jobModeCheckBox
            // 
            this.jobModeCheckBox.AutoSize = true;
            this.jobModeCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jobModeCheckBox.Location = new System.Drawing.Point(12, 95);
            this.jobModeCheckBox.Name = "jobModeCheckBox";
            this.jobModeCheckBox.Size = new System.Drawing.Size(72, 17);
            this.jobModeCheckBox.TabIndex = 3;
            this.jobModeCheckBox.Text = "Job mode";
            this.jobModeCheckBox.UseVisualStyleBackColor = true;
            // 
            // passwordVaultCommandLineCheckBox
            // 
            this.passwordVaultCommandLineCheckBox.AutoSize = true;
            this.passwordVaultCommandLineCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.passwordVaultCommandLineCheckBox.Location = new System.Drawing.Point(12, 118);
            this.passwordVaultCommandLineCheckBox.Name = "passwordVaultCommandLineCheckBox";
            this.passwordVaultCommandLineCheckBox.Size = new System.Drawing.Size(97, 17);
            this.passwordVaultCommandLineCheckBox.TabIndex = 4;
            this.passwordVaultCommandLineCheckBox.Text = "Password vault";
            this.passwordVaultCommandLineCheckBox.UseVisualStyleBackColor = true;
            // 
            // configurationFileCheckBox
            // 
            this.configurationFileCheckBox.AutoSize = true;
            this.configurationFileCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.configurationFileCheckBox.Location = new System.Drawing.Point(12, 141);
            this.configurationFileCheckBox.Name = "configurationFileCheckBox";
            this.configurationFileCheckBox.Size = new System.Drawing.Size(108, 17);
            this.configurationFileCheckBox.TabIndex = 5;
            this.configurationFileCheckBox.Text = "Configuration file:";
            this.configurationFileCheckBox.UseVisualStyleBackColor = true;
            // 
            // configurationFilePathTextBox
            // 
            this.configurationFilePathTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.configurationFilePathTextBox.Location = new System.Drawing.Point(128, 139);
            this.configurationFilePathTextBox.Name = "configurationFilePathTextBox";
            this.configurationFilePathTextBox.Size = new System.Drawing.Size(150, 20);
            this.configurationFilePathTextBox.TabIndex = 6;
            // 
            // upgradeGroupBox
            // 
            this.upgradeGroupBox.Controls.Add(this.mergeAdminRegSettingsCheckBox);
            this.upgradeGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.upgradeGroupBox.Location = new System.Drawing.Point(314, 190);
            this.upgradeGroupBox.Name = "upgradeGroupBox";
            this.upgradeGroupBox.Size = new System.Drawing.Size(290, 48);
            this.upgradeGroupBox.TabIndex = 4;
            this.upgradeGroupBox.TabStop = false;
            this.upgradeGroupBox.Text = "Upgrade";
            // 
            // mergeAdminRegSettingsCheckBox
            // 
            this.mergeAdminRegSettingsCheckBox.AutoSize = true;
            this.mergeAdminRegSettingsCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mergeAdminRegSettingsCheckBox.Location = new System.Drawing.Point(12, 20);
            this.mergeAdminRegSettingsCheckBox.Name = "mergeAdminRegSettingsCheckBox";
            this.mergeAdminRegSettingsCheckBox.Size = new System.Drawing.Size(186, 17);
            this.mergeAdminRegSettingsCheckBox.TabIndex = 0;
            this.mergeAdminRegSettingsCheckBox.Text = "Merge admin settings on upgrade";
            this.mergeAdminRegSettingsCheckBox.UseVisualStyleBackColor = true;
            // 
            // additionalFilesGroupBox
            // 
            this.additionalFilesGroupBox.Controls.Add(this.additionalFilesListBox);
            this.additionalFilesGroupBox.Controls.Add(this.addFileButton);
            this.additionalFilesGroupBox.Controls.Add(this.removeFileButton);
            this.additionalFilesGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.additionalFilesGroupBox.Location = new System.Drawing.Point(314, 244);
            this.additionalFilesGroupBox.Name = "additionalFilesGroupBox";
            this.additionalFilesGroupBox.Size = new System.Drawing.Size(290, 190);
            this.additionalFilesGroupBox.TabIndex = 5;
            this.additionalFilesGroupBox.TabStop = false;
            this.additionalFilesGroupBox.Text = "Additional Files";
            // 
            // additionalFilesListBox
            // 
            this.additionalFilesListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.additionalFilesListBox.FormattingEnabled = true;
            this.additionalFilesListBox.HorizontalScrollbar = true;
            this.additionalFilesListBox.IntegralHeight = false;
            this.additionalFilesListBox.Location = new System.Drawing.Point(12, 20);
            this.additionalFilesListBox.Name = "additionalFilesListBox";
            this.additionalFilesListBox.Size = new System.Drawing.Size(266, 129);
            this.additionalFilesListBox.TabIndex = 0;
            // 
            // addFileButton
            // 
            this.addFileButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addFileButton.Location = new System.Drawing.Point(12, 157);
            this.addFileButton.Name = "addFileButton";
            this.addFileButton.Size = new System.Drawing.Size(75, 23);
            this.addFileButton.TabIndex = 1;
            this.addFileButton.Text = "Add...";
            this.addFileButton.UseVisualStyleBackColor = true;
            this.addFileButton.Click += new System.EventHandler(this.addFileButton_Click);
            // 
            // removeFileButton
            // 
            this.removeFileButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.removeFileButton.Location = new System.Drawing.Point(93, 157);
            this.removeFileButton.Name = "removeFileButton";
            this.removeFileButton.Size = new System.Drawing.Size(75, 23);
            this.removeFileButton.TabIndex = 2;
            this.removeFileButton.Text = "Remove";
            this.removeFileButton.UseVisualStyleBackColor = true;
            this.removeFileButton.Click += new System.EventHandler(this.removeFileButton_Click);
            // 
            // addFileDialog
            // 
            this.addFileDialog.CheckFileExists = true;
            this.addFileDialog.Filter = "All files|*.*";
            this.addFileDialog.Title = "Add File";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(478, 444);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(60, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "Ok";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(544, 444);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(60, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // AdvancedOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(616, 477);
            this.Controls.Add(this.shortcutsGroupBox);
            this.Controls.Add(this.windowsIntegrationGroupBox);
            this.Controls.Add(this.installerUIGroupBox);
            this.Controls.Add(this.launchOptionsGroupBox);
            this.Controls.Add(this.upgradeGroupBox);
            this.Controls.Add(this.additionalFilesGroupBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedOptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Options";
            this.shortcutsGroupBox.ResumeLayout(false);
            this.shortcutsGroupBox.PerformLayout();
            this.windowsIntegrationGroupBox.ResumeLayout(false);
            this.windowsIntegrationGroupBox.PerformLayout();
            this.installerUIGroupBox.ResumeLayout(false);
            this.installerUIGroupBox.PerformLayout();
            this.launchOptionsGroupBox.ResumeLayout(false);
            this.launchOptionsGroupBox.PerformLayout();
            this.upgradeGroupBox.ResumeLayout(false);
            this.upgradeGroupBox.PerformLayout();
            this.additionalFilesGroupBox.ResumeLayout(false);
            this.additionalFilesGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Dispose checks this container for null before disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox shortcutsGroupBox;
        private System.Windows.Forms.CheckBox idfStartMenuShortcutCheckBox;
        private System.Windows.Forms.CheckBox passwordVaultStartMenuShortcutCheckBox;
        private System.Windows.Forms.CheckBox helpStartMenuShortcutCheckBox;
        private System.Windows.Forms.CheckBox desktopShortcutsCheckBox;
        private System.Windows.Forms.GroupBox windowsIntegrationGroupBox;
        private System.Windows.Forms.CheckBox fileAssociationsCheckBox;
        private System.Windows.Forms.CheckBox explorerIntegrationCheckBox;
        private System.Windows.Forms.CheckBox explorerIntegrationClassificationCheckBox;
        private System.Windows.Forms.Button manageAppIntegrationButton;
        private System.Windows.Forms.GroupBox installerUIGroupBox;
        private System.Windows.Forms.Label userSettingsLabel;
        /// <summary>
        /// The DropDownList style stops free typing, so SelectedItem is either one of the enum
        /// values added in the constructor or null.
        /// </summary>
        private System.Windows.Forms.ComboBox userSettingsComboBox;
        private System.Windows.Forms.Label installationModeLabel;
        private System.Windows.Forms.ComboBox installationModeComboBox;
        private System.Windows.Forms.CheckBox suppressUICheckBox;
        private System.Windows.Forms.CheckBox displayEndpointServiceFeatureCheckBox;
        private System.Windows.Forms.CheckBox disableVisualC2015CheckBox;
        private System.Windows.Forms.CheckBox licenseAgreeCheckBox;
        private System.Windows.Forms.GroupBox launchOptionsGroupBox;
        private System.Windows.Forms.CheckBox launchOnExitCheckBox;
        private System.Windows.Forms.Label applyCommandLineLabel;
        private System.Windows.Forms.ComboBox applyCommandLineComboBox;
        private System.Windows.Forms.CheckBox jobModeCheckBox;
        private System.Windows.Forms.CheckBox passwordVaultCommandLineCheckBox;
        private System.Windows.Forms.CheckBox configurationFileCheckBox;
        /// <summary>
        /// The path is taken as free text. This dialog passes it on unchecked, and any check on it
        /// is left to Validate.
        /// </summary>
        private System.Windows.Forms.TextBox configurationFilePathTextBox;
        private System.Windows.Forms.GroupBox upgradeGroupBox;
        private System.Windows.Forms.CheckBox mergeAdminRegSettingsCheckBox;
        private System.Windows.Forms.GroupBox additionalFilesGroupBox;
        /// <summary>
        /// The list box's items are the AdditionalFileInfo values that ReadControls turns into the
        /// list it stores.
        /// </summary>
        private System.Windows.Forms.ListBox additionalFilesListBox;
        private System.Windows.Forms.Button addFileButton;
        private System.Windows.Forms.Button removeFileButton;
        private System.Windows.Forms.OpenFileDialog addFileDialog;
        private System.Windows.Forms.Button okButton;
        /// <summary>
        /// The button's DialogResult is Cancel, so it closes the dialog without running
        /// okButton_Click. The caller's options and any sub-dialog results then stay as they were.
        /// </summary>
        private System.Windows.Forms.Button cancelButton;
        #endregion Windows Forms Designer
    }
}
