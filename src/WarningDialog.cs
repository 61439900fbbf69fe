using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace EvneNo.Deployment
{
    /// <summary>
    /// A Yes/No confirmation that shows a message, a list of links and a question. ShowDialog
    /// returns DialogResult.Yes or DialogResult.No; closing the window any other way counts as
    /// No.
    /// </summary>
    public class WarningDialog : System.Windows.Forms.Form
    {
        #region Fields

        /// <summary>
        /// Space between the stacked texts and above the buttons.
        /// </summary>
        private const int Spacing = 10;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The links come separated by "\n" and are shown one per line; each line is a link of
        /// its own. The dialog grows to fit the texts.
        /// </summary>
        public WarningDialog(string title, string message, string links, string question)
        {
            InitializeComponent();
            this.Text = title;
            messageLabel.Text = message;
            questionLabel.Text = question;
            SetLinks(links ?? string.Empty);
            ArrangeControls(!string.IsNullOrEmpty(linksLinkLabel.Text));
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Puts the links into the link label, one per line, and makes each non-empty line a
        /// separate link whose data is the address itself.
        /// </summary>
        private void SetLinks(string links)
        {
            linksLinkLabel.Text = links;
            linksLinkLabel.Links.Clear();

            int start = 0;
            foreach (string line in links.Split('\n'))
            {
                string address = line.TrimEnd('\r');
                if (address.Trim().Length > 0)
                {
                    linksLinkLabel.Links.Add(start, address.Length, address.Trim());
                }
                start += line.Length + 1;
            }
        }

        /// <summary>
        /// Stacks the message, the links (when there are any) and the question, each as tall as
        /// its wrapped text, and puts the buttons below them.
        /// </summary>
        private void ArrangeControls(bool hasLinks)
        {
            int top = PlaceLabel(messageLabel, messageLabel.Top);
            linksLinkLabel.Visible = hasLinks;
            if (hasLinks)
            {
                top = PlaceLabel(linksLinkLabel, top);
            }
            top = PlaceLabel(questionLabel, top);

            // The buttons are anchored to the bottom, so the size is set before they are placed.
            this.ClientSize = new Size(this.ClientSize.Width, top + yesButton.Height + 12);
            yesButton.Top = top;
            noButton.Top = top;
        }

        /// <summary>
        /// Moves the label to top and sizes it to its text wrapped at the label's width. Returns
        /// where the next control starts.
        /// </summary>
        private static int PlaceLabel(Label label, int top)
        {
            Size textSize = TextRenderer.MeasureText(label.Text, label.Font,
                new Size(label.Width, int.MaxValue), TextFormatFlags.WordBreak);
            label.Top = top;
            label.Height = textSize.Height;
            return top + textSize.Height + Spacing;
        }

        private void linksLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start((string)e.Link.LinkData);
        }

        private void WarningDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing with the title bar's X leaves Cancel (or None); that counts as No. The
            // check also keeps the result from being set again when it already is Yes or No.
            if (this.DialogResult != DialogResult.Yes && this.DialogResult != DialogResult.No)
            {
                this.DialogResult = DialogResult.No;
            }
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
            this.messageLabel = new System.Windows.Forms.Label();
            this.linksLinkLabel = new System.Windows.Forms.LinkLabel();
            this.questionLabel = new System.Windows.Forms.Label();
            this.yesButton = new System.Windows.Forms.Button();
            this.noButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.messageLabel.Location = new System.Drawing.Point(12, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(456, 13);
            this.messageLabel.TabIndex = 0;
            // 
            // linksLinkLabel
            // 
            this.linksLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linksLinkLabel.Location = new System.Drawing.Point(12, 35);
            this.linksLinkLabel.Name = "linksLinkLabel";
            this.linksLinkLabel.Size = new System.Drawing.Size(456, 13);
            this.linksLinkLabel.TabIndex = 1;
            this.linksLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linksLinkLabel_LinkClicked);
            // 
            // questionLabel
            // 
            this.questionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.questionLabel.Location = new System.Drawing.Point(12, 58);
            this.questionLabel.Name = "questionLabel";
            this.questionLabel.Size = new System.Drawing.Size(456, 13);
            this.questionLabel.TabIndex = 2;
            // 
            // yesButton
            // 
            this.yesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.yesButton.Location = new System.Drawing.Point(342, 81);
            this.yesButton.Name = "yesButton";
            this.yesButton.Size = new System.Drawing.Size(60, 23);
            this.yesButton.TabIndex = 3;
            this.yesButton.Text = "Yes";
            this.yesButton.UseVisualStyleBackColor = true;
            // 
            // noButton
            // 
            this.noButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.noButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.noButton.Location = new System.Drawing.Point(408, 81);
            this.noButton.Name = "noButton";
            this.noButton.Size = new System.Drawing.Size(60, 23);
            this.noButton.TabIndex = 4;
            this.noButton.Text = "No";
            this.noButton.UseVisualStyleBackColor = true;
            // 
            // WarningDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 116);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.linksLinkLabel);
            this.Controls.Add(this.questionLabel);
            this.Controls.Add(this.yesButton);
            this.Controls.Add(this.noButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WarningDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Warning";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WarningDialog_FormClosing);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.LinkLabel linksLinkLabel;
        private System.Windows.Forms.Label questionLabel;
        private System.Windows.Forms.Button yesButton;
        private System.Windows.Forms.Button noButton;
        #endregion Windows Forms Designer
    }
}
