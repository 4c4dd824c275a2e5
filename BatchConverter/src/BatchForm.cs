/*
 * Builds a batch job in a tabbed window and runs it over a list of files. The job's process and
 * render lists are edited in place through TaskList calls, then guiFillTasks rebuilds the matching
 * ListView from the list. Metadata text boxes are copied into job.MetadataSet only on Save and
 * Start. The files collection and the listFiles box must stay aligned index for index. During a
 * run, Engine raises events through status, and each event becomes one row on the Status tab.
 */
#region usings
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SoundForge;
#endregion

namespace BatchConverter
{
	/// <summary>
	/// BatchForm: the batch converter's main window. It holds the job and the file list, and runs
	/// the batch through Engine.
	/// </summary>
	public class BatchForm : Form
	{
		//Binding members
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabFiles;
		private System.Windows.Forms.TabPage tabProcess;
		private System.Windows.Forms.TabPage tabSave;
		private System.Windows.Forms.TabPage tabMetadata;
		private System.Windows.Forms.TabPage tabStatus;
		private System.Windows.Forms.ListBox listFiles;
		private System.Windows.Forms.Button btnAddFiles;
		private System.Windows.Forms.Button btnAddFolder;
		private System.Windows.Forms.Button btnAddOpen;
		private System.Windows.Forms.Button btnRemoveFile;
		private System.Windows.Forms.Label lblEffect;
		private System.Windows.Forms.ComboBox comboEffects;
		private System.Windows.Forms.Label lblPreset;
		private System.Windows.Forms.ComboBox comboPresets;
		private System.Windows.Forms.Button btnProcessAdd;
		private System.Windows.Forms.ListView listProcess;
		private System.Windows.Forms.ColumnHeader colProcessEffect;
		private System.Windows.Forms.ColumnHeader colProcessPreset;
		private System.Windows.Forms.Button btnProcessRemove;
		private System.Windows.Forms.Button btnProcessUp;
		private System.Windows.Forms.Button btnProcessDown;
		private System.Windows.Forms.ListView listRender;
		private System.Windows.Forms.ColumnHeader colRenderFormat;
		private System.Windows.Forms.ColumnHeader colRenderTemplate;
		private System.Windows.Forms.ColumnHeader colRenderAppend;
		private System.Windows.Forms.ColumnHeader colRenderFolder;
		private System.Windows.Forms.Button btnRenderAdd;
		private System.Windows.Forms.Button btnRenderEdit;
		private System.Windows.Forms.Button btnRenderRemove;
		private System.Windows.Forms.Button btnRenderUp;
		private System.Windows.Forms.Button btnRenderDown;
		private System.Windows.Forms.ListView listStatus;
		private System.Windows.Forms.ColumnHeader colStatusFile;
		private System.Windows.Forms.ColumnHeader colStatusOutput;
		private System.Windows.Forms.ColumnHeader colStatusStep;
		private System.Windows.Forms.ColumnHeader colStatusStatus;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label lblTask;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnClose;

		//Metadata rows, one for each field of Metadata
		private static string[] metaFields = { "Artist", "Album", "TrackNo", "Title", "Genre", "Subject", "Engineer", "Copyright", "CreationDate", "Comments", "Location", "WebPage", "Keywords" };
		/// <summary>
		/// Index i ties together a Metadata property name in metaFields, its label here, and
		/// metaText[i] and metaForce[i], so both arrays need the same length and order.
		/// </summary>
		private static string[] metaLabels = { "Artist:", "Album:", "Track No.:", "Title:", "Genre:", "Subject:", "Engineer:", "Copyright:", "Created:", "Comments:", "Location:", "Web Page:", "Keywords:" };
		private TextBox[] metaText = new TextBox[metaFields.Length];
		private CheckBox[] metaForce = new CheckBox[metaFields.Length];

		//Non-Binding members
		SoundForge.IScriptableApp	app;
		Rules						batchRules = new Rules();	//also sets Rules.SameAsSource, which loading a job needs
		BatchJob					job = new BatchJob();
		/// <summary>
		/// guiAddFile appends to files and listFiles together, and btnRemoveFile_Click removes the
		/// same index from both, so listFiles.SelectedIndex can address files directly.
		/// </summary>
		FileRegionCollection		files = new FileRegionCollection();
		Engine.Status				status = new Engine.Status();

		public BatchForm(IScriptableApp appIn)
		{
			// This must come first, because guiBuildMetadataTab adds its controls to tabMetadata,
			// which is created here.
			InitializeComponent();
			app = appIn;
			guiBuildMetadataTab();
			status.StatusEvent += new Engine.Status.StatusEventHandler(guiStatusEvent);
			// This needs app, which is why app is assigned first. Selecting the first effect
			// raises SelectedIndexChanged, which fills the preset combo.
			guiGetEffects();
			guiShowJob();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabFiles = new System.Windows.Forms.TabPage();
			this.tabProcess = new System.Windows.Forms.TabPage();
			this.tabSave = new System.Windows.Forms.TabPage();
			this.tabMetadata = new System.Windows.Forms.TabPage();
			this.tabStatus = new System.Windows.Forms.TabPage();
			this.listFiles = new System.Windows.Forms.ListBox();
			this.btnAddFiles = new System.Windows.Forms.Button();
			this.btnAddFolder = new System.Windows.Forms.Button();
			this.btnAddOpen = new System.Windows.Forms.Button();
			this.btnRemoveFile = new System.Windows.Forms.Button();
			this.lblEffect = new System.Windows.Forms.Label();
			this.comboEffects = new System.Windows.Forms.ComboBox();
			this.lblPreset = new System.Windows.Forms.Label();
			this.comboPresets = new System.Windows.Forms.ComboBox();
			this.btnProcessAdd = new System.Windows.Forms.Button();
			this.listProcess = new System.Windows.Forms.ListView();
			this.colProcessEffect = new System.Windows.Forms.ColumnHeader();
			this.colProcessPreset = new System.Windows.Forms.ColumnHeader();
			this.btnProcessRemove = new System.Windows.Forms.Button();
			this.btnProcessUp = new System.Windows.Forms.Button();
			this.btnProcessDown = new System.Windows.Forms.Button();
			this.listRender = new System.Windows.Forms.ListView();
			this.colRenderFormat = new System.Windows.Forms.ColumnHeader();
			this.colRenderTemplate = new System.Windows.Forms.ColumnHeader();
			this.colRenderAppend = new System.Windows.Forms.ColumnHeader();
			this.colRenderFolder = new System.Windows.Forms.ColumnHeader();
			this.btnRenderAdd = new System.Windows.Forms.Button();
			this.btnRenderEdit = new System.Windows.Forms.Button();
			this.btnRenderRemove = new System.Windows.Forms.Button();
			this.btnRenderUp = new System.Windows.Forms.Button();
			this.btnRenderDown = new System.Windows.Forms.Button();
			this.listStatus = new System.Windows.Forms.ListView();
			this.colStatusFile = new System.Windows.Forms.ColumnHeader();
			this.colStatusOutput = new System.Windows.Forms.ColumnHeader();
			this.colStatusStep = new System.Windows.Forms.ColumnHeader();
			this.colStatusStatus = new System.Windows.Forms.ColumnHeader();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.lblTask = new System.Windows.Forms.Label();
			this.btnNew = new System.Windows.Forms.Button();
			this.btnOpen = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnStart = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tabFiles.SuspendLayout();
			this.tabProcess.SuspendLayout();
			this.tabSave.SuspendLayout();
			this.tabStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabFiles);
			this.tabControl.Controls.Add(this.tabProcess);
			this.tabControl.Controls.Add(this.tabSave);
			this.tabControl.Controls.Add(this.tabMetadata);
			this.tabControl.Controls.Add(this.tabStatus);
			this.tabControl.Location = new System.Drawing.Point(8, 8);
			this.tabControl.Name = "tabControl";
			this.tabControl.Size = new System.Drawing.Size(584, 360);
			this.tabControl.TabIndex = 0;
			// 
			// tabFiles
			// 
			this.tabFiles.Controls.Add(this.listFiles);
			this.tabFiles.Controls.Add(this.btnAddFiles);
			this.tabFiles.Controls.Add(this.btnAddFolder);
			this.tabFiles.Controls.Add(this.btnAddOpen);
			this.tabFiles.Controls.Add(this.btnRemoveFile);
			this.tabFiles.Name = "tabFiles";
			this.tabFiles.Text = "Files";
			// 
			// listFiles
			// 
			this.listFiles.HorizontalScrollbar = true;
			this.listFiles.Location = new System.Drawing.Point(8, 8);
			this.listFiles.Name = "listFiles";
			this.listFiles.Size = new System.Drawing.Size(448, 316);
			this.listFiles.TabIndex = 0;
			// 
			// btnAddFiles
			// 
			this.btnAddFiles.Location = new System.Drawing.Point(464, 8);
			this.btnAddFiles.Name = "btnAddFiles";
			this.btnAddFiles.Size = new System.Drawing.Size(104, 23);
			this.btnAddFiles.TabIndex = 1;
			this.btnAddFiles.Text = "Add &Files...";
			this.btnAddFiles.Click += new System.EventHandler(this.btnAddFiles_Click);
			// 
			// btnAddFolder
			// 
			this.btnAddFolder.Location = new System.Drawing.Point(464, 36);
			this.btnAddFolder.Name = "btnAddFolder";
			this.btnAddFolder.Size = new System.Drawing.Size(104, 23);
			this.btnAddFolder.TabIndex = 2;
			this.btnAddFolder.Text = "Add F&older...";
			this.btnAddFolder.Click += new System.EventHandler(this.btnAddFolder_Click);
			// 
			// btnAddOpen
			// 
			this.btnAddOpen.Location = new System.Drawing.Point(464, 64);
			this.btnAddOpen.Name = "btnAddOpen";
			this.btnAddOpen.Size = new System.Drawing.Size(104, 23);
			this.btnAddOpen.TabIndex = 3;
			this.btnAddOpen.Text = "Add O&pen Files";
			this.btnAddOpen.Click += new System.EventHandler(this.btnAddOpen_Click);
			// 
			// btnRemoveFile
			// 
			this.btnRemoveFile.Location = new System.Drawing.Point(464, 92);
			this.btnRemoveFile.Name = "btnRemoveFile";
			this.btnRemoveFile.Size = new System.Drawing.Size(104, 23);
			this.btnRemoveFile.TabIndex = 4;
			this.btnRemoveFile.Text = "&Remove";
			this.btnRemoveFile.Click += new System.EventHandler(this.btnRemoveFile_Click);
			// 
			// tabProcess
			// 
			this.tabProcess.Controls.Add(this.lblEffect);
			this.tabProcess.Controls.Add(this.comboEffects);
			this.tabProcess.Controls.Add(this.lblPreset);
			this.tabProcess.Controls.Add(this.comboPresets);
			this.tabProcess.Controls.Add(this.btnProcessAdd);
			this.tabProcess.Controls.Add(this.listProcess);
			this.tabProcess.Controls.Add(this.btnProcessRemove);
			this.tabProcess.Controls.Add(this.btnProcessUp);
			this.tabProcess.Controls.Add(this.btnProcessDown);
			this.tabProcess.Name = "tabProcess";
			this.tabProcess.Text = "Process";
			// 
			// lblEffect
			// 
			this.lblEffect.Location = new System.Drawing.Point(8, 11);
			this.lblEffect.Name = "lblEffect";
			this.lblEffect.Size = new System.Drawing.Size(40, 16);
			this.lblEffect.Text = "Effect:";
			// 
			// comboEffects
			// 
			this.comboEffects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboEffects.Location = new System.Drawing.Point(48, 8);
			this.comboEffects.Name = "comboEffects";
			this.comboEffects.Size = new System.Drawing.Size(184, 21);
			this.comboEffects.Sorted = true;
			this.comboEffects.TabIndex = 0;
			this.comboEffects.SelectedIndexChanged += new System.EventHandler(this.comboEffects_SelectedIndexChanged);
			// 
			// lblPreset
			// 
			this.lblPreset.Location = new System.Drawing.Point(240, 11);
			this.lblPreset.Name = "lblPreset";
			this.lblPreset.Size = new System.Drawing.Size(40, 16);
			this.lblPreset.Text = "Preset:";
			// 
			// comboPresets
			// 
			this.comboPresets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboPresets.Location = new System.Drawing.Point(280, 8);
			this.comboPresets.Name = "comboPresets";
			this.comboPresets.Size = new System.Drawing.Size(176, 21);
			this.comboPresets.TabIndex = 1;
			// 
			// btnProcessAdd
			// 
			this.btnProcessAdd.Location = new System.Drawing.Point(464, 8);
			this.btnProcessAdd.Name = "btnProcessAdd";
			this.btnProcessAdd.Size = new System.Drawing.Size(104, 23);
			this.btnProcessAdd.TabIndex = 2;
			this.btnProcessAdd.Text = "&Add";
			this.btnProcessAdd.Click += new System.EventHandler(this.btnProcessAdd_Click);
			// 
			// listProcess
			// 
			this.listProcess.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colProcessEffect, this.colProcessPreset });
			this.listProcess.FullRowSelect = true;
			this.listProcess.HideSelection = false;
			this.listProcess.Location = new System.Drawing.Point(8, 40);
			this.listProcess.MultiSelect = false;
			this.listProcess.Name = "listProcess";
			this.listProcess.Size = new System.Drawing.Size(448, 284);
			this.listProcess.TabIndex = 3;
			this.listProcess.View = System.Windows.Forms.View.Details;
			this.colProcessEffect.Text = "Effect";
			this.colProcessEffect.Width = 220;
			this.colProcessPreset.Text = "Preset";
			this.colProcessPreset.Width = 220;
			// 
			// btnProcessRemove
			// 
			this.btnProcessRemove.Location = new System.Drawing.Point(464, 40);
			this.btnProcessRemove.Name = "btnProcessRemove";
			this.btnProcessRemove.Size = new System.Drawing.Size(104, 23);
			this.btnProcessRemove.TabIndex = 4;
			this.btnProcessRemove.Text = "&Remove";
			this.btnProcessRemove.Click += new System.EventHandler(this.btnProcessRemove_Click);
			// 
			// btnProcessUp
			// 
			this.btnProcessUp.Location = new System.Drawing.Point(464, 68);
			this.btnProcessUp.Name = "btnProcessUp";
			this.btnProcessUp.Size = new System.Drawing.Size(104, 23);
			this.btnProcessUp.TabIndex = 5;
			this.btnProcessUp.Text = "Move &Up";
			this.btnProcessUp.Click += new System.EventHandler(this.btnProcessUp_Click);
			// 
			// btnProcessDown
			// 
			this.btnProcessDown.Location = new System.Drawing.Point(464, 96);
			this.btnProcessDown.Name = "btnProcessDown";
			this.btnProcessDown.Size = new System.Drawing.Size(104, 23);
			this.btnProcessDown.TabIndex = 6;
			this.btnProcessDown.Text = "Move &Down";
			this.btnProcessDown.Click += new System.EventHandler(this.btnProcessDown_Click);
			// 
			// tabSave
			// 
			this.tabSave.Controls.Add(this.listRender);
			this.tabSave.Controls.Add(this.btnRenderAdd);
			this.tabSave.Controls.Add(this.btnRenderEdit);
			this.tabSave.Controls.Add(this.btnRenderRemove);
			this.tabSave.Controls.Add(this.btnRenderUp);
			this.tabSave.Controls.Add(this.btnRenderDown);
			this.tabSave.Name = "tabSave";
			this.tabSave.Text = "Save";
			// 
			// listRender
			// 
			this.listRender.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colRenderFormat, this.colRenderTemplate, this.colRenderAppend, this.colRenderFolder });
			this.listRender.FullRowSelect = true;
			this.listRender.HideSelection = false;
			this.listRender.Location = new System.Drawing.Point(8, 8);
			this.listRender.MultiSelect = false;
			this.listRender.Name = "listRender";
			this.listRender.Size = new System.Drawing.Size(448, 316);
			this.listRender.TabIndex = 0;
			this.listRender.View = System.Windows.Forms.View.Details;
			this.colRenderFormat.Text = "Format";
			this.colRenderFormat.Width = 120;
			this.colRenderTemplate.Text = "Template";
			this.colRenderTemplate.Width = 120;
			this.colRenderAppend.Text = "Name append";
			this.colRenderAppend.Width = 90;
			this.colRenderFolder.Text = "Folder";
			this.colRenderFolder.Width = 110;
			// 
			// btnRenderAdd
			// 
			this.btnRenderAdd.Location = new System.Drawing.Point(464, 8);
			this.btnRenderAdd.Name = "btnRenderAdd";
			this.btnRenderAdd.Size = new System.Drawing.Size(104, 23);
			this.btnRenderAdd.TabIndex = 1;
			this.btnRenderAdd.Text = "&Add...";
			this.btnRenderAdd.Click += new System.EventHandler(this.btnRenderAdd_Click);
			// 
			// btnRenderEdit
			// 
			this.btnRenderEdit.Location = new System.Drawing.Point(464, 36);
			this.btnRenderEdit.Name = "btnRenderEdit";
			this.btnRenderEdit.Size = new System.Drawing.Size(104, 23);
			this.btnRenderEdit.TabIndex = 2;
			this.btnRenderEdit.Text = "&Edit...";
			this.btnRenderEdit.Click += new System.EventHandler(this.btnRenderEdit_Click);
			// 
			// btnRenderRemove
			// 
			this.btnRenderRemove.Location = new System.Drawing.Point(464, 64);
			this.btnRenderRemove.Name = "btnRenderRemove";
			this.btnRenderRemove.Size = new System.Drawing.Size(104, 23);
			this.btnRenderRemove.TabIndex = 3;
			this.btnRenderRemove.Text = "&Remove";
			this.btnRenderRemove.Click += new System.EventHandler(this.btnRenderRemove_Click);
			// 
			// btnRenderUp
			// 
			this.btnRenderUp.Location = new System.Drawing.Point(464, 92);
			this.btnRenderUp.Name = "btnRenderUp";
			this.btnRenderUp.Size = new System.Drawing.Size(104, 23);
			this.btnRenderUp.TabIndex = 4;
			this.btnRenderUp.Text = "Move &Up";
			this.btnRenderUp.Click += new System.EventHandler(this.btnRenderUp_Click);
			// 
			// btnRenderDown
			// 
			this.btnRenderDown.Location = new System.Drawing.Point(464, 120);
			this.btnRenderDown.Name = "btnRenderDown";
			this.btnRenderDown.Size = new System.Drawing.Size(104, 23);
			this.btnRenderDown.TabIndex = 5;
			this.btnRenderDown.Text = "Move &Down";
			this.btnRenderDown.Click += new System.EventHandler(this.btnRenderDown_Click);
			// 
			// tabMetadata
			// 
			this.tabMetadata.Name = "tabMetadata";
			this.tabMetadata.Text = "Metadata";
			// 
			// tabStatus
			// 
			this.tabStatus.Controls.Add(this.listStatus);
			this.tabStatus.Name = "tabStatus";
			this.tabStatus.Text = "Status";
			// 
			// listStatus
			// 
			this.listStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colStatusFile, this.colStatusOutput, this.colStatusStep, this.colStatusStatus });
			this.listStatus.FullRowSelect = true;
			this.listStatus.Location = new System.Drawing.Point(8, 8);
			this.listStatus.Name = "listStatus";
			this.listStatus.Size = new System.Drawing.Size(560, 316);
			this.listStatus.TabIndex = 0;
			this.listStatus.View = System.Windows.Forms.View.Details;
			this.colStatusFile.Text = "File";
			this.colStatusFile.Width = 110;
			this.colStatusOutput.Text = "Output";
			this.colStatusOutput.Width = 170;
			this.colStatusStep.Text = "Step";
			this.colStatusStep.Width = 190;
			this.colStatusStatus.Text = "Status";
			this.colStatusStatus.Width = 80;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(8, 376);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(584, 16);
			// 
			// lblTask
			// 
			this.lblTask.Location = new System.Drawing.Point(8, 396);
			this.lblTask.Name = "lblTask";
			this.lblTask.Size = new System.Drawing.Size(584, 16);
			// 
			// btnNew
			// 
			this.btnNew.Location = new System.Drawing.Point(8, 420);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(72, 23);
			this.btnNew.TabIndex = 1;
			this.btnNew.Text = "&New";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnOpen
			// 
			this.btnOpen.Location = new System.Drawing.Point(88, 420);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(72, 23);
			this.btnOpen.TabIndex = 2;
			this.btnOpen.Text = "&Open...";
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(168, 420);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(72, 23);
			this.btnSave.TabIndex = 3;
			this.btnSave.Text = "Sa&ve...";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnStart
			// 
			this.btnStart.Location = new System.Drawing.Point(360, 420);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(72, 23);
			this.btnStart.TabIndex = 4;
			this.btnStart.Text = "&Start";
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(440, 420);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(520, 420);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(72, 23);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "C&lose";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// BatchForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 452);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.lblTask);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.btnOpen);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnStart);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "BatchForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Batch Converter";
			this.tabControl.ResumeLayout(false);
			this.tabFiles.ResumeLayout(false);
			this.tabProcess.ResumeLayout(false);
			this.tabSave.ResumeLayout(false);
			this.tabStatus.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// One label, text box and Force check box for each metadata field.
		/// </summary>
		private void guiBuildMetadataTab()
		{
			for (int i = 0; i < metaFields.Length; i++)
			{
				Label label = new Label();
				// Rows are 24 pixels apart, and the label sits 3 pixels lower to line up with its
				// text box. For Keywords, i = 12, so its text box is at y = 8 + 288 = 296.
				label.Location = new Point(8, 11 + i * 24);
				label.Size = new Size(72, 16);
				label.Text = metaLabels[i];
				metaText[i] = new TextBox();
				metaText[i].Location = new Point(80, 8 + i * 24);
				// The name comes from the field name, for example "textArtist" and "forceArtist".
				metaText[i].Name = "text" + metaFields[i];
				metaText[i].Size = new Size(408, 20);
				metaForce[i] = new CheckBox();
				metaForce[i].Location = new Point(496, 8 + i * 24);
				metaForce[i].Name = "force" + metaFields[i];
				metaForce[i].Size = new Size(64, 20);
				metaForce[i].Text = "Force";
				tabMetadata.Controls.AddRange(new Control[] { label, metaText[i], metaForce[i] });
			}
		}

		#region GUI Logic methods
		public void guiUpdateStatus(double percent, string task)
		{
			// The percent is clamped to 0–100 before the cast, because ProgressBar.Value throws
			// outside its default range. For example, 104.7 gives 100, -3 gives 0 and 55.9
			// truncates to 55.
			progressBar.Value = (int)Math.Max(0, Math.Min(100, percent));
			lblTask.Text = task;
		}

		private void guiStatusEvent(object sender, Engine.StatusEventArgs se)
		{
			// Rows are appended, never replaced, and the subitems follow the File, Output, Step
			// and Status column order.
			ListViewItem item = listStatus.Items.Add(se.filename);
			item.SubItems.Add(se.fileout);
			item.SubItems.Add(se.step);
			item.SubItems.Add(se.status);
			item.EnsureVisible();
		}

		private void guiGetEffects()
		{
			// Wrapping the list and each name in semicolons makes only whole names match. With
			// "Pan;Mute", the effect Pan finds ";Pan;" and is skipped, but "Pan Left" is kept.
			string ignore = ";" + batchRules.EffectsIgnore + ";";
			foreach (ISfGenericEffect fx in app.Effects)
			{
				if (ignore.IndexOf(";" + fx.Name + ";") < 0)
					comboEffects.Items.Add(fx.Name);
			}
			// With no effects left, nothing is selected, the preset combo stays empty, and Add
			// does nothing.
			if (comboEffects.Items.Count > 0)
				comboEffects.SelectedIndex = 0;
		}

		/// <summary>
		/// Shows the job: both lists, the metadata and its name in the title.
		/// </summary>
		private void guiShowJob()
		{
			guiFillTasks(listProcess, job.ProcessList, null);
			guiFillTasks(listRender, job.RenderList, null);
			for (int i = 0; i < metaFields.Length; i++)
			{
				// Each property is read by name, so every entry of metaFields must name a Metadata
				// property of type MetaItem. Otherwise GetProperty returns null, or the cast
				// fails.
				Metadata.MetaItem item = (Metadata.MetaItem)typeof(Metadata).GetProperty(metaFields[i]).GetValue(job.MetadataSet, null);
				// A missing item or missing text shows as an empty, unchecked row.
				metaText[i].Text = (item == null || item.Text == null) ? "" : item.Text;
				metaForce[i].Checked = (item != null && item.Force);
			}
			// The title shows only the file name part of the saved or opened path.
			if (job.BatchJobName == null || job.BatchJobName == "")
				this.Text = "Batch Converter";
			else
				this.Text = "Batch Converter - " + Path.GetFileName(job.BatchJobName);
		}

		private void guiMetadataToJob()
		{
			for (int i = 0; i < metaFields.Length; i++)
				typeof(Metadata).GetProperty(metaFields[i]).SetValue(job.MetadataSet, new Metadata.MetaItem(metaText[i].Text, metaForce[i].Checked), null);
		}

		/// <summary>
		/// Lists the presets in order, with the save columns where the list has them.
		/// </summary>
		private void guiFillTasks(ListView view, TaskList tasks, Preset select)
		{
			view.Items.Clear();
			foreach (Preset p in tasks)
			{
				ListViewItem item = view.Items.Add(p.GetDisplayText());
				item.SubItems.Add(p.PresetName);
				// Only listRender has more than two columns, so the process list gets the effect
				// and preset columns alone.
				if (view.Columns.Count > 2)
				{
					item.SubItems.Add(p.OutFileAppend);
					item.SubItems.Add(p.OutFolder);
				}
				// Passing null leaves no row selected.
				item.Selected = (p == select);
			}
		}

		private Preset guiSelectedTask(ListView view, TaskList tasks)
		{
			if (view.SelectedIndices.Count == 0) return null;
			// The row index maps onto tasks because guiFillTasks rebuilds the rows in list order
			// after every change. MultiSelect is off, so at most one index exists.
			return tasks[view.SelectedIndices[0]];
		}

		private void guiRemoveTask(ListView view, TaskList tasks)
		{
			Preset p = guiSelectedTask(view, tasks);
			// The value RemoveAt returns is passed on as the preset to select in the redrawn list.
			if (p != null) guiFillTasks(view, tasks, tasks.RemoveAt(p));
		}

		private void guiMoveTask(ListView view, TaskList tasks, bool up)
		{
			Preset p = guiSelectedTask(view, tasks);
			if (p == null) return;
			if (up) tasks.MoveUp(p);
			else tasks.MoveDown(p);
			// Reselecting the moved preset lets repeated Up or Down clicks keep moving the same
			// item.
			guiFillTasks(view, tasks, p);
		}

		private void guiAddFile(FileRegion region, string text)
		{
			files.Add(region);
			listFiles.Items.Add(text);
		}

		public void guiAddFiles(string[] paths)
		{
			foreach (string path in paths)
				guiAddFile(new FileRegion(path, new SfAudioSelection(0, -1)), path);
		}

		/// <summary>
		/// Opens the editing dialog on a preset; the edited copy, or null on Cancel.
		/// </summary>
		private Preset guiEditRender(Preset p)
		{
			RenderOptionsForm dlg = new RenderOptionsForm(p, job);
			dlg.Location = new Point(this.Left + 40, this.Top + 40);
			// Any result other than OK counts as cancel. The edited preset is read from the
			// dialog's Tag.
			if (dlg.ShowDialog(this) != DialogResult.OK) return null;
			return (Preset)dlg.Tag;
		}

		public void guiOpenJob(string path)
		{
			try
			{
				// If loading throws, the return below leaves the previous job, name and display
				// untouched.
				job = Loader.XmlDeSerializeFromFile(path);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Cannot open Batch Job. " + Engine.GetFriendlyErr(ex));
				return;
			}
			// The path is stored after loading, so the title shows the file that was opened.
			job.BatchJobName = path;
			guiShowJob();
		}

		public void guiSaveJob(string path)
		{
			// Metadata is copied first so the saved file holds the current text boxes. If
			// serializing throws, BatchJobName and the title keep their old values.
			guiMetadataToJob();
			Loader.XmlSerializeToFile(job, path);
			job.BatchJobName = path;
			guiShowJob();
		}
		#endregion

		#region Event handlers
		private void btnAddFiles_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Multiselect = true;
			// ExtInclude fills the pattern half of the first filter pair, so it is the filter
			// shown by default.
			dlg.Filter = "Audio files|" + batchRules.ExtInclude + "|All files (*.*)|*.*";
			if (dlg.ShowDialog(this) == DialogResult.OK)
				guiAddFiles(dlg.FileNames);
		}

		private void btnAddFolder_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.Description = "Select a folder of files to convert:";
			// An empty path is treated the same as Cancel.
			if (dlg.ShowDialog(this) != DialogResult.OK || dlg.SelectedPath == "") return;
			FileRegion region = new FileRegion(dlg.SelectedPath, new SfAudioSelection(0, -1));
			// A whole folder is one entry flagged IsFolder. The " (folder)" suffix appears only in
			// the list box.
			region.IsFolder = true;
			guiAddFile(region, dlg.SelectedPath + " (folder)");
		}

		private void btnAddOpen_Click(object sender, System.EventArgs e)
		{
			foreach (ISfFileHost file in app.Files)
				guiAddFile(new FileRegion(file.Filename, new SfAudioSelection(0, -1), true), file.Filename + " (open)");
		}

		private void btnRemoveFile_Click(object sender, System.EventArgs e)
		{
			int index = listFiles.SelectedIndex;
			if (index < 0) return;
			// The same index is removed from both lists to keep them aligned.
			files.RemoveAt(index);
			listFiles.Items.RemoveAt(index);
		}

		private void comboEffects_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboPresets.Items.Clear();
			ISfGenericEffect fx = app.FindEffect((string)comboEffects.SelectedItem);
			foreach (ISfGenericPreset preset in fx.Presets)
				comboPresets.Items.Add(preset.Name);
			if (comboPresets.Items.Count > 0)
				comboPresets.SelectedIndex = 0;
		}

		private void btnProcessAdd_Click(object sender, System.EventArgs e)
		{
			// With no preset chosen, nothing is added.
			if (comboPresets.SelectedItem == null) return;
			ISfGenericEffect fx = app.FindEffect((string)comboEffects.SelectedItem);
			Preset p = new Preset();
			p.OwnerNameText = fx.Name;
			// The preset's data is fetched from the effect now and stored in the job, not just its
			// name.
			p.PresetBlob = fx.GetPreset(comboPresets.SelectedItem);
			job.ProcessList.Add(p);
			guiFillTasks(listProcess, job.ProcessList, p);
		}

		private void btnProcessRemove_Click(object sender, System.EventArgs e)
		{
			guiRemoveTask(listProcess, job.ProcessList);
		}

		private void btnProcessUp_Click(object sender, System.EventArgs e)
		{
			guiMoveTask(listProcess, job.ProcessList, true);
		}

		private void btnProcessDown_Click(object sender, System.EventArgs e)
		{
			guiMoveTask(listProcess, job.ProcessList, false);
		}

		private void btnRenderAdd_Click(object sender, System.EventArgs e)
		{
			Preset p = guiEditRender(new Preset());
			if (p == null) return;
			job.RenderList.Add(p);
			guiFillTasks(listRender, job.RenderList, p);
		}

		private void btnRenderEdit_Click(object sender, System.EventArgs e)
		{
			Preset old = guiSelectedTask(listRender, job.RenderList);
			if (old == null) return;
			Preset p = guiEditRender(old);
			if (p == null) return;
			// The edited copy replaces the old preset at the same position, so the list order is
			// kept.
			job.RenderList[job.RenderList.IndexOf(old)] = p;
			guiFillTasks(listRender, job.RenderList, p);
		}

		private void btnRenderRemove_Click(object sender, System.EventArgs e)
		{
			guiRemoveTask(listRender, job.RenderList);
		}

		private void btnRenderUp_Click(object sender, System.EventArgs e)
		{
			guiMoveTask(listRender, job.RenderList, true);
		}

		private void btnRenderDown_Click(object sender, System.EventArgs e)
		{
			guiMoveTask(listRender, job.RenderList, false);
		}

		private void btnNew_Click(object sender, System.EventArgs e)
		{
			job.Clear();
			guiShowJob();
		}

		private void btnOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Batch jobs (*.xml)|*.xml|All files (*.*)|*.*";
			if (dlg.ShowDialog(this) == DialogResult.OK)
				guiOpenJob(dlg.FileName);
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "Batch jobs (*.xml)|*.xml|All files (*.*)|*.*";
			if (dlg.ShowDialog(this) == DialogResult.OK)
				guiSaveJob(dlg.FileName);
		}

		private void btnStart_Click(object sender, System.EventArgs e)
		{
			// Start stays disabled while StartEngine runs, and finally re-enables it even when an
			// exception occurs.
			btnStart.Enabled = false;
			try
			{
				// The flag is cleared before each run, so a Cancel from an earlier run does not
				// stop this one.
				Engine.Cancel = false;
				job.RenderList.ReorderRenderers();
				// The list is redrawn after reordering, so row indices again match job.RenderList
				// for later Edit, Remove and Move.
				guiFillTasks(listRender, job.RenderList, null);
				// The metadata typed on the Metadata tab reaches the job only here and on Save.
				guiMetadataToJob();
				// The status list is cleared so its rows cover only this run.
				listStatus.Items.Clear();
				tabControl.SelectedTab = tabStatus;
				Engine.StartEngine(job, files, status);
			}
			catch (Exception ex)
			{
				// Exceptions from the run go to DumpException instead of leaving the click
				// handler.
				Engine.DumpException(ex);
			}
			finally
			{
				btnStart.Enabled = true;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// This only sets the shared flag that btnStart_Click resets before the next run.
			Engine.Cancel = true;
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion
	}
}
