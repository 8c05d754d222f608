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
            this._loginButton = new System.Windows.Forms.Button();
            this._loginLabel = new System.Windows.Forms.Label();
            this._licencesListBox = new System.Windows.Forms.ListBox();
            this._licenseExportsView = new System.Windows.Forms.Panel();
            this._selectedBusinessYearLabel = new System.Windows.Forms.Label();
            this._importPartnersButton = new System.Windows.Forms.Button();
            this._importItemsButton = new System.Windows.Forms.Button();
            this._refreshButton = new System.Windows.Forms.Button();
            this._exportsProgressBar = new System.Windows.Forms.ProgressBar();
            this._rowsProgressBar = new System.Windows.Forms.ProgressBar();
            this._importAllButton = new System.Windows.Forms.Button();
            this._pendingExportsListBox = new System.Windows.Forms.ListBox();
            this._pendingExportsLabel = new System.Windows.Forms.Label();
            this._licenseLabel = new System.Windows.Forms.Label();
            this._sqlServerLabel = new System.Windows.Forms.Label();
            this._businessYearsListBox = new System.Windows.Forms.ListBox();
            this._licenseChoosingPanel = new System.Windows.Forms.Panel();
            this._noRightsLabel = new System.Windows.Forms.Label();
            this._businessYearChoosingPanel = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this._helpDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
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
            this._loginPanel.Controls.Add(this._loginButton);
            this._loginPanel.Controls.Add(this._loginLabel);
            this._loginPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._loginPanel.Location = new System.Drawing.Point(0, 25);
            this._loginPanel.Margin = new System.Windows.Forms.Padding(0);
            this._loginPanel.Name = "_loginPanel";
            this._loginPanel.Size = new System.Drawing.Size(566, 281);
            this._loginPanel.TabIndex = 7;
            // 
            // _loginButton
            // 
            this._loginButton.Location = new System.Drawing.Point(150, 35);
            this._loginButton.Name = "_loginButton";
            this._loginButton.Size = new System.Drawing.Size(100, 34);
            this._loginButton.TabIndex = 5;
            this._loginButton.Text = "PRIJAVA";
            this._loginButton.UseVisualStyleBackColor = true;
            this._loginButton.Click += new System.EventHandler(this._loginButton_Click);
            // 
            // _loginLabel
            // 
            this._loginLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._loginLabel.Location = new System.Drawing.Point(0, 0);
            this._loginLabel.Name = "_loginLabel";
            this._loginLabel.Size = new System.Drawing.Size(566, 281);
            this._loginLabel.TabIndex = 0;
            this._loginLabel.Text = "Za nadaljevanje se najprej prijavite.";
            this._loginLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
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
            this._licenseExportsView.Controls.Add(this._importPartnersButton);
            this._licenseExportsView.Controls.Add(this._importItemsButton);
            this._licenseExportsView.Controls.Add(this._refreshButton);
            this._licenseExportsView.Controls.Add(this._exportsProgressBar);
            this._licenseExportsView.Controls.Add(this._rowsProgressBar);
            this._licenseExportsView.Controls.Add(this._importAllButton);
            this._licenseExportsView.Controls.Add(this._pendingExportsListBox);
            this._licenseExportsView.Controls.Add(this._pendingExportsLabel);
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
            // _importPartnersButton
            // 
            this._importPartnersButton.Location = new System.Drawing.Point(312, 45);
            this._importPartnersButton.Name = "_importPartnersButton";
            this._importPartnersButton.Size = new System.Drawing.Size(150, 30);
            this._importPartnersButton.TabIndex = 11;
            this._importPartnersButton.Text = "Uvozi partnerje v DorleFen";
            this._importPartnersButton.UseVisualStyleBackColor = true;
            this._importPartnersButton.Click += new System.EventHandler(this.ImportPartners);
            // 
            // _importItemsButton
            // 
            this._importItemsButton.Location = new System.Drawing.Point(312, 9);
            this._importItemsButton.Name = "_importItemsButton";
            this._importItemsButton.Size = new System.Drawing.Size(150, 30);
            this._importItemsButton.TabIndex = 10;
            this._importItemsButton.Text = "Uvozi artikle v DorleFen";
            this._importItemsButton.UseVisualStyleBackColor = true;
            this._importItemsButton.Click += new System.EventHandler(this.ImportItems);
            // 
            // _refreshButton
            // 
            this._refreshButton.Location = new System.Drawing.Point(186, 127);
            this._refreshButton.Name = "_refreshButton";
            this._refreshButton.Size = new System.Drawing.Size(75, 23);
            this._refreshButton.TabIndex = 9;
            this._refreshButton.Text = "Osvezi";
            this._refreshButton.UseVisualStyleBackColor = true;
            this._refreshButton.Click += new System.EventHandler(this._refreshButton_Click);
            // 
            // _exportsProgressBar
            // 
            this._exportsProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._exportsProgressBar.Location = new System.Drawing.Point(12, 217);
            this._exportsProgressBar.Name = "_exportsProgressBar";
            this._exportsProgressBar.Size = new System.Drawing.Size(542, 23);
            this._exportsProgressBar.TabIndex = 8;
            // 
            // _rowsProgressBar
            // 
            this._rowsProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._rowsProgressBar.Location = new System.Drawing.Point(12, 246);
            this._rowsProgressBar.Name = "_rowsProgressBar";
            this._rowsProgressBar.Size = new System.Drawing.Size(542, 23);
            this._rowsProgressBar.TabIndex = 7;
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
            // _pendingExportsListBox
            // 
            this._pendingExportsListBox.FormattingEnabled = true;
            this._pendingExportsListBox.Location = new System.Drawing.Point(12, 156);
            this._pendingExportsListBox.Name = "_pendingExportsListBox";
            this._pendingExportsListBox.Size = new System.Drawing.Size(249, 147);
            this._pendingExportsListBox.TabIndex = 5;
            this._pendingExportsListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._pendingExportsListBox_MouseDoubleClick);
            // 
            // _pendingExportsLabel
            // 
            this._pendingExportsLabel.Location = new System.Drawing.Point(12, 130);
            this._pendingExportsLabel.Name = "_pendingExportsLabel";
            this._pendingExportsLabel.Size = new System.Drawing.Size(241, 23);
            this._pendingExportsLabel.TabIndex = 4;
            this._pendingExportsLabel.Text = "Čakajoči uvozi:";
            this._pendingExportsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this._licenseChoosingPanel.Controls.Add(this._noRightsLabel);
            this._licenseChoosingPanel.Controls.Add(this._licencesListBox);
            this._licenseChoosingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._licenseChoosingPanel.Location = new System.Drawing.Point(0, 25);
            this._licenseChoosingPanel.Name = "_licenseChoosingPanel";
            this._licenseChoosingPanel.Size = new System.Drawing.Size(566, 281);
            this._licenseChoosingPanel.TabIndex = 8;
            // 
            // _noRightsLabel
            // 
            this._noRightsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._noRightsLabel.Location = new System.Drawing.Point(0, 0);
            this._noRightsLabel.Name = "_noRightsLabel";
            this._noRightsLabel.Size = new System.Drawing.Size(566, 281);
            this._noRightsLabel.TabIndex = 1;
            this._noRightsLabel.Text = "Nimate pravice za uporabo tega programa.";
            this._noRightsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            this._helpDropDownButton,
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
            // _helpDropDownButton
            // 
            this._helpDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkForUpdatesToolStripMenuItem});
            this._helpDropDownButton.Image = global::DorleFen.BirokratSyncAgent.Properties.Resources.baseline_help_outline_black_18dp;
            this._helpDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._helpDropDownButton.Name = "_helpDropDownButton";
            this._helpDropDownButton.Size = new System.Drawing.Size(74, 22);
            this._helpDropDownButton.Text = "Pomoč";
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
            this._changeLicenseButton.Click += new System.EventHandler(this._changeLicenseButton_Click);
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
            this._logoutButton.Click += new System.EventHandler(this._logoutButton_Click);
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
        private System.Windows.Forms.Label _pendingExportsLabel;
        private System.Windows.Forms.ListBox _pendingExportsListBox;
        private System.Windows.Forms.Button _importAllButton;
        private System.Windows.Forms.ProgressBar _rowsProgressBar;
        private System.Windows.Forms.ProgressBar _exportsProgressBar;
        private System.Windows.Forms.Button _refreshButton;
        private System.Windows.Forms.Button _importPartnersButton;
        private System.Windows.Forms.Button _importItemsButton;
        private System.Windows.Forms.ListBox _businessYearsListBox;
        private System.Windows.Forms.Panel _licenseChoosingPanel;
        private System.Windows.Forms.Panel _businessYearChoosingPanel;
        private System.Windows.Forms.Label _selectedBusinessYearLabel;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton _helpDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton _logoutButton;
        private System.Windows.Forms.ToolStripLabel _userIdentityName;
        private System.Windows.Forms.Label _loginLabel;
        private System.Windows.Forms.ToolStripButton _changeLicenseButton;
        private System.Windows.Forms.ToolStripButton _changeBusinessYearButton;
        private System.Windows.Forms.Label _noRightsLabel;
        private System.Windows.Forms.Button _loginButton;
    }
}
