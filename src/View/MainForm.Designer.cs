namespace DorveRix.ZaldaTor.View {
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using Utils.Delegates;

    public partial class MainForm {

        private System.ComponentModel.IContainer components = null;

        private ToolStrip mainToolStrip;
        private ToolStripButton newButton;
        private ToolStripButton openButton;
        private ToolStripButton saveButton;
        private ToolStripButton saveAsButton;
        private ToolStripSeparator mainToolStripSeparator1;
        private ToolStripButton playButton;
        private ToolStripButton playStepButton;
        private ToolStripButton recordButton;
        private ToolStripButton stopButton;
        private StatusStrip mainStatusStrip;
        private SplitContainer mainSplitContainer;
        private Panel browserPanel;
        private SplitContainer transactionSplitContainer;
        private Panel transactionStepsPanel;
        private Label addressLabel;
        private ToolStrip transactionToolStrip;
        private TextBox _addressTextBox;
        private ToolStripButton deleteStepButton;
        private ToolStripSeparator transactionToolStripSeparator1;
        private ToolStripButton insertOpenUrlStepButton;
        private ToolStripButton insertMouseClickStepButton;
        private ToolStripButton insertFillFormStepButton;
        private ToolStripButton insertWaitForButton;
        private ToolStripButton insertPauseStepButton;
        private ToolStripButton insertChangeWindowStepButton;
        private ToolStripButton insertStopWatchStepButton;
        private ToolStripButton insertCheckStepButton;
        private ToolStripButton insertParserStepButton;
        private ProgressBar progressBar;
        private ToolStripButton pauseButton;
        private ToolStripButton insertCloseWindowStepButton;
        private ToolStripButton _errorToolStripButton;
        private ToolStripButton editTransactionPropertiesButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton deleteCookiesButton;
        private ToolStripButton showInfoButton;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripDropDownButton languageButton;
        private ToolStripButton insertPopupHandlerStepButton;
        private ToolStripButton refreshHtmlStructureButton;
        private ToolStripButton insertManualPauseButton;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {

            if (disposing && (components != null)) {
                components.Dispose();
            }

            _applicationController.StopQueueItemProcessing();
            _applicationController.EndObserverTransmission();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.newButton = new System.Windows.Forms.ToolStripButton();
            this.openButton = new System.Windows.Forms.ToolStripButton();
            this.saveButton = new System.Windows.Forms.ToolStripButton();
            this.saveAsButton = new System.Windows.Forms.ToolStripButton();
            this.mainToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.playButton = new System.Windows.Forms.ToolStripButton();
            this.playStepButton = new System.Windows.Forms.ToolStripButton();
            this.pauseButton = new System.Windows.Forms.ToolStripButton();
            this.stopButton = new System.Windows.Forms.ToolStripButton();
            this.recordButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteCookiesButton = new System.Windows.Forms.ToolStripButton();
            this.showInfoButton = new System.Windows.Forms.ToolStripButton();
            this.languageButton = new System.Windows.Forms.ToolStripDropDownButton();
            this._errorToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.refreshHtmlStructureButton = new System.Windows.Forms.ToolStripButton();
            this.mainStatusStrip = new System.Windows.Forms.StatusStrip();
            this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.browserPanel = new System.Windows.Forms.Panel();
            this._addressTextBox = new System.Windows.Forms.TextBox();
            this.addressLabel = new System.Windows.Forms.Label();
            this.transactionSplitContainer = new System.Windows.Forms.SplitContainer();
            this.transactionStepsPanel = new System.Windows.Forms.Panel();
            this.transactionToolStrip = new System.Windows.Forms.ToolStrip();
            this.deleteStepButton = new System.Windows.Forms.ToolStripButton();
            this.editTransactionPropertiesButton = new System.Windows.Forms.ToolStripButton();
            this.transactionToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.insertOpenUrlStepButton = new System.Windows.Forms.ToolStripButton();
            this.insertMouseClickStepButton = new System.Windows.Forms.ToolStripButton();
            this.insertFillFormStepButton = new System.Windows.Forms.ToolStripButton();
            this.insertChangeWindowStepButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.insertCheckStepButton = new System.Windows.Forms.ToolStripButton();
            this.insertPauseStepButton = new System.Windows.Forms.ToolStripButton();
            this.insertWaitForButton = new System.Windows.Forms.ToolStripButton();
            this.insertParserStepButton = new System.Windows.Forms.ToolStripButton();
            this.insertCloseWindowStepButton = new System.Windows.Forms.ToolStripButton();
            this.insertStopWatchStepButton = new System.Windows.Forms.ToolStripButton();
            this.insertPopupHandlerStepButton = new System.Windows.Forms.ToolStripButton();
            this.insertManualPauseButton = new System.Windows.Forms.ToolStripButton();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.mainToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).BeginInit();
            this.mainSplitContainer.Panel1.SuspendLayout();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            this.browserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.transactionSplitContainer)).BeginInit();
            this.transactionSplitContainer.Panel1.SuspendLayout();
            this.transactionSplitContainer.SuspendLayout();
            this.transactionStepsPanel.SuspendLayout();
            this.transactionToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newButton,
            this.openButton,
            this.saveButton,
            this.saveAsButton,
            this.mainToolStripSeparator1,
            this.playButton,
            this.playStepButton,
            this.pauseButton,
            this.stopButton,
            this.recordButton,
            this.toolStripSeparator1,
            this.deleteCookiesButton,
            this.showInfoButton,
            this.languageButton,
            this._errorToolStripButton,
            this.refreshHtmlStructureButton});
            this.mainToolStrip.Location = new System.Drawing.Point(0, 0);
            this.mainToolStrip.Name = "mainToolStrip";
            this.mainToolStrip.Size = new System.Drawing.Size(2167, 50);
            this.mainToolStrip.TabIndex = 0;
            this.mainToolStrip.Text = "toolStrip1";
            // 
            // newButton
            // 
            this.newButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newButton.Image = ((System.Drawing.Image)(resources.GetObject("newButton.Image")));
            this.newButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.newButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newButton.Name = "newButton";
            this.newButton.Size = new System.Drawing.Size(46, 44);
            this.newButton.Tag = "new";
            this.newButton.Click += new System.EventHandler(this.newButton_Click);
            // 
            // openButton
            // 
            this.openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openButton.Image = ((System.Drawing.Image)(resources.GetObject("openButton.Image")));
            this.openButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.openButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(46, 44);
            this.openButton.Tag = "open";
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveButton.Image = ((System.Drawing.Image)(resources.GetObject("saveButton.Image")));
            this.saveButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.saveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(46, 44);
            this.saveButton.Tag = "save";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // saveAsButton
            // 
            this.saveAsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveAsButton.Image = ((System.Drawing.Image)(resources.GetObject("saveAsButton.Image")));
            this.saveAsButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.saveAsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveAsButton.Name = "saveAsButton";
            this.saveAsButton.Size = new System.Drawing.Size(46, 44);
            this.saveAsButton.Tag = "saveAs";
            this.saveAsButton.Click += new System.EventHandler(this.saveAsButton_Click);
            // 
            // mainToolStripSeparator1
            // 
            this.mainToolStripSeparator1.Name = "mainToolStripSeparator1";
            this.mainToolStripSeparator1.Size = new System.Drawing.Size(6, 50);
            // 
            // playButton
            // 
            this.playButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.playButton.Enabled = false;
            this.playButton.Image = ((System.Drawing.Image)(resources.GetObject("playButton.Image")));
            this.playButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.playButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.playButton.Name = "playButton";
            this.playButton.Size = new System.Drawing.Size(46, 44);
            this.playButton.Tag = "play";
            this.playButton.Click += new System.EventHandler(this.playButton_Click);
            // 
            // playStepButton
            // 
            this.playStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.playStepButton.Enabled = false;
            this.playStepButton.Image = ((System.Drawing.Image)(resources.GetObject("playStepButton.Image")));
            this.playStepButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.playStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.playStepButton.Name = "playStepButton";
            this.playStepButton.Size = new System.Drawing.Size(46, 44);
            this.playStepButton.Tag = "playStep";
            this.playStepButton.Click += new System.EventHandler(this.playStepButton_Click);
            // 
            // pauseButton
            // 
            this.pauseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pauseButton.Enabled = false;
            this.pauseButton.Image = ((System.Drawing.Image)(resources.GetObject("pauseButton.Image")));
            this.pauseButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.pauseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pauseButton.Name = "pauseButton";
            this.pauseButton.Size = new System.Drawing.Size(46, 44);
            this.pauseButton.Tag = "pause";
            this.pauseButton.Click += new System.EventHandler(this.pauseButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopButton.Enabled = false;
            this.stopButton.Image = ((System.Drawing.Image)(resources.GetObject("stopButton.Image")));
            this.stopButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.stopButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(46, 44);
            this.stopButton.Tag = "stop";
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // recordButton
            // 
            this.recordButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.recordButton.Image = ((System.Drawing.Image)(resources.GetObject("recordButton.Image")));
            this.recordButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.recordButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.recordButton.Name = "recordButton";
            this.recordButton.Size = new System.Drawing.Size(46, 44);
            this.recordButton.Tag = "record";
            this.recordButton.Click += new System.EventHandler(this.recordButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 50);
            // 
            // deleteCookiesButton
            // 
            this.deleteCookiesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteCookiesButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteCookiesButton.Image")));
            this.deleteCookiesButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.deleteCookiesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteCookiesButton.Name = "deleteCookiesButton";
            this.deleteCookiesButton.Size = new System.Drawing.Size(46, 44);
            this.deleteCookiesButton.Tag = "deleteCookies";
            this.deleteCookiesButton.Click += new System.EventHandler(this.deleteCookiesButton_Click);
            // 
            // showInfoButton
            // 
            this.showInfoButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showInfoButton.Image = ((System.Drawing.Image)(resources.GetObject("showInfoButton.Image")));
            this.showInfoButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.showInfoButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.showInfoButton.Name = "showInfoButton";
            this.showInfoButton.Size = new System.Drawing.Size(46, 44);
            this.showInfoButton.Tag = "showInfo";
            this.showInfoButton.Click += new System.EventHandler(this.showInfoButton_Click);
            // 
            // languageButton
            // 
            this.languageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.languageButton.Image = ((System.Drawing.Image)(resources.GetObject("languageButton.Image")));
            this.languageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.languageButton.Name = "languageButton";
            this.languageButton.Size = new System.Drawing.Size(22, 44);
            this.languageButton.Tag = "language";
            // 
            // _errorToolStripButton
            // 
            this._errorToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._errorToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_errorToolStripButton.Image")));
            this._errorToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._errorToolStripButton.Name = "_errorToolStripButton";
            this._errorToolStripButton.Size = new System.Drawing.Size(91, 36);
            this._errorToolStripButton.Text = "ERROR";
            this._errorToolStripButton.Visible = false;
            this._errorToolStripButton.Click += new System.EventHandler(this._errorToolStripButton_Click);
            // 
            // refreshHtmlStructureButton
            // 
            this.refreshHtmlStructureButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.refreshHtmlStructureButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshHtmlStructureButton.Image")));
            this.refreshHtmlStructureButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshHtmlStructureButton.Name = "refreshHtmlStructureButton";
            this.refreshHtmlStructureButton.Size = new System.Drawing.Size(46, 36);
            this.refreshHtmlStructureButton.Text = "R";
            this.refreshHtmlStructureButton.Visible = false;
            this.refreshHtmlStructureButton.Click += new System.EventHandler(this.refreshHtmlStructureButton_Click);
            // 
            // mainStatusStrip
            // 
            this.mainStatusStrip.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.mainStatusStrip.Location = new System.Drawing.Point(0, 1213);
            this.mainStatusStrip.Name = "mainStatusStrip";
            this.mainStatusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 28, 0);
            this.mainStatusStrip.Size = new System.Drawing.Size(2167, 22);
            this.mainStatusStrip.TabIndex = 1;
            this.mainStatusStrip.Text = "statusStrip1";
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitContainer.Location = new System.Drawing.Point(0, 50);
            this.mainSplitContainer.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.mainSplitContainer.Name = "mainSplitContainer";
            // 
            // mainSplitContainer.Panel1
            // 
            this.mainSplitContainer.Panel1.Controls.Add(this.browserPanel);
            // 
            // mainSplitContainer.Panel2
            // 
            this.mainSplitContainer.Panel2.Controls.Add(this.transactionSplitContainer);
            this.mainSplitContainer.Size = new System.Drawing.Size(2167, 1163);
            this.mainSplitContainer.SplitterDistance = 1625;
            this.mainSplitContainer.SplitterWidth = 8;
            this.mainSplitContainer.TabIndex = 2;
            // 
            // browserPanel
            // 
            this.browserPanel.Controls.Add(this._addressTextBox);
            this.browserPanel.Controls.Add(this.addressLabel);
            this.browserPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browserPanel.Location = new System.Drawing.Point(0, 0);
            this.browserPanel.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.browserPanel.Name = "browserPanel";
            this.browserPanel.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.browserPanel.Size = new System.Drawing.Size(1625, 1163);
            this.browserPanel.TabIndex = 0;
            // 
            // _addressTextBox
            // 
            this._addressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._addressTextBox.Location = new System.Drawing.Point(116, 8);
            this._addressTextBox.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this._addressTextBox.Name = "_addressTextBox";
            this._addressTextBox.Size = new System.Drawing.Size(1499, 31);
            this._addressTextBox.TabIndex = 1;
            this._addressTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.addressTextBox_KeyUp);
            // 
            // addressLabel
            // 
            this.addressLabel.AutoSize = true;
            this.addressLabel.Location = new System.Drawing.Point(13, 15);
            this.addressLabel.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Size = new System.Drawing.Size(0, 25);
            this.addressLabel.TabIndex = 0;
            // 
            // transactionSplitContainer
            // 
            this.transactionSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.transactionSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.transactionSplitContainer.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.transactionSplitContainer.Name = "transactionSplitContainer";
            this.transactionSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // transactionSplitContainer.Panel1
            // 
            this.transactionSplitContainer.Panel1.Controls.Add(this.transactionStepsPanel);
            this.transactionSplitContainer.Panel2.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.transactionSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.transactionSplitContainer.Size = new System.Drawing.Size(534, 1163);
            this.transactionSplitContainer.SplitterDistance = 376;
            this.transactionSplitContainer.SplitterWidth = 8;
            this.transactionSplitContainer.TabIndex = 0;
            // 
            // transactionStepsPanel
            // 
            this.transactionStepsPanel.Controls.Add(this.transactionToolStrip);
            this.transactionStepsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.transactionStepsPanel.Location = new System.Drawing.Point(0, 0);
            this.transactionStepsPanel.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.transactionStepsPanel.Name = "transactionStepsPanel";
            this.transactionStepsPanel.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.transactionStepsPanel.Size = new System.Drawing.Size(534, 376);
            this.transactionStepsPanel.TabIndex = 0;
            // 
            // transactionToolStrip
            // 
            this.transactionToolStrip.Dock = System.Windows.Forms.DockStyle.Left;
            this.transactionToolStrip.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.transactionToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteStepButton,
            this.editTransactionPropertiesButton,
            this.transactionToolStripSeparator1,
            this.insertOpenUrlStepButton,
            this.insertMouseClickStepButton,
            this.insertFillFormStepButton,
            this.insertChangeWindowStepButton,
            this.toolStripSeparator2,
            this.insertCheckStepButton,
            this.insertPauseStepButton,
            this.insertWaitForButton,
            this.insertParserStepButton,
            this.insertCloseWindowStepButton,
            this.insertStopWatchStepButton,
            this.insertPopupHandlerStepButton,
            this.insertManualPauseButton});
            this.transactionToolStrip.Location = new System.Drawing.Point(7, 6);
            this.transactionToolStrip.Name = "transactionToolStrip";
            this.transactionToolStrip.Size = new System.Drawing.Size(64, 364);
            this.transactionToolStrip.TabIndex = 1;
            this.transactionToolStrip.Text = "transactionToolStrip";
            // 
            // deleteStepButton
            // 
            this.deleteStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteStepButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteStepButton.Image")));
            this.deleteStepButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.deleteStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteStepButton.Name = "deleteStepButton";
            this.deleteStepButton.Size = new System.Drawing.Size(59, 22);
            this.deleteStepButton.Tag = "deleteStep";
            this.deleteStepButton.Click += new System.EventHandler(this.deleteStepButton_Click);
            // 
            // editTransactionPropertiesButton
            // 
            this.editTransactionPropertiesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editTransactionPropertiesButton.Image = ((System.Drawing.Image)(resources.GetObject("editTransactionPropertiesButton.Image")));
            this.editTransactionPropertiesButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.editTransactionPropertiesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editTransactionPropertiesButton.Name = "editTransactionPropertiesButton";
            this.editTransactionPropertiesButton.Size = new System.Drawing.Size(59, 20);
            this.editTransactionPropertiesButton.Tag = "editTransactionProperties";
            this.editTransactionPropertiesButton.Click += new System.EventHandler(this.editTransactionPropertiesButton_Click);
            // 
            // transactionToolStripSeparator1
            // 
            this.transactionToolStripSeparator1.Name = "transactionToolStripSeparator1";
            this.transactionToolStripSeparator1.Size = new System.Drawing.Size(59, 6);
            // 
            // insertOpenUrlStepButton
            // 
            this.insertOpenUrlStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertOpenUrlStepButton.Image = ((System.Drawing.Image)(resources.GetObject("insertOpenUrlStepButton.Image")));
            this.insertOpenUrlStepButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.insertOpenUrlStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertOpenUrlStepButton.Name = "insertOpenUrlStepButton";
            this.insertOpenUrlStepButton.Size = new System.Drawing.Size(59, 22);
            this.insertOpenUrlStepButton.Tag = "insertStep_openUrl";
            this.insertOpenUrlStepButton.Click += new System.EventHandler(this.insertOpenUrlStepButton_Click);
            // 
            // insertMouseClickStepButton
            // 
            this.insertMouseClickStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertMouseClickStepButton.Image = ((System.Drawing.Image)(resources.GetObject("insertMouseClickStepButton.Image")));
            this.insertMouseClickStepButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.insertMouseClickStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertMouseClickStepButton.Name = "insertMouseClickStepButton";
            this.insertMouseClickStepButton.Size = new System.Drawing.Size(59, 22);
            this.insertMouseClickStepButton.Tag = "insertStep_click";
            this.insertMouseClickStepButton.Click += new System.EventHandler(this.insertMouseClickStepButton_Click);
            // 
            // insertFillFormStepButton
            // 
            this.insertFillFormStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertFillFormStepButton.Image = ((System.Drawing.Image)(resources.GetObject("insertFillFormStepButton.Image")));
            this.insertFillFormStepButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.insertFillFormStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertFillFormStepButton.Name = "insertFillFormStepButton";
            this.insertFillFormStepButton.Size = new System.Drawing.Size(59, 22);
            this.insertFillFormStepButton.Tag = "insertStep_fillFormField";
            this.insertFillFormStepButton.Click += new System.EventHandler(this.insertFillFormStepButton_Click);
            // 
            // insertChangeWindowStepButton
            // 
            this.insertChangeWindowStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertChangeWindowStepButton.Image = ((System.Drawing.Image)(resources.GetObject("insertChangeWindowStepButton.Image")));
            this.insertChangeWindowStepButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.insertChangeWindowStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertChangeWindowStepButton.Name = "insertChangeWindowStepButton";
            this.insertChangeWindowStepButton.Size = new System.Drawing.Size(59, 22);
            this.insertChangeWindowStepButton.Tag = "insertStep_changeWindow";
            this.insertChangeWindowStepButton.Click += new System.EventHandler(this.insertChangeWindowStepButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(59, 6);
            // 
            // insertCheckStepButton
            // 
            this.insertCheckStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertCheckStepButton.Image = ((System.Drawing.Image)(resources.GetObject("insertCheckStepButton.Image")));
            this.insertCheckStepButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.insertCheckStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertCheckStepButton.Name = "insertCheckStepButton";
            this.insertCheckStepButton.Size = new System.Drawing.Size(59, 22);
            this.insertCheckStepButton.Tag = "insertStep_check";
            this.insertCheckStepButton.Click += new System.EventHandler(this.insertCheckStepButton_Click);
            // 
            // insertPauseStepButton
            // 
            this.insertPauseStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertPauseStepButton.Image = ((System.Drawing.Image)(resources.GetObject("insertPauseStepButton.Image")));
            this.insertPauseStepButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.insertPauseStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertPauseStepButton.Name = "insertPauseStepButton";
            this.insertPauseStepButton.Size = new System.Drawing.Size(59, 22);
            this.insertPauseStepButton.Tag = "insertStep_pause";
            this.insertPauseStepButton.Click += new System.EventHandler(this.insertPauseStepButton_Click);
            // 
            // insertWaitForButton
            // 
            this.insertWaitForButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertWaitForButton.Image = ((System.Drawing.Image)(resources.GetObject("insertWaitForButton.Image")));
            this.insertWaitForButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.insertWaitForButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertWaitForButton.Name = "insertWaitForButton";
            this.insertWaitForButton.Size = new System.Drawing.Size(59, 22);
            this.insertWaitForButton.Tag = "insertStep_waitFor";
            this.insertWaitForButton.Click += new System.EventHandler(this.insertWaitForStepButton_Click);
            // 
            // insertParserStepButton
            // 
            this.insertParserStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertParserStepButton.Image = ((System.Drawing.Image)(resources.GetObject("insertParserStepButton.Image")));
            this.insertParserStepButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.insertParserStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertParserStepButton.Name = "insertParserStepButton";
            this.insertParserStepButton.Size = new System.Drawing.Size(59, 22);
            this.insertParserStepButton.Tag = "insertStep_parser";
            this.insertParserStepButton.Click += new System.EventHandler(this.insertParserStepButton_Click);
            // 
            // insertCloseWindowStepButton
            // 
            this.insertCloseWindowStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertCloseWindowStepButton.Image = ((System.Drawing.Image)(resources.GetObject("insertCloseWindowStepButton.Image")));
            this.insertCloseWindowStepButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.insertCloseWindowStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertCloseWindowStepButton.Name = "insertCloseWindowStepButton";
            this.insertCloseWindowStepButton.Size = new System.Drawing.Size(46, 22);
            this.insertCloseWindowStepButton.Tag = "insertStep_closeWindow";
            this.insertCloseWindowStepButton.Visible = false;
            this.insertCloseWindowStepButton.Click += new System.EventHandler(this.insertCloseWindowStepButton_Click);
            // 
            // insertStopWatchStepButton
            // 
            this.insertStopWatchStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertStopWatchStepButton.Image = ((System.Drawing.Image)(resources.GetObject("insertStopWatchStepButton.Image")));
            this.insertStopWatchStepButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.insertStopWatchStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertStopWatchStepButton.Name = "insertStopWatchStepButton";
            this.insertStopWatchStepButton.Size = new System.Drawing.Size(46, 22);
            this.insertStopWatchStepButton.Tag = "insertStep_stopWatch";
            this.insertStopWatchStepButton.Visible = false;
            this.insertStopWatchStepButton.Click += new System.EventHandler(this.insertStopWatchStepButton_Click);
            // 
            // insertPopupHandlerStepButton
            // 
            this.insertPopupHandlerStepButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.insertPopupHandlerStepButton.Image = ((System.Drawing.Image)(resources.GetObject("insertPopupHandlerStepButton.Image")));
            this.insertPopupHandlerStepButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertPopupHandlerStepButton.Name = "insertPopupHandlerStepButton";
            this.insertPopupHandlerStepButton.Size = new System.Drawing.Size(49, 36);
            this.insertPopupHandlerStepButton.Tag = "insertStep_popupHandler";
            this.insertPopupHandlerStepButton.Text = "PH";
            this.insertPopupHandlerStepButton.Visible = false;
            this.insertPopupHandlerStepButton.Click += new System.EventHandler(this.insertPopupHandlerStepButton_Click);
            // 
            // insertManualPauseButton
            // 
            this.insertManualPauseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.insertManualPauseButton.Image = ((System.Drawing.Image)(resources.GetObject("insertManualPauseButton.Image")));
            this.insertManualPauseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.insertManualPauseButton.Name = "insertManualPauseButton";
            this.insertManualPauseButton.Size = new System.Drawing.Size(46, 32);
            this.insertManualPauseButton.Text = "toolStripButton1";
            this.insertManualPauseButton.Visible = false;
            this.insertManualPauseButton.Click += new System.EventHandler(this.insertManualPauseButton_Click);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(20, 1206);
            this.progressBar.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(659, 19);
            this.progressBar.TabIndex = 3;
            this.progressBar.Visible = false;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2167, 1235);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.mainStatusStrip);
            this.Controls.Add(this.mainToolStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.Name = "MainForm";
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).EndInit();
            this.mainSplitContainer.ResumeLayout(false);
            this.browserPanel.ResumeLayout(false);
            this.browserPanel.PerformLayout();
            this.transactionSplitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.transactionSplitContainer)).EndInit();
            this.transactionSplitContainer.ResumeLayout(false);
            this.transactionStepsPanel.ResumeLayout(false);
            this.transactionStepsPanel.PerformLayout();
            this.transactionToolStrip.ResumeLayout(false);
            this.transactionToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

      }

        #endregion

    }
}
