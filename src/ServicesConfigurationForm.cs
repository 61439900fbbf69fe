/*
 * Lets the user edit the display name and description of one of three services held in a
 * ServicesConfiguration. The constructor picks a field pair by displayType and copies it into the
 * two text boxes. okButton_Click switches on the same stored value to write the boxes back into
 * that pair, then returns DialogResult.OK. The Cancel button has no handler: its DialogResult, set
 * in InitializeComponent, ends a modal dialog with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvneNo.Deployment
{
    /// <summary>
    /// Dialog for the display name and description of one endpoint service, the two values that
    /// Utility.ConfigureServices writes into the MSI. The configuration is changed only on OK;
    /// Cancel leaves it as it was.
    /// </summary>
    public class ServicesConfigurationForm : System.Windows.Forms.Form
    {
        #region Fields

        private readonly ServicesConfiguration config;
        /// <summary>
        /// Stored so that okButton_Click writes back to the same field pair the constructor loaded.
        /// </summary>
        private readonly ServiceConfigDisplayType displayType;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Shows the current values of the service chosen by displayType: EPS edits the EPS*
        /// fields, DriveWatcher the Drive* fields and Watchdog the SM* fields.
        /// </summary>
        public ServicesConfigurationForm(ServicesConfiguration config, ServiceConfigDisplayType displayType)
        {
            // Must run first: the text boxes are created here, so the assignments below would
            // throw a NullReferenceException before it.
            InitializeComponent();
            this.config = config;
            this.displayType = displayType;

            // A displayType outside the three named values matches no case. The form then keeps
            // the designer title "Configure Service" and empty boxes, and OK writes nothing.
            switch (displayType)
            {
                case ServiceConfigDisplayType.EPS:
                    this.Text = "Configure Endpoint Service";
                    displayNameTextBox.Text = config.EPSDisplayName;
                    descriptionTextBox.Text = config.EPSDescription;
                    break;
                case ServiceConfigDisplayType.DriveWatcher:
                    this.Text = "Configure Endpoint Watcher Service";
                    displayNameTextBox.Text = config.DriveDisplayName;
                    descriptionTextBox.Text = config.DriveDescription;
                    break;
                case ServiceConfigDisplayType.Watchdog:
                    this.Text = "Configure Services Monitor Service";
                    displayNameTextBox.Text = config.SMDisplayName;
                    descriptionTextBox.Text = config.SMDescription;
                    break;
            }
        }

        #endregion Constructors

        #region Private Methods

        //OK Handler
        private void okButton_Click(object sender, EventArgs e)
        {
            // The values are copied only on OK, so Cancel discards the edits. They are not
            // checked here; ServicesConfiguration.Validate runs when the MSI is built.
            switch (displayType)
            {
                case ServiceConfigDisplayType.EPS:
                    config.EPSDisplayName = displayNameTextBox.Text;
                    config.EPSDescription = descriptionTextBox.Text;
                    break;
                case ServiceConfigDisplayType.DriveWatcher:
                    config.DriveDisplayName = displayNameTextBox.Text;
                    config.DriveDescription = descriptionTextBox.Text;
                    break;
                case ServiceConfigDisplayType.Watchdog:
                    config.SMDisplayName = displayNameTextBox.Text;
                    config.SMDescription = descriptionTextBox.Text;
                    break;
            }

            // A caller of ShowDialog reads OK here as the sign that the new values were stored.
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
            if( disposing )
            {
                // InitializeComponent never assigns components, so it stays null and this check
                // skips the call.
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
            this.displayNameLabel = new System.Windows.Forms.Label();
            this.displayNameTextBox = new System.Windows.Forms.TextBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // displayNameLabel
            // 
            this.displayNameLabel.AutoSize = true;
            this.displayNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.displayNameLabel.Location = new System.Drawing.Point(12, 15);
            this.displayNameLabel.Name = "displayNameLabel";
            this.displayNameLabel.Size = new System.Drawing.Size(73, 13);
            this.displayNameLabel.TabIndex = 0;
            this.displayNameLabel.Text = "Display name:";
            // 
            // displayNameTextBox
            // 
            this.displayNameTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.displayNameTextBox.Location = new System.Drawing.Point(100, 12);
            this.displayNameTextBox.Name = "displayNameTextBox";
            this.displayNameTextBox.Size = new System.Drawing.Size(332, 20);
            this.displayNameTextBox.TabIndex = 1;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descriptionLabel.Location = new System.Drawing.Point(12, 41);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(63, 13);
            this.descriptionLabel.TabIndex = 2;
            this.descriptionLabel.Text = "Description:";
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descriptionTextBox.Location = new System.Drawing.Point(100, 38);
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.Size = new System.Drawing.Size(332, 20);
            this.descriptionTextBox.TabIndex = 3;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(306, 72);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(60, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "Ok";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(372, 72);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(60, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ServicesConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 105);
            this.Controls.Add(this.displayNameLabel);
            this.Controls.Add(this.displayNameTextBox);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.descriptionTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServicesConfigurationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Service";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Left null because no designer component needs a container; Dispose checks for that.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label displayNameLabel;
        private System.Windows.Forms.TextBox displayNameTextBox;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.TextBox descriptionTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        #endregion Windows Forms Designer
    }
}
