namespace DorleFen.BirokratSyncAgent
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this._loginPanel = new System.Windows.Forms.Panel();
            this.button4 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this._licencesListBox = new System.Windows.Forms.ListBox();
            this._licenseExportsView = new System.Windows.Forms.Panel();
            this._selectedBusinessYearLabel = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this._importAllButton = new System.Windows.Forms.Button();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this._licenseLabel = new System.Windows.Forms.Label();
            this._sqlServerLabel = new System.Windows.Forms.Label();
            this._businessYearsListBox = new System.Windows.Forms.ListBox();
            this._licenseChoosingPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this._businessYearChoosingPanel = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._changeLicenseButton = new System.Windows.Forms.ToolStripButton();
            this._changeBusinessYearButton = new System.Windows.Forms.ToolStripButton();
            this._logoutButton = new System.Windows.Forms.ToolStripButton();
            this._userIdentityName = new System.Windows.Forms.ToolStripLabel();
            this._loginPanel.SuspendLayout();
            this._licenseExportsView.SuspendLayout();
            this._licenseChoosingPanel.SuspendLayout();
            this._businessYearChoosingPanel.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _loginPanel
            // 
            this._loginPanel.Controls.Add(this.button4);
            this._loginPanel.Controls.Add(this.label1);
            this._loginPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._loginPanel.Location = new System.Drawing.Point(0, 25);
            this._loginPanel.Margin = new System.Windows.Forms.Padding(0);
            this._loginPanel.Name = "_loginPanel";
            this._loginPanel.Size = new System.Drawing.Size(566, 281);
            this._loginPanel.TabIndex = 7;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(150, 35);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(100, 34);
            this.button4.TabIndex = 5;
            this.button4.Text = "PRIJAVA";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(566, 281);
            this.label1.TabIndex = 0;
            this.label1.Text = "Za nadaljevanje se najprej prijavite.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _licencesListBox
            // 
            this._licencesListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._licencesListBox.FormattingEnabled = true;
            this._licencesListBox.Location = new System.Drawing.Point(0, 0);
            this._licencesListBox.Name = "_licencesListBox";
            this._licencesListBox.Size = new System.Drawing.Size(566, 281);
            this._licencesListBox.TabIndex = 0;
            this._licencesListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnLicenseSelected);
            // 
            // _licenseExportsView
            // 
            this._licenseExportsView.Controls.Add(this._selectedBusinessYearLabel);
            this._licenseExportsView.Controls.Add(this.button3);
            this._licenseExportsView.Controls.Add(this.button2);
            this._licenseExportsView.Controls.Add(this.button1);
            this._licenseExportsView.Controls.Add(this.progressBar2);
            this._licenseExportsView.Controls.Add(this.progressBar1);
            this._licenseExportsView.Controls.Add(this._importAllButton);
            this._licenseExportsView.Controls.Add(this.listBox2);
            this._licenseExportsView.Controls.Add(this.label3);
            this._licenseExportsView.Controls.Add(this._licenseLabel);
            this._licenseExportsView.Controls.Add(this._sqlServerLabel);
            this._licenseExportsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._licenseExportsView.Location = new System.Drawing.Point(0, 25);
            this._licenseExportsView.Margin = new System.Windows.Forms.Padding(0);
            this._licenseExportsView.Name = "_licenseExportsView";
            this._licenseExportsView.Size = new System.Drawing.Size(566, 281);
            this._licenseExportsView.TabIndex = 1;
            // 
            // _selectedBusinessYearLabel
            // 
            this._selectedBusinessYearLabel.Location = new System.Drawing.Point(9, 58);
            this._selectedBusinessYearLabel.Name = "_selectedBusinessYearLabel";
            this._selectedBusinessYearLabel.Size = new System.Drawing.Size(241, 23);
            this._selectedBusinessYearLabel.TabIndex = 12;
            this._selectedBusinessYearLabel.Text = "Poslovno leto:";
            this._selectedBusinessYearLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(312, 45);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(150, 30);
            this.button3.TabIndex = 11;
            this.button3.Text = "Uvozi partnerje v DorleFen";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.ImportPartners);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(312, 9);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(150, 30);
            this.button2.TabIndex = 10;
            this.button2.Text = "Uvozi artikle v DorleFen";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.ImportItems);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(186, 127);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 9;
            this.button1.Text = "Osvezi";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // progressBar2
            // 
            this.progressBar2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar2.Location = new System.Drawing.Point(12, 217);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(542, 23);
            this.progressBar2.TabIndex = 8;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(12, 246);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(542, 23);
            this.progressBar1.TabIndex = 7;
            // 
            // _importAllButton
            // 
            this._importAllButton.Location = new System.Drawing.Point(12, 309);
            this._importAllButton.Name = "_importAllButton";
            this._importAllButton.Size = new System.Drawing.Size(75, 23);
            this._importAllButton.TabIndex = 6;
            this._importAllButton.Text = "Uvozi vse";
            this._importAllButton.UseVisualStyleBackColor = true;
            this._importAllButton.Click += new System.EventHandler(this._importAllButton_Click);
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(12, 156);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(249, 147);
            this.listBox2.TabIndex = 5;
            this.listBox2.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBox2_MouseDoubleClick);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 130);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(241, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = "Čakajoči uvozi:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _licenseLabel
            // 
            this._licenseLabel.Location = new System.Drawing.Point(9, 32);
            this._licenseLabel.Name = "_licenseLabel";
            this._licenseLabel.Size = new System.Drawing.Size(241, 23);
            this._licenseLabel.TabIndex = 3;
            this._licenseLabel.Text = "Licenca:";
            this._licenseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _sqlServerLabel
            // 
            this._sqlServerLabel.Location = new System.Drawing.Point(9, 9);
            this._sqlServerLabel.Name = "_sqlServerLabel";
            this._sqlServerLabel.Size = new System.Drawing.Size(241, 23);
            this._sqlServerLabel.TabIndex = 0;
            this._sqlServerLabel.Text = "SQL server:";
            this._sqlServerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _businessYearsListBox
            // 
            this._businessYearsListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._businessYearsListBox.FormattingEnabled = true;
            this._businessYearsListBox.Location = new System.Drawing.Point(0, 0);
            this._businessYearsListBox.Name = "_businessYearsListBox";
            this._businessYearsListBox.Size = new System.Drawing.Size(566, 281);
            this._businessYearsListBox.TabIndex = 0;
            this._businessYearsListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnBusinessYearSelected);
            // 
            // _licenseChoosingPanel
            // 
            this._licenseChoosingPanel.Controls.Add(this.label2);
            this._licenseChoosingPanel.Controls.Add(this._licencesListBox);
            this._licenseChoosingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._licenseChoosingPanel.Location = new System.Drawing.Point(0, 25);
            this._licenseChoosingPanel.Name = "_licenseChoosingPanel";
            this._licenseChoosingPanel.Size = new System.Drawing.Size(566, 281);
            this._licenseChoosingPanel.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(566, 281);
            this.label2.TabIndex = 1;
            this.label2.Text = "Nimate pravice za uporabo tega programa.";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _businessYearChoosingPanel
            // 
            this._businessYearChoosingPanel.Controls.Add(this._businessYearsListBox);
            this._businessYearChoosingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._businessYearChoosingPanel.Location = new System.Drawing.Point(0, 25);
            this._businessYearChoosingPanel.Name = "_businessYearChoosingPanel";
            this._businessYearChoosingPanel.Size = new System.Drawing.Size(566, 281);
            this._businessYearChoosingPanel.TabIndex = 9;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton1,
            this._changeLicenseButton,
            this._changeBusinessYearButton,
            this._logoutButton,
            this._userIdentityName});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(566, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkForUpdatesToolStripMenuItem});
            this.toolStripDropDownButton1.Image = global::DorleFen.BirokratSyncAgent.Properties.Resources.baseline_help_outline_black_18dp;
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(74, 22);
            this.toolStripDropDownButton1.Text = "Pomoč";
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
            this.checkForUpdatesToolStripMenuItem.Text = "Preveri za posodobitve";
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.CheckForUpdates);
            // 
            // _changeLicenseButton
            // 
            this._changeLicenseButton.Image = global::DorleFen.BirokratSyncAgent.Properties.Resources.baseline_sync_alt_black_18dp;
            this._changeLicenseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._changeLicenseButton.Name = "_changeLicenseButton";
            this._changeLicenseButton.Size = new System.Drawing.Size(125, 22);
            this._changeLicenseButton.Text = "Zamenjava licence";
            this._changeLicenseButton.Visible = false;
            this._changeLicenseButton.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // _changeBusinessYearButton
            // 
            this._changeBusinessYearButton.Image = global::DorleFen.BirokratSyncAgent.Properties.Resources.baseline_sync_alt_black_18dp;
            this._changeBusinessYearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._changeBusinessYearButton.Name = "_changeBusinessYearButton";
            this._changeBusinessYearButton.Size = new System.Drawing.Size(171, 22);
            this._changeBusinessYearButton.Text = "Zamenjava poslovnega leta";
            this._changeBusinessYearButton.Visible = false;
            this._changeBusinessYearButton.Click += new System.EventHandler(this._changeBusinessYearButton_Click);
            // 
            // _logoutButton
            // 
            this._logoutButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._logoutButton.Image = global::DorleFen.BirokratSyncAgent.Properties.Resources.baseline_power_settings_new_black_18dp;
            this._logoutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._logoutButton.Name = "_logoutButton";
            this._logoutButton.Size = new System.Drawing.Size(64, 22);
            this._logoutButton.Text = "Odjava";
            this._logoutButton.Visible = false;
            this._logoutButton.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // _userIdentityName
            // 
            this._userIdentityName.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this._userIdentityName.Name = "_userIdentityName";
            this._userIdentityName.Size = new System.Drawing.Size(72, 22);
            this._userIdentityName.Text = "Ime Priimek";
            this._userIdentityName.Visible = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(566, 306);
            this.Controls.Add(this._loginPanel);
            this.Controls.Add(this._licenseChoosingPanel);
            this.Controls.Add(this._licenseExportsView);
            this.Controls.Add(this._businessYearChoosingPanel);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "Form1";
            this.Text = "Form1";
            this._loginPanel.ResumeLayout(false);
            this._licenseExportsView.ResumeLayout(false);
            this._licenseChoosingPanel.ResumeLayout(false);
            this._businessYearChoosingPanel.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel _loginPanel;
        private System.Windows.Forms.ListBox _licencesListBox;
        private System.Windows.Forms.Panel _licenseExportsView;
        private System.Windows.Forms.Label _sqlServerLabel;
        private System.Windows.Forms.Label _licenseLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.Button _importAllButton;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ListBox _businessYearsListBox;
        private System.Windows.Forms.Panel _licenseChoosingPanel;
        private System.Windows.Forms.Panel _businessYearChoosingPanel;
        private System.Windows.Forms.Label _selectedBusinessYearLabel;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton _logoutButton;
        private System.Windows.Forms.ToolStripLabel _userIdentityName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripButton _changeLicenseButton;
        private System.Windows.Forms.ToolStripButton _changeBusinessYearButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button4;
    }
}
