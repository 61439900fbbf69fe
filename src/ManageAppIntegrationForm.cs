/*
 * Dialog that lets the user toggle Outlook, Office and Acrobat integration and a flag that
 * suppresses a .NET 4 prompt. The constructor copies its arguments into the public properties and
 * the checkboxes. The properties are read back from the boxes only when Ok is clicked, which also
 * sets DialogResult.OK. Cancel closes with DialogResult.Cancel and leaves the properties as they
 * were, apart from any clearing done by EnableDisableSuppressNet4. The suppress option is enabled
 * only while Outlook or Office is checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvneNo.Deployment
{
    public class ManageAppIntegrationForm : System.Windows.Forms.Form
    {
        #region Properties
        
        public bool OutlookIntegration
        {
            get;
            set;
        }

        public bool OfficeIntegration
        {
            get;
            set;
        }

        public bool AcrobatIntegration
        {
            get;
            set;
        }

        public bool SuppressNET4Prompt
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// InitializeComponent attaches the CheckedChanged handlers first, so checking the Office
        /// or Outlook box here can already fire them. The explicit call at the end covers the case
        /// where neither box changes: a suppressNet4 of true passed with neither option set is then
        /// cleared to false.
        /// </summary>
        public ManageAppIntegrationForm(bool outlook, bool office, bool acrobat, bool suppressNet4)
        {
            InitializeComponent();
            OutlookIntegration = outlook;
            OfficeIntegration = office;
            AcrobatIntegration = acrobat;
            SuppressNET4Prompt = suppressNet4;

            outlookIntegrationCheckBox.Checked = OutlookIntegration;
            officeIntegrationCheckBox.Checked = OfficeIntegration;
            supporessNet4CheckBox.Checked = SuppressNET4Prompt;
            acrobatIntegrationCheckBox.Checked = AcrobatIntegration;

            EnableDisableSuppressNet4();
        }

        #endregion Constructors

        #region Private Methods

        //OK Handler
        private void saveButton_Click(object sender, EventArgs e)
        {
            OutlookIntegration = outlookIntegrationCheckBox.Checked;
            OfficeIntegration = officeIntegrationCheckBox.Checked;
            SuppressNET4Prompt = supporessNet4CheckBox.Checked;
            AcrobatIntegration = acrobatIntegrationCheckBox.Checked;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The suppress box stays enabled only while Outlook or Office is checked. When the box is
        /// disabled, both the box and the property are cleared at once, so the flag is false even
        /// if the dialog is then cancelled.
        /// </summary>
        private void EnableDisableSuppressNet4()
        {
            supporessNet4CheckBox.Enabled = (outlookIntegrationCheckBox.Checked || officeIntegrationCheckBox.Checked);
            if (!supporessNet4CheckBox.Enabled)
            {
                //Clear the value so when the image reloads it doesn't need to constantly do this process.
                //Prefers the UI to reset the value as well rather then waiting for the UI to do it. 
                supporessNet4CheckBox.Checked = false;
                SuppressNET4Prompt = false; //Set to false since we won't need it
            }
        }

        private void officeIntegrationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableSuppressNet4();
        }

        private void outlookIntegrationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableSuppressNet4();
        }
        
        #endregion Private Methods

        #region Windows Forms Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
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
            this.cancelButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.acrobatIntegrationCheckBox = new System.Windows.Forms.CheckBox();
            this.outlookIntegrationCheckBox = new System.Windows.Forms.CheckBox();
            this.officeIntegrationCheckBox = new System.Windows.Forms.CheckBox();
            this.supporessNet4CheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(201, 94);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(60, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Location = new System.Drawing.Point(148, 94);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(47, 23);
            this.saveButton.TabIndex = 4;
            this.saveButton.Text = "Ok";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // acrobatIntegrationCheckBox
            // 
            this.acrobatIntegrationCheckBox.AutoSize = true;
            this.acrobatIntegrationCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.acrobatIntegrationCheckBox.Location = new System.Drawing.Point(12, 58);
            this.acrobatIntegrationCheckBox.Name = "acrobatIntegrationCheckBox";
            this.acrobatIntegrationCheckBox.Size = new System.Drawing.Size(116, 17);
            this.acrobatIntegrationCheckBox.TabIndex = 3;
            this.acrobatIntegrationCheckBox.Text = "Acrobat Integration";
            this.acrobatIntegrationCheckBox.UseVisualStyleBackColor = true;
            // 
            // outlookIntegrationCheckBox
            // 
            this.outlookIntegrationCheckBox.AutoSize = true;
            this.outlookIntegrationCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.outlookIntegrationCheckBox.Location = new System.Drawing.Point(125, 12);
            this.outlookIntegrationCheckBox.Name = "outlookIntegrationCheckBox";
            this.outlookIntegrationCheckBox.Size = new System.Drawing.Size(116, 17);
            this.outlookIntegrationCheckBox.TabIndex = 1;
            this.outlookIntegrationCheckBox.Text = "Outlook Integration";
            this.outlookIntegrationCheckBox.UseVisualStyleBackColor = true;
            this.outlookIntegrationCheckBox.CheckedChanged += new System.EventHandler(this.outlookIntegrationCheckBox_CheckedChanged);
            // 
            // officeIntegrationCheckBox
            // 
            this.officeIntegrationCheckBox.AutoSize = true;
            this.officeIntegrationCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.officeIntegrationCheckBox.Location = new System.Drawing.Point(12, 12);
            this.officeIntegrationCheckBox.Name = "officeIntegrationCheckBox";
            this.officeIntegrationCheckBox.Size = new System.Drawing.Size(107, 17);
            this.officeIntegrationCheckBox.TabIndex = 0;
            this.officeIntegrationCheckBox.Text = "Office Integration";
            this.officeIntegrationCheckBox.UseVisualStyleBackColor = true;
            this.officeIntegrationCheckBox.CheckedChanged += new System.EventHandler(this.officeIntegrationCheckBox_CheckedChanged);
            // 
            // supporessNet4CheckBox
            // 
            this.supporessNet4CheckBox.AutoSize = true;
            this.supporessNet4CheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.supporessNet4CheckBox.Location = new System.Drawing.Point(32, 35);
            this.supporessNet4CheckBox.Name = "supporessNet4CheckBox";
            this.supporessNet4CheckBox.Size = new System.Drawing.Size(236, 17);
            this.supporessNet4CheckBox.TabIndex = 2;
            this.supporessNet4CheckBox.Text = "Suppress dialog when .NET 4 is not installed";
            this.supporessNet4CheckBox.UseVisualStyleBackColor = true;
            // 
            // ManageAppIntegrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(270, 126);
            this.Controls.Add(this.supporessNet4CheckBox);
            this.Controls.Add(this.acrobatIntegrationCheckBox);
            this.Controls.Add(this.outlookIntegrationCheckBox);
            this.Controls.Add(this.officeIntegrationCheckBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.saveButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageAppIntegrationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage Application Integration";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// InitializeComponent never assigns this field, which is why Dispose checks it for null
        /// before using it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.CheckBox acrobatIntegrationCheckBox;
        private System.Windows.Forms.CheckBox outlookIntegrationCheckBox;
        private System.Windows.Forms.CheckBox officeIntegrationCheckBox;
        private System.Windows.Forms.CheckBox supporessNet4CheckBox;
        #endregion Windows Forms Designer
    }
}
