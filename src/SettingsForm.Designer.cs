namespace QuickNote
{
    partial class SettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbBeeps = new System.Windows.Forms.CheckBox();
            this.cbConfirmationDialogs = new System.Windows.Forms.CheckBox();
            this.targetLabel = new System.Windows.Forms.Label();
            this.unfiledNotesRadioButton = new System.Windows.Forms.RadioButton();
            this.notebookAndSectionRadioButton = new System.Windows.Forms.RadioButton();
            this.notebookListbox = new System.Windows.Forms.ListBox();
            this.sectionListbox = new System.Windows.Forms.ListBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbBeeps
            // 
            this.cbBeeps.AutoSize = true;
            this.cbBeeps.Location = new System.Drawing.Point(12, 12);
            this.cbBeeps.Name = "cbBeeps";
            this.cbBeeps.TabIndex = 0;
            this.cbBeeps.Text = "&Beep when a note is created";
            // 
            // cbConfirmationDialogs
            // 
            this.cbConfirmationDialogs.AutoSize = true;
            this.cbConfirmationDialogs.Location = new System.Drawing.Point(12, 35);
            this.cbConfirmationDialogs.Name = "cbConfirmationDialogs";
            this.cbConfirmationDialogs.TabIndex = 1;
            this.cbConfirmationDialogs.Text = "&Confirm each note that is created";
            // 
            // targetLabel
            // 
            this.targetLabel.AutoSize = true;
            this.targetLabel.Location = new System.Drawing.Point(12, 64);
            this.targetLabel.Name = "targetLabel";
            this.targetLabel.Text = "New notes go to:";
            // 
            // unfiledNotesRadioButton
            // 
            this.unfiledNotesRadioButton.AutoSize = true;
            this.unfiledNotesRadioButton.Location = new System.Drawing.Point(12, 84);
            this.unfiledNotesRadioButton.Name = "unfiledNotesRadioButton";
            this.unfiledNotesRadioButton.TabIndex = 2;
            this.unfiledNotesRadioButton.Text = "&Unfiled notes";
            // 
            // notebookAndSectionRadioButton
            // 
            this.notebookAndSectionRadioButton.AutoSize = true;
            this.notebookAndSectionRadioButton.Location = new System.Drawing.Point(12, 107);
            this.notebookAndSectionRadioButton.Name = "notebookAndSectionRadioButton";
            this.notebookAndSectionRadioButton.TabIndex = 3;
            this.notebookAndSectionRadioButton.Text = "&The notebook and section below";
            // 
            // notebookListbox
            // 
            this.notebookListbox.Location = new System.Drawing.Point(12, 132);
            this.notebookListbox.Name = "notebookListbox";
            this.notebookListbox.Size = new System.Drawing.Size(140, 134);
            this.notebookListbox.TabIndex = 4;
            this.notebookListbox.SelectedIndexChanged += new System.EventHandler(this.notebookListbox_SelectedIndexChanged);
            // 
            // sectionListbox
            // 
            this.sectionListbox.Location = new System.Drawing.Point(160, 132);
            this.sectionListbox.Name = "sectionListbox";
            this.sectionListbox.Size = new System.Drawing.Size(140, 134);
            this.sectionListbox.TabIndex = 5;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(144, 276);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(225, 276);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(312, 311);
            this.Controls.Add(this.cbBeeps);
            this.Controls.Add(this.cbConfirmationDialogs);
            this.Controls.Add(this.targetLabel);
            this.Controls.Add(this.unfiledNotesRadioButton);
            this.Controls.Add(this.notebookAndSectionRadioButton);
            this.Controls.Add(this.notebookListbox);
            this.Controls.Add(this.sectionListbox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QuickNote settings";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.CheckBox cbBeeps;
        internal System.Windows.Forms.CheckBox cbConfirmationDialogs;
        private System.Windows.Forms.Label targetLabel;
        internal System.Windows.Forms.RadioButton unfiledNotesRadioButton;
        private System.Windows.Forms.RadioButton notebookAndSectionRadioButton;
        internal System.Windows.Forms.ListBox notebookListbox;
        internal System.Windows.Forms.ListBox sectionListbox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
