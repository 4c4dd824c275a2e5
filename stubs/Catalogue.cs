// Stand-in for the host audio editor's catalogue of effects and file formats, not the editor:
// presets and templates are names and a few bytes, and nothing here processes audio.
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace SoundForge.Script
{
	/// <summary>
	/// One list for the editor's files, effects, formats and presets.
	/// </summary>
	public class StandInList : ArrayList, ISfFileHostList, ISfEffectList, ISfRendererList, ISfPresetList
	{
		ISfFileHost ISfFileHostList.this[int index] { get { return (ISfFileHost)this[index]; } }
		ISfGenericEffect ISfEffectList.this[int index] { get { return (ISfGenericEffect)this[index]; } }
		ISfRenderer ISfRendererList.this[int index] { get { return (ISfRenderer)this[index]; } }
		ISfGenericPreset ISfPresetList.this[int index] { get { return (ISfGenericPreset)this[index]; } }
		/// <summary>
		/// This throws in this stub, while the editor's lists return an enumerator. foreach here
		/// works through ArrayList's own enumerator.
		/// </summary>
		public IEnumVARIANT _NewEnum { get { throw new NotImplementedException(); } }

		/// <summary>
		/// A new copy of the preset at an index or of a name, so the caller may change it; else null.
		/// </summary>
		public ISfGenericPreset CopyOf(object nameOrIndex)
		{
			if (nameOrIndex is int)
			{
				int index = (int)nameOrIndex;
				if (index < 0 || index >= Count) return null;
				return new SfGenericPreset((ISfGenericPreset)this[index]);
			}
			foreach (ISfGenericPreset preset in this)
				if (preset.Name == nameOrIndex as string) return new SfGenericPreset(preset);
			return null;
		}

		public void AddPresets(object owner, string[] names)
		{
			foreach (string name in names)
				Add(new SfGenericPreset(name, owner, Encoding.UTF8.GetBytes(owner + "/" + name)));
		}
	}

	public class Effect : ISfGenericEffect
	{
		private string name;
		private string guid;
		private bool isVST;
		private StandInList presets = new StandInList();

		public Effect(string nameIn, string guidIn, bool isVSTIn, string[] presetNames)
		{
			name = nameIn;
			guid = guidIn;
			isVST = isVSTIn;
			presets.AddPresets(this, presetNames);
		}

		public string Name { get { return name; } }
		public string Guid { get { return guid; } }
		public bool IsVST { get { return isVST; } }
		public ISfPresetList Presets { get { return presets; } }
		public ISfGenericPreset GetPreset(object szPresetNameOrIndex) { return presets.CopyOf(szPresetNameOrIndex); }
		public override string ToString() { return name; }

		/// <summary>
		/// Tag and these flags throw in this stub, while the editor's effects return values for
		/// them.
		/// </summary>
		public object Tag { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public bool IsBuiltIn { get { throw new NotImplementedException(); } }
		public bool IsUpsell { get { throw new NotImplementedException(); } }
		public bool IsDirectX { get { throw new NotImplementedException(); } }
		public bool IsAutomatable { get { throw new NotImplementedException(); } }
		public bool IsChain { get { throw new NotImplementedException(); } }
		public bool HasSettings { get { throw new NotImplementedException(); } }
		public bool HasDialog { get { throw new NotImplementedException(); } }
		public ISfGenericPreset ChoosePreset(IntPtr hwnd, object vInitialNameOrData) { throw new NotImplementedException(); }
	}

	public class Renderer : ISfRenderer
	{
		private string name;
		private string extension;
		private string guid;
		private bool isUpsell;
		private StandInList templates = new StandInList();

		public Renderer(string nameIn, string extensionIn, string guidIn, bool isUpsellIn, string[] templateNames)
		{
			name = nameIn;
			extension = extensionIn;
			guid = guidIn;
			isUpsell = isUpsellIn;
			templates.AddPresets(this, templateNames);
		}

		public string Name { get { return name; } }
		public string Extension { get { return extension; } }
		public string Guid { get { return guid; } }
		public bool IsUpsell { get { return isUpsell; } }
		public ISfPresetList Templates { get { return templates; } }
		public ISfGenericPreset GetTemplate(object vPresetNameOrIndex) { return templates.CopyOf(vPresetNameOrIndex); }
		public override string ToString() { return name; }

		/// <summary>
		/// A small modal list of the templates: OK gives the chosen one, Cancel null.
		/// </summary>
		public ISfGenericPreset ChooseTemplate(IntPtr hwnd, object vInitialNameOrData)
		{
			ISfGenericPreset initial = vInitialNameOrData as ISfGenericPreset;
			TemplateChooser chooser = new TemplateChooser(templates, (initial != null) ? initial.Name : vInitialNameOrData as string);
			if (chooser.ShowDialog() != DialogResult.OK || chooser.Chosen < 0) return null;
			return GetTemplate(chooser.Chosen);
		}

		public object Tag { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	}

	public class TemplateChooser : Form
	{
		private System.Windows.Forms.ListBox listTemplates;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public TemplateChooser(StandInList templates, string initial)
		{
			InitializeComponent();
			foreach (ISfGenericPreset preset in templates)
				listTemplates.Items.Add(preset.Name);
			listTemplates.SelectedItem = initial;
		}

		public int Chosen { get { return listTemplates.SelectedIndex; } }

		private void InitializeComponent()
		{
			this.listTemplates = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listTemplates
			// 
			this.listTemplates.Location = new System.Drawing.Point(8, 8);
			this.listTemplates.Name = "listTemplates";
			this.listTemplates.Size = new System.Drawing.Size(264, 121);
			this.listTemplates.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(136, 136);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(208, 136);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// TemplateChooser
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(280, 168);
			this.Controls.Add(this.listTemplates);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TemplateChooser";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Choose Template";
			this.ResumeLayout(false);
		}
	}
}
