using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvneNo.Deployment
{
    public partial class Form1
    {
        #region Form members

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private ProgressBar downloadProgressBar;
        private Button downloadClientButton;
        private TextBox licenseFilePathTextBox;
        private Label label1;
        private Button licenseFileButton;
        private OpenFileDialog openFileDialog1;
        private Button clientInstallerButton;
        private Label label2;
        private TextBox clientInstallerPathTextBox;
        private Button registryFileButton;
        private Label label3;
        private TextBox registryFilePathTextBox;
        private Button buildMSIButton;
        private CheckBox installEndpointServiceCheckBox;
        private Label label4;
        private TextBox outputFilePathTextBox;
        private Button outputFileButton;
        private Label progressPercentageLabel;
        private ToolTip toolTip1;
        private Label finishedLabel;
        private GroupBox installerGroupBox;
        private GroupBox additionalFilesGroupBox;
        private GroupBox endpointServiceGroupBox;
        private Label label6;
        private GroupBox groupBox1;
        private Button configureAdvancedOptionsButton;
        private Label label7;
        private GroupBox ocrGroupBox;
        private Button configureEPSButton;
        private Button configureWatchdogButton;
        private Label label9;
        private CheckBox installWatchdogServiceCheckBox;
        private Button configureDriveWatcherButton;
        private Label label8;
        private CheckBox installDriveWatcherServiceCheckBox;
        private ComboBox ocrOptionComboBox;
        private Label label5;
        private GroupBox postgresGroupBox;
        private Label label10;
        private NumericUpDown postgreSqlPortInput;
        private Label label11;
        private NumericUpDown pgBouncerPortInput;
        private CheckBox removeErlangCheckbox;
        private CheckBox removeRmqCheckbox;
        private Label label14;
        private Label label13;
        private Label label12;
        private CheckBox configurePgBouncerFirewallCheckBox;
        private GroupBox winFirewallGroup;
        private Label label15;
        private TextBox allowedIpRangesTextbox;
        private Label label16;

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing
                && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            downloadProgressBar = new ProgressBar();
            downloadClientButton = new Button();
            licenseFilePathTextBox = new TextBox();
            label1 = new Label();
            licenseFileButton = new Button();
            openFileDialog1 = new OpenFileDialog();
            clientInstallerButton = new Button();
            label2 = new Label();
            clientInstallerPathTextBox = new TextBox();
            registryFileButton = new Button();
            label3 = new Label();
            registryFilePathTextBox = new TextBox();
            buildMSIButton = new Button();
            installEndpointServiceCheckBox = new CheckBox();
            label4 = new Label();
            outputFilePathTextBox = new TextBox();
            outputFileButton = new Button();
            progressPercentageLabel = new Label();
            toolTip1 = new ToolTip(components);
            finishedLabel = new Label();
            installerGroupBox = new GroupBox();
            additionalFilesGroupBox = new GroupBox();
            endpointServiceGroupBox = new GroupBox();
            configureWatchdogButton = new Button();
            label9 = new Label();
            installWatchdogServiceCheckBox = new CheckBox();
            configureDriveWatcherButton = new Button();
            label8 = new Label();
            installDriveWatcherServiceCheckBox = new CheckBox();
            configureEPSButton = new Button();
            label6 = new Label();
            groupBox1 = new GroupBox();
            configureAdvancedOptionsButton = new Button();
            label7 = new Label();
            ocrGroupBox = new GroupBox();
            label5 = new Label();
            ocrOptionComboBox = new ComboBox();
            postgresGroupBox = new GroupBox();
            winFirewallGroup = new GroupBox();
            label16 = new Label();
            label15 = new Label();
            allowedIpRangesTextbox = new TextBox();
            label12 = new Label();
            configurePgBouncerFirewallCheckBox = new CheckBox();
            removeErlangCheckbox = new CheckBox();
            removeRmqCheckbox = new CheckBox();
            label14 = new Label();
            label13 = new Label();
            label11 = new Label();
            pgBouncerPortInput = new NumericUpDown();
            label10 = new Label();
            postgreSqlPortInput = new NumericUpDown();
            installerGroupBox.SuspendLayout();
            additionalFilesGroupBox.SuspendLayout();
            endpointServiceGroupBox.SuspendLayout();
            groupBox1.SuspendLayout();
            ocrGroupBox.SuspendLayout();
            postgresGroupBox.SuspendLayout();
            winFirewallGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pgBouncerPortInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(postgreSqlPortInput)).BeginInit();
            SuspendLayout();
            // 
            // downloadProgressBar
            // 
            downloadProgressBar.Location = new Point(560, 23);
            downloadProgressBar.Name = "downloadProgressBar";
            downloadProgressBar.Size = new Size(64, 10);
            downloadProgressBar.TabIndex = 5;
            downloadProgressBar.Visible = false;
            // 
            // downloadClientButton
            // 
            downloadClientButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            downloadClientButton.Location = new Point(520, 17);
            downloadClientButton.Name = "downloadClientButton";
            downloadClientButton.Size = new Size(115, 23);
            downloadClientButton.TabIndex = 3;
            downloadClientButton.Text = "Download Endpoint";
            downloadClientButton.UseVisualStyleBackColor = true;
            downloadClientButton.Click += new EventHandler(downloadClientButton_Click);
            // 
            // licenseFilePathTextBox
            // 
            licenseFilePathTextBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            licenseFilePathTextBox.Location = new Point(91, 19);
            licenseFilePathTextBox.Name = "licenseFilePathTextBox";
            licenseFilePathTextBox.Size = new Size(394, 20);
            licenseFilePathTextBox.TabIndex = 1;
            toolTip1.SetToolTip(licenseFilePathTextBox, "Optional license (.lic) or activation file to be imported into the MSI.");
            licenseFilePathTextBox.Leave += new EventHandler(filePathTextBox_Leave);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new Point(18, 22);
            label1.Name = "label1";
            label1.Size = new Size(66, 13);
            label1.TabIndex = 0;
            label1.Text = "License File:";
            // 
            // licenseFileButton
            // 
            licenseFileButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            licenseFileButton.Location = new Point(491, 17);
            licenseFileButton.Name = "licenseFileButton";
            licenseFileButton.Size = new Size(26, 23);
            licenseFileButton.TabIndex = 2;
            licenseFileButton.Text = "...";
            licenseFileButton.UseVisualStyleBackColor = true;
            licenseFileButton.Click += new EventHandler(licenseFileButton_Click);
            // 
            // clientInstallerButton
            // 
            clientInstallerButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            clientInstallerButton.Location = new Point(491, 17);
            clientInstallerButton.Name = "clientInstallerButton";
            clientInstallerButton.Size = new Size(26, 23);
            clientInstallerButton.TabIndex = 2;
            clientInstallerButton.Text = "...";
            clientInstallerButton.UseVisualStyleBackColor = true;
            clientInstallerButton.Click += new EventHandler(clientInstallerButton_Click);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label2.Location = new Point(18, 22);
            label2.Name = "label2";
            label2.Size = new Size(67, 13);
            label2.TabIndex = 0;
            label2.Text = "Installer Exe:";
            // 
            // clientInstallerPathTextBox
            // 
            clientInstallerPathTextBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            clientInstallerPathTextBox.Location = new Point(91, 19);
            clientInstallerPathTextBox.Name = "clientInstallerPathTextBox";
            clientInstallerPathTextBox.Size = new Size(394, 20);
            clientInstallerPathTextBox.TabIndex = 1;
            toolTip1.SetToolTip(clientInstallerPathTextBox, "Path to the client installer exec");
            clientInstallerPathTextBox.Leave += new EventHandler(filePathTextBox_Leave);
            // 
            // registryFileButton
            // 
            registryFileButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            registryFileButton.Location = new Point(491, 43);
            registryFileButton.Name = "registryFileButton";
            registryFileButton.Size = new Size(26, 23);
            registryFileButton.TabIndex = 5;
            registryFileButton.Text = "...";
            registryFileButton.UseVisualStyleBackColor = true;
            registryFileButton.Click += new EventHandler(registryFileButton_Click);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label3.Location = new Point(18, 48);
            label3.Name = "label3";
            label3.Size = new Size(67, 13);
            label3.TabIndex = 3;
            label3.Text = "Registry File:";
            // 
            // registryFilePathTextBox
            // 
            registryFilePathTextBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            registryFilePathTextBox.Location = new Point(91, 45);
            registryFilePathTextBox.Name = "registryFilePathTextBox";
            registryFilePathTextBox.Size = new Size(394, 20);
            registryFilePathTextBox.TabIndex = 4;
            toolTip1.SetToolTip(registryFilePathTextBox, "Optional registry entries file (.reg) to be imported into MSI.");
            registryFilePathTextBox.Leave += new EventHandler(filePathTextBox_Leave);
            // 
            // buildMSIButton
            // 
            buildMSIButton.Location = new Point(559, 545);
            buildMSIButton.Name = "buildMSIButton";
            buildMSIButton.Size = new Size(101, 23);
            buildMSIButton.TabIndex = 7;
            buildMSIButton.Text = "Build MSI";
            buildMSIButton.UseVisualStyleBackColor = true;
            buildMSIButton.Click += new EventHandler(buildMSIButton_Click);
            // 
            // installEndpointServiceCheckBox
            // 
            installEndpointServiceCheckBox.AutoSize = true;
            installEndpointServiceCheckBox.Checked = true;
            installEndpointServiceCheckBox.CheckState = CheckState.Checked;
            installEndpointServiceCheckBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            installEndpointServiceCheckBox.Location = new Point(186, 24);
            installEndpointServiceCheckBox.Name = "installEndpointServiceCheckBox";
            installEndpointServiceCheckBox.Size = new Size(15, 14);
            installEndpointServiceCheckBox.TabIndex = 1;
            installEndpointServiceCheckBox.UseVisualStyleBackColor = true;
            installEndpointServiceCheckBox.CheckedChanged += new EventHandler(installEndpointServiceCheckBox_CheckedChanged);
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label4.Location = new Point(18, 48);
            label4.Name = "label4";
            label4.Size = new Size(61, 13);
            label4.TabIndex = 6;
            label4.Text = "Output File:";
            // 
            // outputFilePathTextBox
            // 
            outputFilePathTextBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            outputFilePathTextBox.Location = new Point(91, 45);
            outputFilePathTextBox.Name = "outputFilePathTextBox";
            outputFilePathTextBox.Size = new Size(394, 20);
            outputFilePathTextBox.TabIndex = 7;
            toolTip1.SetToolTip(outputFilePathTextBox, "Output file of the custom MSI. The path will be created if it does not exist.");
            outputFilePathTextBox.Leave += new EventHandler(filePathTextBox_Leave);
            // 
            // outputFileButton
            // 
            outputFileButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            outputFileButton.Location = new Point(491, 43);
            outputFileButton.Name = "outputFileButton";
            outputFileButton.Size = new Size(26, 23);
            outputFileButton.TabIndex = 8;
            outputFileButton.Text = "...";
            outputFileButton.UseVisualStyleBackColor = true;
            outputFileButton.Click += new EventHandler(outputFileButton_Click);
            // 
            // progressPercentageLabel
            // 
            progressPercentageLabel.AutoSize = true;
            progressPercentageLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            progressPercentageLabel.Location = new Point(523, 22);
            progressPercentageLabel.Name = "progressPercentageLabel";
            progressPercentageLabel.Size = new Size(33, 13);
            progressPercentageLabel.TabIndex = 4;
            progressPercentageLabel.Text = "100%";
            progressPercentageLabel.Visible = false;
            // 
            // toolTip1
            // 
            toolTip1.AutomaticDelay = 250;
            // 
            // finishedLabel
            // 
            finishedLabel.AutoSize = true;
            finishedLabel.Location = new Point(504, 550);
            finishedLabel.Name = "finishedLabel";
            finishedLabel.Size = new Size(49, 13);
            finishedLabel.TabIndex = 6;
            finishedLabel.Text = "Finished!";
            finishedLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            finishedLabel.Visible = false;
            // 
            // installerGroupBox
            // 
            installerGroupBox.BackColor = System.Drawing.Color.Transparent;
            installerGroupBox.Controls.Add(downloadProgressBar);
            installerGroupBox.Controls.Add(downloadClientButton);
            installerGroupBox.Controls.Add(progressPercentageLabel);
            installerGroupBox.Controls.Add(clientInstallerPathTextBox);
            installerGroupBox.Controls.Add(label2);
            installerGroupBox.Controls.Add(clientInstallerButton);
            installerGroupBox.Controls.Add(outputFilePathTextBox);
            installerGroupBox.Controls.Add(label4);
            installerGroupBox.Controls.Add(outputFileButton);
            installerGroupBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            installerGroupBox.Location = new Point(7, 10);
            installerGroupBox.Name = "installerGroupBox";
            installerGroupBox.Size = new Size(653, 75);
            installerGroupBox.TabIndex = 0;
            installerGroupBox.TabStop = false;
            installerGroupBox.Text = "Installer (Required)";
            // 
            // additionalFilesGroupBox
            // 
            additionalFilesGroupBox.BackColor = System.Drawing.Color.Transparent;
            additionalFilesGroupBox.Controls.Add(licenseFilePathTextBox);
            additionalFilesGroupBox.Controls.Add(label1);
            additionalFilesGroupBox.Controls.Add(licenseFileButton);
            additionalFilesGroupBox.Controls.Add(registryFilePathTextBox);
            additionalFilesGroupBox.Controls.Add(label3);
            additionalFilesGroupBox.Controls.Add(registryFileButton);
            additionalFilesGroupBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            additionalFilesGroupBox.Location = new Point(7, 91);
            additionalFilesGroupBox.Name = "additionalFilesGroupBox";
            additionalFilesGroupBox.Size = new Size(653, 81);
            additionalFilesGroupBox.TabIndex = 1;
            additionalFilesGroupBox.TabStop = false;
            additionalFilesGroupBox.Text = "Additional Files";
            // 
            // endpointServiceGroupBox
            // 
            endpointServiceGroupBox.BackColor = System.Drawing.Color.Transparent;
            endpointServiceGroupBox.Controls.Add(configureWatchdogButton);
            endpointServiceGroupBox.Controls.Add(label9);
            endpointServiceGroupBox.Controls.Add(installWatchdogServiceCheckBox);
            endpointServiceGroupBox.Controls.Add(configureDriveWatcherButton);
            endpointServiceGroupBox.Controls.Add(label8);
            endpointServiceGroupBox.Controls.Add(installDriveWatcherServiceCheckBox);
            endpointServiceGroupBox.Controls.Add(configureEPSButton);
            endpointServiceGroupBox.Controls.Add(label6);
            endpointServiceGroupBox.Controls.Add(installEndpointServiceCheckBox);
            endpointServiceGroupBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            endpointServiceGroupBox.Location = new Point(7, 178);
            endpointServiceGroupBox.Name = "endpointServiceGroupBox";
            endpointServiceGroupBox.Size = new Size(653, 110);
            endpointServiceGroupBox.TabIndex = 2;
            endpointServiceGroupBox.TabStop = false;
            endpointServiceGroupBox.Text = "Services";
            // 
            // configureWatchdogButton
            // 
            configureWatchdogButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            configureWatchdogButton.Location = new Point(210, 73);
            configureWatchdogButton.Name = "configureWatchdogButton";
            configureWatchdogButton.Size = new Size(75, 23);
            configureWatchdogButton.TabIndex = 8;
            configureWatchdogButton.Text = "Configure";
            configureWatchdogButton.UseVisualStyleBackColor = true;
            configureWatchdogButton.Click += new EventHandler(configureWatchdogButton_Click);
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label9.Location = new Point(18, 77);
            label9.Name = "label9";
            label9.Size = new Size(158, 13);
            label9.TabIndex = 6;
            label9.Text = "Install Services Monitor Service:";
            // 
            // installWatchdogServiceCheckBox
            // 
            installWatchdogServiceCheckBox.AutoSize = true;
            installWatchdogServiceCheckBox.Checked = true;
            installWatchdogServiceCheckBox.CheckState = CheckState.Checked;
            installWatchdogServiceCheckBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            installWatchdogServiceCheckBox.Location = new Point(186, 78);
            installWatchdogServiceCheckBox.Name = "installWatchdogServiceCheckBox";
            installWatchdogServiceCheckBox.Size = new Size(15, 14);
            installWatchdogServiceCheckBox.TabIndex = 7;
            installWatchdogServiceCheckBox.UseVisualStyleBackColor = true;
            installWatchdogServiceCheckBox.CheckedChanged += new EventHandler(installWatchdogServiceCheckBox_CheckedChanged);
            // 
            // configureDriveWatcherButton
            // 
            configureDriveWatcherButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            configureDriveWatcherButton.Location = new Point(210, 46);
            configureDriveWatcherButton.Name = "configureDriveWatcherButton";
            configureDriveWatcherButton.Size = new Size(75, 23);
            configureDriveWatcherButton.TabIndex = 5;
            configureDriveWatcherButton.Text = "Configure";
            configureDriveWatcherButton.UseVisualStyleBackColor = true;
            configureDriveWatcherButton.Click += new EventHandler(configureDriveWatcherButton_Click);
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label8.Location = new Point(18, 50);
            label8.Name = "label8";
            label8.Size = new Size(165, 13);
            label8.TabIndex = 3;
            label8.Text = "Install Endpoint Watcher Service:";
            // 
            // installDriveWatcherServiceCheckBox
            // 
            installDriveWatcherServiceCheckBox.AutoSize = true;
            installDriveWatcherServiceCheckBox.Checked = true;
            installDriveWatcherServiceCheckBox.CheckState = CheckState.Checked;
            installDriveWatcherServiceCheckBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            installDriveWatcherServiceCheckBox.Location = new Point(186, 51);
            installDriveWatcherServiceCheckBox.Name = "installDriveWatcherServiceCheckBox";
            installDriveWatcherServiceCheckBox.Size = new Size(15, 14);
            installDriveWatcherServiceCheckBox.TabIndex = 4;
            installDriveWatcherServiceCheckBox.UseVisualStyleBackColor = true;
            installDriveWatcherServiceCheckBox.CheckedChanged += new EventHandler(installDriveWatcherServiceCheckBox_CheckedChanged);
            // 
            // configureEPSButton
            // 
            configureEPSButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            configureEPSButton.Location = new Point(210, 19);
            configureEPSButton.Name = "configureEPSButton";
            configureEPSButton.Size = new Size(75, 23);
            configureEPSButton.TabIndex = 2;
            configureEPSButton.Text = "Configure";
            configureEPSButton.UseVisualStyleBackColor = true;
            configureEPSButton.Click += new EventHandler(configureEPSButton_Click);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label6.Location = new Point(18, 23);
            label6.Name = "label6";
            label6.Size = new Size(121, 13);
            label6.TabIndex = 0;
            label6.Text = "Install Endpoint Service:";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(configureAdvancedOptionsButton);
            groupBox1.Controls.Add(label7);
            groupBox1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            groupBox1.Location = new Point(7, 489);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(653, 50);
            groupBox1.TabIndex = 5;
            groupBox1.TabStop = false;
            groupBox1.Text = "Advanced Options";
            // 
            // configureAdvancedOptionsButton
            // 
            configureAdvancedOptionsButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            configureAdvancedOptionsButton.Location = new Point(220, 16);
            configureAdvancedOptionsButton.Name = "configureAdvancedOptionsButton";
            configureAdvancedOptionsButton.Size = new Size(75, 23);
            configureAdvancedOptionsButton.TabIndex = 1;
            configureAdvancedOptionsButton.Text = "Configure";
            configureAdvancedOptionsButton.UseVisualStyleBackColor = true;
            configureAdvancedOptionsButton.Click += new EventHandler(configureAdvancedOptionsButton_Click);
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label7.Location = new Point(18, 21);
            label7.Name = "label7";
            label7.Size = new Size(196, 13);
            label7.TabIndex = 0;
            label7.Text = "Configure additional, advanced settings:";
            // 
            // ocrGroupBox
            // 
            ocrGroupBox.BackColor = System.Drawing.Color.Transparent;
            ocrGroupBox.Controls.Add(label5);
            ocrGroupBox.Controls.Add(ocrOptionComboBox);
            ocrGroupBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            ocrGroupBox.Location = new Point(7, 430);
            ocrGroupBox.Name = "ocrGroupBox";
            ocrGroupBox.Size = new Size(653, 53);
            ocrGroupBox.TabIndex = 4;
            ocrGroupBox.TabStop = false;
            ocrGroupBox.Text = "OCR Image Search Module";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label5.Location = new Point(18, 22);
            label5.Name = "label5";
            label5.Size = new Size(159, 13);
            label5.TabIndex = 0;
            label5.Text = "OCR module version(s) to install:";
            // 
            // ocrOptionComboBox
            // 
            ocrOptionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ocrOptionComboBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ocrOptionComboBox.FormattingEnabled = true;
            ocrOptionComboBox.Location = new Point(180, 19);
            ocrOptionComboBox.Name = "ocrOptionComboBox";
            ocrOptionComboBox.Size = new Size(290, 21);
            ocrOptionComboBox.TabIndex = 1;
            // 
            // postgresGroupBox
            // 
            postgresGroupBox.BackColor = System.Drawing.Color.Transparent;
            postgresGroupBox.Controls.Add(winFirewallGroup);
            postgresGroupBox.Controls.Add(removeErlangCheckbox);
            postgresGroupBox.Controls.Add(removeRmqCheckbox);
            postgresGroupBox.Controls.Add(label14);
            postgresGroupBox.Controls.Add(label13);
            postgresGroupBox.Controls.Add(label11);
            postgresGroupBox.Controls.Add(pgBouncerPortInput);
            postgresGroupBox.Controls.Add(label10);
            postgresGroupBox.Controls.Add(postgreSqlPortInput);
            postgresGroupBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            postgresGroupBox.Location = new Point(8, 294);
            postgresGroupBox.Name = "postgresGroupBox";
            postgresGroupBox.Size = new Size(652, 130);
            postgresGroupBox.TabIndex = 3;
            postgresGroupBox.TabStop = false;
            postgresGroupBox.Text = "PostgreSQL";
            // 
            // winFirewallGroup
            // 
            winFirewallGroup.Controls.Add(label16);
            winFirewallGroup.Controls.Add(label15);
            winFirewallGroup.Controls.Add(allowedIpRangesTextbox);
            winFirewallGroup.Controls.Add(label12);
            winFirewallGroup.Controls.Add(configurePgBouncerFirewallCheckBox);
            winFirewallGroup.Location = new Point(308, 10);
            winFirewallGroup.Name = "winFirewallGroup";
            winFirewallGroup.Size = new Size(338, 114);
            winFirewallGroup.TabIndex = 8;
            winFirewallGroup.TabStop = false;
            winFirewallGroup.Text = "Firewall";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label16.ForeColor = System.Drawing.SystemColors.ControlText;
            label16.Location = new Point(3, 95);
            label16.Name = "label16";
            label16.Size = new Size(334, 13);
            label16.TabIndex = 4;
            label16.Text = "Formats: 192.168.1.10, 192.168.1.0/24, 192.168.1.10-192.168.1.100";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label15.Location = new Point(3, 36);
            label15.Name = "label15";
            label15.Size = new Size(317, 13);
            label15.TabIndex = 2;
            label15.Text = "Allowed IP Ranges (comma separated or leave empty to allow all):";
            // 
            // allowedIpRangesTextbox
            // 
            allowedIpRangesTextbox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            allowedIpRangesTextbox.Location = new Point(5, 52);
            allowedIpRangesTextbox.Multiline = true;
            allowedIpRangesTextbox.Name = "allowedIpRangesTextbox";
            allowedIpRangesTextbox.Size = new Size(329, 40);
            allowedIpRangesTextbox.TabIndex = 3;
            allowedIpRangesTextbox.KeyDown += new KeyEventHandler(allowedIpRangesTextbox_KeyDown);
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label12.Location = new Point(3, 16);
            label12.Name = "label12";
            label12.Size = new Size(181, 13);
            label12.TabIndex = 0;
            label12.Text = "Configure firewall for pgBouncer port:";
            // 
            // configurePgBouncerFirewallCheckBox
            // 
            configurePgBouncerFirewallCheckBox.AutoSize = true;
            configurePgBouncerFirewallCheckBox.Checked = true;
            configurePgBouncerFirewallCheckBox.CheckState = CheckState.Checked;
            configurePgBouncerFirewallCheckBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            configurePgBouncerFirewallCheckBox.Location = new Point(185, 17);
            configurePgBouncerFirewallCheckBox.Name = "configurePgBouncerFirewallCheckBox";
            configurePgBouncerFirewallCheckBox.Size = new Size(15, 14);
            configurePgBouncerFirewallCheckBox.TabIndex = 1;
            configurePgBouncerFirewallCheckBox.UseVisualStyleBackColor = true;
            configurePgBouncerFirewallCheckBox.CheckedChanged += new EventHandler(configurePgBouncerFirewallCheckBox_CheckedChanged);
            // 
            // removeErlangCheckbox
            // 
            removeErlangCheckbox.AutoSize = true;
            removeErlangCheckbox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            removeErlangCheckbox.Location = new Point(286, 76);
            removeErlangCheckbox.Name = "removeErlangCheckbox";
            removeErlangCheckbox.Size = new Size(15, 14);
            removeErlangCheckbox.TabIndex = 7;
            removeErlangCheckbox.UseVisualStyleBackColor = true;
            // 
            // removeRmqCheckbox
            // 
            removeRmqCheckbox.AutoSize = true;
            removeRmqCheckbox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            removeRmqCheckbox.Location = new Point(286, 50);
            removeRmqCheckbox.Name = "removeRmqCheckbox";
            removeRmqCheckbox.Size = new Size(15, 14);
            removeRmqCheckbox.TabIndex = 5;
            removeRmqCheckbox.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label14.Location = new Point(7, 49);
            label14.Name = "label14";
            label14.Size = new Size(280, 13);
            label14.TabIndex = 4;
            label14.Text = "Remove prior RabbitMQ installations (and all related data):";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label13.Location = new Point(7, 75);
            label13.Name = "label13";
            label13.Size = new Size(262, 13);
            label13.TabIndex = 6;
            label13.Text = "Remove prior Erlang installations (and all related data):";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label11.Location = new Point(159, 21);
            label11.Name = "label11";
            label11.Size = new Size(83, 13);
            label11.TabIndex = 2;
            label11.Text = "pgBouncer port:";
            // 
            // pgBouncerPortInput
            // 
            pgBouncerPortInput.Location = new Point(242, 18);
            pgBouncerPortInput.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            pgBouncerPortInput.Name = "pgBouncerPortInput";
            pgBouncerPortInput.Size = new Size(62, 20);
            pgBouncerPortInput.TabIndex = 3;
            pgBouncerPortInput.Value = new decimal(new int[] { 6433, 0, 0, 0 });
            pgBouncerPortInput.Leave += new EventHandler(pgBouncerPortInput_Leave);
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label10.Location = new Point(7, 21);
            label10.Name = "label10";
            label10.Size = new Size(88, 13);
            label10.TabIndex = 0;
            label10.Text = "PostgreSQL port:";
            // 
            // postgreSqlPortInput
            // 
            postgreSqlPortInput.Location = new Point(94, 18);
            postgreSqlPortInput.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            postgreSqlPortInput.Name = "postgreSqlPortInput";
            postgreSqlPortInput.Size = new Size(62, 20);
            postgreSqlPortInput.TabIndex = 1;
            postgreSqlPortInput.Value = new decimal(new int[] { 5433, 0, 0, 0 });
            postgreSqlPortInput.Leave += new EventHandler(postgreSqlPortInput_Leave);
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            ClientSize = new Size(666, 578);
            Controls.Add(postgresGroupBox);
            Controls.Add(ocrGroupBox);
            Controls.Add(groupBox1);
            Controls.Add(endpointServiceGroupBox);
            Controls.Add(additionalFilesGroupBox);
            Controls.Add(installerGroupBox);
            Controls.Add(finishedLabel);
            Controls.Add(buildMSIButton);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Form1";
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Torrotec Endpoint Custom MSI Builder";
            installerGroupBox.ResumeLayout(false);
            installerGroupBox.PerformLayout();
            additionalFilesGroupBox.ResumeLayout(false);
            additionalFilesGroupBox.PerformLayout();
            endpointServiceGroupBox.ResumeLayout(false);
            endpointServiceGroupBox.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ocrGroupBox.ResumeLayout(false);
            ocrGroupBox.PerformLayout();
            postgresGroupBox.ResumeLayout(false);
            postgresGroupBox.PerformLayout();
            winFirewallGroup.ResumeLayout(false);
            winFirewallGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pgBouncerPortInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(postgreSqlPortInput)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
