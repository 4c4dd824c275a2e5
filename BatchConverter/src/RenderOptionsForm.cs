#region usings
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

using SoundForge;
#endregion

namespace BatchConverter
{
	/// <summary>
	/// RenderOptionsForm: Dialog to allow the user to specify the save file settings
	/// </summary>
	public class RenderOptionsForm : Form
	{
		//Binding members
		private System.Windows.Forms.GroupBox grpFileFormat;
		private System.Windows.Forms.Label lblRenderer;
		private System.Windows.Forms.Label lblTemplate;
		private System.Windows.Forms.GroupBox grpFilename;
		private System.Windows.Forms.TextBox textBoxFileNameAppend;
		private System.Windows.Forms.RadioButton radioFileNameSame;
		private System.Windows.Forms.GroupBox grpFileFolder;
		private System.Windows.Forms.CheckBox checkBoxPreserveSource;
		private System.Windows.Forms.TextBox textBoxFolder;
		private System.Windows.Forms.RadioButton radioFolderSame;
		private System.Windows.Forms.ComboBox comboBoxRenderers;
		private System.Windows.Forms.Button btnChangePreset;
		private System.Windows.Forms.RadioButton radioFormatSame;
		private System.Windows.Forms.RadioButton radioFormatConvert;
		private System.Windows.Forms.RadioButton radioFileNameConvert;
		private System.Windows.Forms.RadioButton radioFolderConvert;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.FolderBrowserDialog chooseFolder;
		private System.Windows.Forms.ComboBox comboBoxTemplates;
		
		//Non-Binding members (okay, not quite true, but...)
		Preset						presetIn;				//Preset with settings passed in
		BatchJob					bjIn;					//batch job reference
		private System.ComponentModel.Container components = null;
		SoundForge.IScriptableApp	forge = Engine.ScriptableApp;
		Rules						batchRules = new Rules();

		SoundForge.ISfGenericPreset gPresetLast = null;		//locally save last preset edit to maintain as user moves between same as source and convert to

		public RenderOptionsForm(Preset presetFromBatchForm, BatchJob bj)
		{
			InitializeComponent();
			// The dialog edits this clone and hands it back through Tag. presetFromBatchForm is
			// not written here.
			presetIn = presetFromBatchForm.ClonePreset();
			bjIn = bj;		//save batchjob reference for defaults uses
        }

		#region GUI Code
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpFileFormat = new System.Windows.Forms.GroupBox();
			this.comboBoxTemplates = new System.Windows.Forms.ComboBox();
			this.btnChangePreset = new System.Windows.Forms.Button();
			this.lblRenderer = new System.Windows.Forms.Label();
			this.comboBoxRenderers = new System.Windows.Forms.ComboBox();
			this.radioFormatSame = new System.Windows.Forms.RadioButton();
			this.radioFormatConvert = new System.Windows.Forms.RadioButton();
			this.lblTemplate = new System.Windows.Forms.Label();
			this.grpFilename = new System.Windows.Forms.GroupBox();
			this.textBoxFileNameAppend = new System.Windows.Forms.TextBox();
			this.radioFileNameSame = new System.Windows.Forms.RadioButton();
			this.radioFileNameConvert = new System.Windows.Forms.RadioButton();
			this.grpFileFolder = new System.Windows.Forms.GroupBox();
			this.checkBoxPreserveSource = new System.Windows.Forms.CheckBox();
			this.textBoxFolder = new System.Windows.Forms.TextBox();
			this.radioFolderSame = new System.Windows.Forms.RadioButton();
			this.radioFolderConvert = new System.Windows.Forms.RadioButton();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.chooseFolder = new System.Windows.Forms.FolderBrowserDialog();
			this.grpFileFormat.SuspendLayout();
			this.grpFilename.SuspendLayout();
			this.grpFileFolder.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnCancel.Location = new System.Drawing.Point(360, 344);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 21);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// grpFileFormat
			// 
			this.grpFileFormat.Controls.Add(this.comboBoxTemplates);
			this.grpFileFormat.Controls.Add(this.btnChangePreset);
			this.grpFileFormat.Controls.Add(this.lblRenderer);
			this.grpFileFormat.Controls.Add(this.comboBoxRenderers);
			this.grpFileFormat.Controls.Add(this.radioFormatSame);
			this.grpFileFormat.Controls.Add(this.radioFormatConvert);
			this.grpFileFormat.Controls.Add(this.lblTemplate);
			this.grpFileFormat.Location = new System.Drawing.Point(2, 8);
			this.grpFileFormat.Name = "grpFileFormat";
			this.grpFileFormat.Size = new System.Drawing.Size(419, 128);
			this.grpFileFormat.TabIndex = 0;
			this.grpFileFormat.TabStop = false;
			this.grpFileFormat.Text = "File Format";
			// 
			// comboBoxTemplates
			// 
			this.comboBoxTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTemplates.Location = new System.Drawing.Point(82, 96);
			this.comboBoxTemplates.MaxDropDownItems = 20;
			this.comboBoxTemplates.Name = "comboBoxTemplates";
			this.comboBoxTemplates.Size = new System.Drawing.Size(264, 21);
			this.comboBoxTemplates.TabIndex = 5;
			this.comboBoxTemplates.SelectionChangeCommitted += new System.EventHandler(this.comboBoxTemplates_SelectionChangeCommitted);
			// 
			// btnChangePreset
			// 
			this.btnChangePreset.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnChangePreset.Location = new System.Drawing.Point(350, 96);
			this.btnChangePreset.Name = "btnChangePreset";
			this.btnChangePreset.Size = new System.Drawing.Size(56, 21);
			this.btnChangePreset.TabIndex = 6;
			this.btnChangePreset.Text = "&Custom...";
			this.btnChangePreset.Click += new System.EventHandler(this.btnChangePreset_Click);
			// 
			// lblRenderer
			// 
			this.lblRenderer.Location = new System.Drawing.Point(24, 68);
			this.lblRenderer.Name = "lblRenderer";
			this.lblRenderer.Size = new System.Drawing.Size(48, 16);
			this.lblRenderer.TabIndex = 2;
			this.lblRenderer.Text = "&Type:";
			// 
			// comboBoxRenderers
			// 
			this.comboBoxRenderers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRenderers.Location = new System.Drawing.Point(82, 64);
			this.comboBoxRenderers.MaxDropDownItems = 20;
			this.comboBoxRenderers.Name = "comboBoxRenderers";
			this.comboBoxRenderers.Size = new System.Drawing.Size(264, 21);
			this.comboBoxRenderers.Sorted = true;
			this.comboBoxRenderers.TabIndex = 3;
			this.comboBoxRenderers.SelectionChangeCommitted += new System.EventHandler(this.comboBoxRenderers_SelectionChangeCommitted);
			// 
			// radioFormatSame
			// 
			this.radioFormatSame.Location = new System.Drawing.Point(7, 22);
			this.radioFormatSame.Name = "radioFormatSame";
			this.radioFormatSame.Size = new System.Drawing.Size(120, 16);
			this.radioFormatSame.TabIndex = 0;
			this.radioFormatSame.Text = "&Same as source";
			this.radioFormatSame.CheckedChanged += new System.EventHandler(this.radioFormatSame_CheckedChanged);
			// 
			// radioFormatConvert
			// 
			this.radioFormatConvert.Location = new System.Drawing.Point(7, 46);
			this.radioFormatConvert.Name = "radioFormatConvert";
			this.radioFormatConvert.Size = new System.Drawing.Size(88, 16);
			this.radioFormatConvert.TabIndex = 1;
			this.radioFormatConvert.Text = "Con&vert to:";
			// 
			// lblTemplate
			// 
			this.lblTemplate.Location = new System.Drawing.Point(24, 99);
			this.lblTemplate.Name = "lblTemplate";
			this.lblTemplate.Size = new System.Drawing.Size(55, 15);
			this.lblTemplate.TabIndex = 4;
			this.lblTemplate.Text = "Tem&plate:";
			// 
			// grpFilename
			// 
			this.grpFilename.Controls.Add(this.textBoxFileNameAppend);
			this.grpFilename.Controls.Add(this.radioFileNameSame);
			this.grpFilename.Controls.Add(this.radioFileNameConvert);
			this.grpFilename.Location = new System.Drawing.Point(2, 144);
			this.grpFilename.Name = "grpFilename";
			this.grpFilename.Size = new System.Drawing.Size(419, 80);
			this.grpFilename.TabIndex = 1;
			this.grpFilename.TabStop = false;
			this.grpFilename.Text = "File Names";
			// 
			// textBoxFileNameAppend
			// 
			this.textBoxFileNameAppend.Location = new System.Drawing.Point(115, 46);
			this.textBoxFileNameAppend.Name = "textBoxFileNameAppend";
			this.textBoxFileNameAppend.Size = new System.Drawing.Size(240, 20);
			this.textBoxFileNameAppend.TabIndex = 2;
			this.textBoxFileNameAppend.Text = "";
			this.textBoxFileNameAppend.TextChanged += new System.EventHandler(this.textBoxFileNameAppend_TextChanged);
			// 
			// radioFileNameSame
			// 
			this.radioFileNameSame.Location = new System.Drawing.Point(7, 24);
			this.radioFileNameSame.Name = "radioFileNameSame";
			this.radioFileNameSame.Size = new System.Drawing.Size(120, 16);
			this.radioFileNameSame.TabIndex = 0;
			this.radioFileNameSame.Text = "S&ame as source";
			// 
			// radioFileNameConvert
			// 
			this.radioFileNameConvert.Location = new System.Drawing.Point(7, 48);
			this.radioFileNameConvert.Name = "radioFileNameConvert";
			this.radioFileNameConvert.Size = new System.Drawing.Size(113, 16);
			this.radioFileNameConvert.TabIndex = 1;
			this.radioFileNameConvert.Text = "Append to &name:";
			// 
			// grpFileFolder
			// 
			this.grpFileFolder.Controls.Add(this.checkBoxPreserveSource);
			this.grpFileFolder.Controls.Add(this.textBoxFolder);
			this.grpFileFolder.Controls.Add(this.radioFolderSame);
			this.grpFileFolder.Controls.Add(this.radioFolderConvert);
			this.grpFileFolder.Controls.Add(this.btnBrowse);
			this.grpFileFolder.Location = new System.Drawing.Point(2, 232);
			this.grpFileFolder.Name = "grpFileFolder";
			this.grpFileFolder.Size = new System.Drawing.Size(419, 104);
			this.grpFileFolder.TabIndex = 2;
			this.grpFileFolder.TabStop = false;
			this.grpFileFolder.Text = "File Folder";
			// 
			// checkBoxPreserveSource
			// 
			this.checkBoxPreserveSource.Location = new System.Drawing.Point(92, 69);
			this.checkBoxPreserveSource.Name = "checkBoxPreserveSource";
			this.checkBoxPreserveSource.Size = new System.Drawing.Size(184, 21);
			this.checkBoxPreserveSource.TabIndex = 4;
			this.checkBoxPreserveSource.Text = "Pr&eserve source subfolders";
			// 
			// textBoxFolder
			// 
			this.textBoxFolder.Enabled = false;
			this.textBoxFolder.Location = new System.Drawing.Point(96, 46);
			this.textBoxFolder.Name = "textBoxFolder";
			this.textBoxFolder.ReadOnly = true;
			this.textBoxFolder.Size = new System.Drawing.Size(256, 20);
			this.textBoxFolder.TabIndex = 2;
			this.textBoxFolder.Text = "";
			this.textBoxFolder.WordWrap = false;
			this.textBoxFolder.TextChanged += new System.EventHandler(this.textBoxFolder_TextChanged);
			// 
			// radioFolderSame
			// 
			this.radioFolderSame.Location = new System.Drawing.Point(7, 24);
			this.radioFolderSame.Name = "radioFolderSame";
			this.radioFolderSame.Size = new System.Drawing.Size(113, 16);
			this.radioFolderSame.TabIndex = 0;
			this.radioFolderSame.Text = "Sa&me as source";
			this.radioFolderSame.CheckedChanged += new System.EventHandler(this.radioFolderSame_CheckedChanged);
			// 
			// radioFolderConvert
			// 
			this.radioFolderConvert.Location = new System.Drawing.Point(7, 48);
			this.radioFolderConvert.Name = "radioFolderConvert";
			this.radioFolderConvert.Size = new System.Drawing.Size(97, 16);
			this.radioFolderConvert.TabIndex = 1;
			this.radioFolderConvert.Text = "Save &files to:";
			this.radioFolderConvert.CheckedChanged += new System.EventHandler(this.radioFolderConvert_CheckedChanged);
			// 
			// btnBrowse
			// 
			this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnBrowse.Location = new System.Drawing.Point(360, 46);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(56, 21);
			this.btnBrowse.TabIndex = 3;
			this.btnBrowse.Text = "B&rowse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOK.Location = new System.Drawing.Point(287, 344);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(56, 21);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// RenderOptionsForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(421, 376);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.grpFileFolder);
			this.Controls.Add(this.grpFileFormat);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpFilename);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RenderOptionsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Save Options";
			this.Load += new System.EventHandler(this.RenderOptionsForm_Load);
			this.grpFileFormat.ResumeLayout(false);
			this.grpFilename.ResumeLayout(false);
			this.grpFileFolder.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region GUI Logic methods
		/// <summary>
		/// RenderOptionsForm_Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RenderOptionsForm_Load(object sender, System.EventArgs e)
		{
			// The renderer list must be filled first, because both settings paths select renderers
			// by index.
			guiGetRenderers();

			if (presetIn.OwnerNameText == null)
				guiDefaultSettings();
			else
				guiLoadSettings();
				
			this.Cursor = Cursors.Default;
		}

		private bool guiFinalizePreset()
		{
			//Be sure that both settings are the same. Why? because of how the
			//renderer displays the templates combobox.  It always shows the current
			//template no matter what is set in the preset...  so we make
			//sure ecerything is up to date

			//Verify the preset is up to date, with current template
			if (radioFormatConvert.Checked == true)
			{
				//we're good--however, doublecheck the preset itself is in sync 
			}
			else
			{
				// Both fields get the marker, and guiLoadSettings checks OwnerNameText against it
				// to restore "Same as source".
				presetIn.PresetName = Rules.SameAsSource;
				presetIn.OwnerNameText = Rules.SameAsSource;
			}

			//Verify the filename settings are up to date
			if (radioFileNameSame.Checked == true)
			{
				presetIn.OutFileAppend = Rules.SameAsSource;
			}
			else
			{
				String sText = textBoxFileNameAppend.Text;
				// An empty suffix is stored as SameAsSource, so on reload it shows as "Same as
				// source" rather than an empty append.
				if (sText.Length > 0)
					presetIn.OutFileAppend = sText;
				else
					presetIn.OutFileAppend = Rules.SameAsSource;
			}

			//Verify folder settings are up to date
			if (radioFolderSame.Checked == true)
			{
				presetIn.OutFolder = Rules.SameAsSource;
			}
			else
			{
				String sText = textBoxFolder.Text;
				// An empty folder is saved as SameAsSource in the same way.
				if (sText.Length > 0)
					presetIn.OutFolder = sText;
				else
					presetIn.OutFolder = Rules.SameAsSource;
			}
			// The box is disabled whenever the folder is "Same as source", so a leftover check
			// there is never saved.
			if (checkBoxPreserveSource.Enabled == true)
				presetIn.OutPreserveSubfolders = checkBoxPreserveSource.Checked;
			else
				presetIn.OutPreserveSubfolders = false;
				
			// The caller reads the finished preset from Tag, so it is set before DialogResult
			// closes the dialog.
			this.Tag = presetIn;			
			return true;
		}

		/// <summary>
		/// guiGetRenderers
		/// </summary>
		private void guiGetRenderers()
		{
			RenderWrapper rw;

			foreach (ISfRenderer renderer in forge.Renderers)
			{
				rw = new RenderWrapper(renderer);
				// The combo has Sorted set, so positions follow sorted order, not the order of
				// forge.Renderers. Index 0 is the first sorted entry.
				comboBoxRenderers.Items.Add(rw);
			}
		}

		/// <summary>
		/// Displays a default preset list
		/// </summary>
		private void guiDefaultSettings()
		{
			//After changing the selectedindex, key off of the change function so the state is consistant
			comboBoxRenderers.SelectedIndex = 0;
			// Setting SelectedIndex from code does not raise SelectionChangeCommitted, so the
			// template list and presetIn are filled here by hand. Without this call the templates
			// combo stays empty.
			guiChangeRenderPresetbyItem();

			radioFormatConvert.Checked = true;	//default to using first (possibly custom) preset in the list, not same as source
			comboBoxRenderers.Focus();			//default the focus to the combobox so the user can find them

			//Filename setup
			radioFileNameConvert.Checked = true;

			//Use last used item in batch job as starting point for dialog.
			//unless its a same as source
			radioFolderConvert.Checked = true;
			if (bjIn.RenderList.Count > 0)
			{
				// Start from the last preset in the batch job. If its format, name and folder are
				// all "Same as source", step back one entry to find a folder worth reusing. With a
				// single such entry it is kept and the folder falls back to C:\. Example: with [A
				// using D:\out, B all same], index becomes 0 and the box shows D:\out.
				int index = bjIn.RenderList.Count - 1;
				Preset p = bjIn.RenderList[index];
				if (p.OwnerNameText == Rules.SameAsSource &&
					p.OutFileAppend == Rules.SameAsSource &&
					p.OutFolder == Rules.SameAsSource)
				{
					//Get a useful previous one
					if (bjIn.RenderList.Count > 1)
						index = bjIn.RenderList.Count - 2;
				}
				String path = bjIn.RenderList[index].OutFolder;
				if (path != Rules.SameAsSource)
				{
					textBoxFolder.Text = path;
					chooseFolder.SelectedPath = path;
				}
				else
				{
					textBoxFolder.Text = "C:\\";
				}
			}
			else
			{
				textBoxFolder.Text = "C:\\";
			}


			//Preserve folder setting
			checkBoxPreserveSource.Checked = false;
		}

		private void guiLoadSettings()
		{
			//Note: I can just load the control text boxes directly, since
			//to get the values I look there anyway.
			string format = presetIn.OwnerNameText;
			string filename = presetIn.OutFileAppend;
			string folder = presetIn.OutFolder;
			RenderWrapper rw;

			//Renderer and Template settings
			if (format == Rules.SameAsSource)
			{
				radioFormatSame.Checked = true;
				comboBoxRenderers.SelectedIndex = 0;
			}
			else
			{
				radioFormatConvert.Checked = true;

				//Zero out previous
				comboBoxTemplates.Items.Clear();

				if (format == presetIn.GetDisplayText())
				{
					//See which renderer this is referencing

					//Look for it
					int index = 0;
					for (int i = 0; i < comboBoxRenderers.Items.Count; i++)
					{
						rw = (RenderWrapper)comboBoxRenderers.Items[i];
						if (format == rw.RenderObject.Guid || format == rw.RenderObject.Name)
						{
							// Matched by GUID or name. If nothing matches, index stays 0 and the
							// first sorted renderer is used.
							index = i;
							break;
						}
					}

					//Have the combo box select the right one
                    comboBoxRenderers.SelectedIndex = index;

					//Load an appropriate template for the renderer
					rw = (RenderWrapper)comboBoxRenderers.SelectedItem;
					if (rw != null)
					{
						ISfRenderer renderer = rw.RenderObject;

						// With an empty PresetName, guiGetTemplates below selects the first
						// template, which matches the GetTemplate(0) stored here.
						if (presetIn.PresetName == "")	//something wrong, create a new preset with default template
						{
							presetIn.OwnerNameText = renderer.Name;
							presetIn.PresetBlob = renderer.GetTemplate(0);
						}
						//else preset exists
						
						guiGetTemplates(renderer,presetIn.PresetName);
					}
				}
				else
				{
					//Error to user
					//should never see this as we do a look up before calling
					comboBoxTemplates.Items.Add("Problem with selection - choose a renderer");
					btnChangePreset.Enabled = false;
				}

			}
			
			//Filename settings
			if (filename == Rules.SameAsSource)
			{
				radioFileNameSame.Checked = true;
			}
			else
			{
				radioFileNameConvert.Checked = true;
				textBoxFileNameAppend.Text = filename;
			}

			//File output folder settings
			if (folder == Rules.SameAsSource)
			{
				// Checking radioFolderSame runs its handler, which clears and disables the
				// preserve box. The preserve flag below must therefore be applied after this
				// block.
				radioFolderSame.Checked = true;
			}
			else
			{
				radioFolderConvert.Checked = true;
				textBoxFolder.Text = folder;
			}

			//Preserve folder
			if (presetIn.OutPreserveSubfolders == true)
				checkBoxPreserveSource.Checked = true;
			else
				checkBoxPreserveSource.Checked = false;
		}

		/// <summary>
		/// Get templates from a given Renderer
		/// </summary>
		/// <param name="rend"></param>
		private void guiGetTemplates(ISfRenderer rend, String text)
		{
			comboBoxTemplates.Items.Clear();

			ISfPresetList presets = rend.Templates;
			if (rend.Templates == null)
			{
				comboBoxTemplates.Items.Add("No Templates");
				btnChangePreset.Enabled = false;
			}
			else
			{
				foreach(ISfGenericPreset p in presets)
					comboBoxTemplates.Items.Add(p.Name);

				// The Custom button is turned off for extensions that Rules reports as having no
				// custom template.
				if (batchRules.NoCustomTemplate(rend.Extension) == true)
					btnChangePreset.Enabled = false;
				else
					btnChangePreset.Enabled = true;
			}

			//Set the first template if no different from prev
			if (text == null || text == "")
				comboBoxTemplates.SelectedIndex = 0;
			else
				comboBoxTemplates.SelectedItem = text;

		}

		/// <summary>
		/// Change the renderer
		/// </summary>
		private void guiChangeRenderPresetbyItem()
		{
			//Grab the current renderer object
			RenderWrapper rw = (RenderWrapper)comboBoxRenderers.SelectedItem;
			if (rw == null)
				return;
			ISfRenderer rendererIn = rw.RenderObject;
				
			//Get the current template that comes from rendererIn
			ISfGenericPreset preset = rendererIn.GetTemplate(0);

			//Fill in the combo box templates with the new templates of renderIn
			guiGetTemplates(rendererIn,preset.Name);
			
			//Update the preset to point to the new renderer and the new template
			presetIn.OwnerNameText = rendererIn.Name;
			// Changing renderer always resets to its first template, so any custom template from
			// the previous renderer is dropped.
			presetIn.PresetBlob = preset;
		}

		/// <summary>
		/// If both byte arrays are null, the presets are equal only when their names match.
		/// Otherwise they are equal only when the bytes are identical, and names are ignored. Two
		/// templates named differently with the same bytes count as the same.
		/// </summary>
		private bool ArePresetstheSame(ISfGenericPreset p1, ISfGenericPreset p2)
		{
			byte[] b1 = p1.Bytes;
			byte[] b2 = p2.Bytes;

			//Name is usually SameAsSource or "Default Template" in these cases.
			if (b1 == null && b2 == null)
				return ((p1.Name == p2.Name) ? true : false);	
			else if (b1 == null || b2 == null)					//one is null hmm, but not both.
				return false;									//must be different

			//Different length, definetly must be different
			if (b1.Length != b2.Length)							//one is shorter
				return false;									//definetly different

			//validate the blob
			for (int i = 0; i < b1.Length; i++)
				if (b1[i] != b2[i])
					return false;
			
			return true;
		}

		/// <summary>
		/// Leverage off of Sf to provide the template option sound's Forge provides
		/// </summary>
		private void guiChangeRenderPresetbyDialog()
		{
			///Rework here as while contenxt menus in Sf look great embedded
			///inside of our app, if the user has done their own template setting
			///whack things are thrown off.
			///
			///Rework here now brings up chooser box rather than embedded contenxt 
			///items. This allows the user to use the current template, change the
			///properties as they need without affecting current list. If they do
			///the list is updated.  Also, if the renderer operates in standalone
			///mode and the user therein changes the templates or properties, since
			///this same renderer is being used same template container(which gets
			///filled in when dialog appears), the changes also get reflected here
			///too

			//Get current renderer
			RenderWrapper rw = (RenderWrapper)comboBoxRenderers.SelectedItem;
			ISfRenderer rend = rw.RenderObject;

			//Get current preset
			ISfGenericPreset presetInCopy = presetIn.PresetBlob;

			//Choose a new template from one of the renderers known templates
			ISfGenericPreset presetStatus = rend.ChooseTemplate(this.Handle,presetInCopy);

			//Template has been picked from the renderers list.  Lets see if its the same
			//as the template we had when we started, if so leave alone, otherwise go with
			//in the renderer Forge gave us and its (possible) modifications
			if (presetStatus != null)	//Something new was choosen
			{
				String displayText = (presetInCopy != null) ? presetInCopy.Name : null;

				// If the bytes match, the old blob and its name are kept. Only a changed blob, or
				// one picked where there was none, replaces presetIn.PresetBlob.
				if (presetInCopy == null || ArePresetstheSame(presetInCopy,presetStatus) == false)
				{
					displayText = presetStatus.Name;				//Update info
					presetIn.PresetBlob = presetStatus;				//update to new preset
				}

				guiGetTemplates(rend,displayText);					//refresh renderer with latest list
			}
			else if (presetInCopy != null)						//renderer didn't change, use the one we came in with
			{
				guiGetTemplates(rend,presetInCopy.Name);
			}
			else
			{
				guiGetTemplates(rend,"Default Template");
			}
		}

		private void btnChangePreset_Click(object sender, System.EventArgs e)
		{
			guiChangeRenderPresetbyDialog();
		}

		private void comboBoxRenderers_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			guiChangeRenderPresetbyItem();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (guiFinalizePreset() == false)
				return;

			this.DialogResult = DialogResult.OK;
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			chooseFolder.Description = "Select target folder:";
			chooseFolder.ShowNewFolderButton = true;
			chooseFolder.ShowDialog();
			if (chooseFolder.SelectedPath != "")
				textBoxFolder.Text = chooseFolder.SelectedPath;
		}

		private void textBoxFileNameAppend_TextChanged(object sender, System.EventArgs e)
		{
			// Also fires when guiLoadSettings fills the box from code, which selects the append
			// radio.
			radioFileNameConvert.Checked = true;
		}

		private void textBoxFolder_TextChanged(object sender, System.EventArgs e)
		{
			// The box is read-only and disabled, so it changes only from Browse or from code. Any
			// change picks "Save files to".
			radioFolderConvert.Checked = true;
		}

		private void radioFolderConvert_CheckedChanged(object sender, System.EventArgs e)
		{
			// Runs on both check and uncheck of this radio, not only when it becomes checked.
			checkBoxPreserveSource.Enabled = true;
		}

		private void radioFolderSame_CheckedChanged(object sender, System.EventArgs e)
		{
			// This also runs when the radio is unchecked, so moving from "Same as source" to "Save
			// files to" always resets the preserve box to unchecked.
			checkBoxPreserveSource.Checked = false;
			checkBoxPreserveSource.Enabled = false;
		}

		private void comboBoxTemplates_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			///Ask the renderer that owns the preset for the template, so
			///later calls are then made to the proper renderer.

			ISfRenderer		rend = forge.FindRenderer(presetIn.PresetOwner, "");
			ISfGenericPreset preset = rend.GetTemplate(comboBoxTemplates.SelectedItem);
			presetIn.PresetBlob = preset;
		}

		private void radioFormatSame_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rb = (RadioButton)sender;
			// Fires for both states, and the else branch runs when "Convert to" becomes checked.
			if (rb.Checked == true)
			{
				//Turn off the controls that were changing the current selection
				comboBoxRenderers.Enabled = false;		
				comboBoxTemplates.Enabled = false;	
				btnChangePreset.Enabled = false;

				//Keep the last selection locally so the user can move back and forth between the states
				//without having to reselect the same renderer and same template.  This does need
				//to change the selection though.
				if (presetIn.PresetBlob != null && 
					presetIn.PresetBlob.Name != Rules.SameAsSource)	
					gPresetLast = presetIn.PresetBlob;
				else
					gPresetLast = null;
			}
			else
			{
				//Restore user interaction
				comboBoxRenderers.Enabled = true;
				comboBoxTemplates.Enabled = true;
				btnChangePreset.Enabled = true;

				//Update User interface and ensure content is in sync with
				//current renderer, template etc
				if (gPresetLast != null)
					presetIn.PresetBlob = gPresetLast;
				else
					guiChangeRenderPresetbyItem();
			}
		}
		#endregion
	}
}
