using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BatchConverter;
using SoundForge;
using SoundForge.Script;
using Xunit;

public class BatchTests
{
	/// <summary>
	/// Holds the first exception thrown while a dialog was being driven. Run clears it before each
	/// run and rethrows it afterwards.
	/// </summary>
	static Exception failure;
	/// <summary>
	/// The text a save entry holds in its file-name append and folder fields to mean the source's
	/// own value.
	/// </summary>
	const string Same = "Same as source";

	public static string NewFolder()
	{
		// The "N" format gives 32 hex digits with no hyphens, so each test writes into a folder of
		// its own.
		string dir = Path.Combine(Path.GetTempPath(), "batch" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// a short mono 16-bit WAVE file
	public static string MakeWave(string dir, string name)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		w.Write(Encoding.ASCII.GetBytes("RIFF"));
		// This is the RIFF size after the 8-byte header: 4 bytes for "WAVE", 24 for the fmt chunk
		// and 12 for the data chunk, so the file is 48 bytes long.
		w.Write(40);
		w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
		w.Write(16);
		w.Write((short)1);
		w.Write((short)1);
		w.Write(8000);
		// The byte rate is 8000 samples a second × 2-byte blocks = 16000.
		w.Write(16000);
		w.Write((short)2);
		w.Write((short)16);
		w.Write(Encoding.ASCII.GetBytes("data"));
		w.Write(4);
		w.Write(0x7fff0001);
		string path = Path.Combine(dir, name);
		File.WriteAllBytes(path, ms.ToArray());
		return path;
	}

	// Starts the script as the editor does, and drives its window once it shows.
	static void Run(ScriptableApp app, Action<BatchForm> drive)
	{
		failure = null;
		// The watcher is armed first, because FromSoundForge does not return until the form
		// closes; its timer can only tick from inside that call.
		OnDialog<BatchForm>(drive);
		new EntryPoint().FromSoundForge(app);
		// Assertion failures inside drive are caught by the timer handler, so they are rethrown
		// here to fail the test.
		if (failure != null) throw new Exception("driving the window failed", failure);
	}

	// Runs the action on the form of type T once it shows; a failure closes the form.
	static void OnDialog<T>(Action<T> act) where T : Form
	{
		// This is the WinForms Timer, so it ticks on the UI thread. It polls every 20 ms until a
		// visible form of type T is open.
		Timer timer = new Timer();
		timer.Interval = 20;
		timer.Tick += delegate
		{
			T found = null;
			foreach (Form form in Application.OpenForms)
				if (form is T && form.Visible) found = (T)form;
			if (found == null) return;
			// The timer is stopped before the action runs, so the action runs only once, even if
			// it opens further dialogs that pump messages.
			timer.Stop();
			try
			{
				act(found);
			}
			catch (Exception ex)
			{
				failure = failure ?? ex;
			}
			// The BatchForm is closed after its drive so that FromSoundForge returns. Other
			// dialogs stay open for the action's own OK click, unless the action failed.
			if (failure != null || found is BatchForm) found.Close();
		};
		timer.Start();
	}

	static T Get<T>(Form form, string name) where T : Control
	{
		// The search descends into tab pages and panels. If no control has that name, indexing [0]
		// throws, and OnDialog records that as the failure.
		return (T)form.Controls.Find(name, true)[0];
	}

	// as a user: show the button's tab, then click it
	static void Click(Form form, string name)
	{
		Button button = Get<Button>(form, name);
		// Every enclosing tab page is selected first, because PerformClick does nothing on a
		// button that cannot be selected, such as one on a hidden tab.
		for (Control c = button.Parent; c != null; c = c.Parent)
			if (c is TabPage) ((TabControl)c.Parent).SelectedTab = (TabPage)c;
		button.PerformClick();
	}

	static void AddProcess(BatchForm form, string effect, string preset)
	{
		// Items are chosen by their display text, effect first and then preset, as a user would.
		Get<ComboBox>(form, "comboEffects").SelectedItem = effect;
		Get<ComboBox>(form, "comboPresets").SelectedItem = preset;
		Click(form, "btnProcessAdd");
	}

	// Save tab's Add..., with the dialog set up by the action
	static void AddSave(BatchForm form, Action<Form> setUp)
	{
		// The handler is armed before the click, because the Add button opens the dialog modally
		// and Click does not return until the dialog closes.
		OnDialog<RenderOptionsForm>(delegate(RenderOptionsForm dlg)
		{
			setUp(dlg);
			Click(dlg, "btnOK");
		});
		Click(form, "btnRenderAdd");
	}

	static void SaveTo(BatchForm form, string append, string folder)
	{
		AddSave(form, delegate(Form dlg)
		{
			Get<TextBox>(dlg, "textBoxFileNameAppend").Text = append;
			Get<TextBox>(dlg, "textBoxFolder").Text = folder;
		});
	}

	static string Rows(Form form, string name)
	{
		// Each item's subitems end with "|", and each row ends with "\n". For example, a row
		// Normalize, Peak -1 dB gives "Normalize|Peak -1 dB|\n". An empty list gives "".
		string rows = "";
		foreach (ListViewItem item in Get<ListView>(form, name).Items)
		{
			foreach (ListViewItem.ListViewSubItem sub in item.SubItems) rows += sub.Text + "|";
			rows += "\n";
		}
		return rows;
	}

	[Fact]
	public void RunsTwoFilesThroughTwoPresetsAndTwoSaves()
	{
		string dir = NewFolder();
		string outDir = Path.Combine(dir, "out");
		string a = MakeWave(dir, "a.wav");
		string b = MakeWave(dir, "b.wav");
		ScriptableApp app = new ScriptableApp();
		string status = null;
		Run(app, delegate(BatchForm form)
		{
			form.guiAddFiles(new string[] { a, b });
			AddProcess(form, "Normalize", "Peak -1 dB");
			AddProcess(form, "Room Reverb", "Large Hall");
			SaveTo(form, "_v2", outDir);
			AddSave(form, delegate(Form dlg)
			{
				Get<RadioButton>(dlg, "radioFileNameSame").Checked = true;
				Get<RadioButton>(dlg, "radioFolderSame").Checked = true;
			});
			Assert.Equal("Normalize|Peak -1 dB|\nRoom Reverb|Large Hall|\n", Rows(form, "listProcess"));
			Click(form, "btnStart");
			// The status is read inside the drive, while the form is still open.
			status = Rows(form, "listStatus");
		});
		// No metadata field was filled in, so the metadata step reports that no change was
		// requested.
		Assert.Contains("a.wav||Process 1: Normalize|Success|\na.wav||Process 2: Room Reverb|Success|\na.wav||Update metadata|No change requested|\n", status);
		Assert.Contains("b.wav|" + Path.Combine(outDir, "b_v2.mp3") + "|Save 1: MP3 Audio (mp3)|Success|\nb.wav|" + Path.Combine(dir, "b.mp3") + "|Save 2: MP3 Audio (mp3)|Success|\n", status);
		Assert.EndsWith("Batch Job||Job complete|Check status|\n", status);
		Assert.True(File.Exists(Path.Combine(outDir, "a_v2.mp3")));
		Assert.True(File.Exists(Path.Combine(dir, "a.mp3")));
		// Every file the script opened has been closed again.
		Assert.Equal(0, app.Files.Count);
	}

	[Fact]
	public void RunWithNoFilesIsCancelled()
	{
		string dir = NewFolder();
		string status = null;
		Run(new ScriptableApp(), delegate(BatchForm form)
		{
			AddProcess(form, "Normalize", "Default");
			SaveTo(form, "_x", dir);
			Click(form, "btnStart");
			status = Rows(form, "listStatus");
		});
		Assert.Equal("Error ||Select one or more files|Batch cancelled|\n", status);
		Assert.Empty(Directory.GetFiles(dir));
	}

	[Fact]
	public void JobSavedAndOpenedAgain()
	{
		string dir = NewFolder();
		string jobPath = Path.Combine(dir, "job.xml");
		string lost = Path.Combine(dir, "lost.xml");
		ScriptableApp app = new ScriptableApp();
		Run(app, delegate(BatchForm form)
		{
			AddProcess(form, "Normalize", "RMS -16 dB");
			SaveTo(form, "_s", dir);
			Get<TextBox>(form, "textArtist").Text = "Band";
			Get<CheckBox>(form, "forceArtist").Checked = true;
			form.guiSaveJob(jobPath);
			// New is expected to clear both task lists and the metadata fields before the job is
			// opened again.
			Click(form, "btnNew");
			Assert.Equal("", Rows(form, "listProcess") + Rows(form, "listRender") + Get<TextBox>(form, "textArtist").Text);
			form.guiOpenJob(jobPath);
			Assert.Equal("Normalize|RMS -16 dB|\n", Rows(form, "listProcess"));
			Assert.Equal("MP3 Audio|Default Template|_s|" + dir + "|\n", Rows(form, "listRender"));
			Assert.Equal("Band", Get<TextBox>(form, "textArtist").Text);
			Assert.True(Get<CheckBox>(form, "forceArtist").Checked);
			Assert.False(Get<CheckBox>(form, "forceTitle").Checked);
			// The window title is expected to show the name of the opened job file.
			Assert.Equal("Batch Converter - job.xml", form.Text);

			// a job that names an effect the editor lacks
			File.WriteAllText(lost, File.ReadAllText(jobPath).Replace(app.FindEffect("Normalize").Guid, "{lost}"));
			form.guiOpenJob(lost);
			Assert.Equal("Not found: Normalize. [{lost}]|RMS -16 dB|\n", Rows(form, "listProcess"));
			form.guiAddFiles(new string[] { MakeWave(dir, "a.wav") });
			Click(form, "btnStart");
			Assert.Equal("Error ||Check Process tab for errors|Batch cancelled|\n", Rows(form, "listStatus"));
		});
	}

	[Fact]
	public void MetadataMergedIntoTheWaveInfo()
	{
		string dir = NewFolder();
		string src = MakeWave(dir, "m.wav");
		ScriptableApp app = new ScriptableApp();
		ISfFileHost host = app.OpenFile(src, false, false);
		SfSummaryInfo info = new SfSummaryInfo();
		info.Artist = "Old Artist";
		info.Comments = "Old comment";
		info.Keywords = "rock; live";
		host.Summary = info;
		host.Close(CloseOptions.SaveChanges);
		string status = null;
		Run(app, delegate(BatchForm form)
		{
			form.guiAddFiles(new string[] { src });
			Get<TextBox>(form, "textTitle").Text = "New Title";
			Get<TextBox>(form, "textArtist").Text = "New Artist";
			Get<TextBox>(form, "textComments").Text = "Forced";
			Get<CheckBox>(form, "forceComments").Checked = true;
			Get<TextBox>(form, "textKeywords").Text = "live; studio";
			// Expected merge: Title was empty in the source and takes the new value. Artist is not
			// forced, so the old value stays. Comments is forced and is replaced. Keywords "rock;
			// live" and "live; studio" merge to "live; rock; studio".
			SaveTo(form, "_tagged", Path.Combine(dir, "out"));
			Click(form, "btnStart");
			status = Rows(form, "listStatus");
		});
		Assert.Contains("m.wav||Update metadata|Success|", status);
		ISfFileSummaryInfo tagged = app.OpenFile(Path.Combine(dir, "out/m_tagged.mp3"), false, false).Summary;
		Assert.Equal("New Title", tagged.Title);
		Assert.Equal("Old Artist", tagged.Artist);
		Assert.Equal("Forced", tagged.Comments);
		Assert.Equal("live; rock; studio", tagged.Keywords);
	}

	[Fact]
	public void SaveOptionsAddWithDefaultsThenEdit()
	{
		// Accepting the dialog untouched is expected to give MP3 Audio, Default Template,
		// same-as-source name and "C:\" as the folder. Editing that row should reopen the dialog
		// with these values.
		Run(new ScriptableApp(), delegate(BatchForm form)
		{
			AddSave(form, delegate(Form dlg) { });
			Assert.Equal("MP3 Audio|Default Template|" + Same + "|C:\\|\n", Rows(form, "listRender"));
			Get<ListView>(form, "listRender").Items[0].Selected = true;
			OnDialog<RenderOptionsForm>(delegate(RenderOptionsForm dlg)
			{
				Assert.True(Get<RadioButton>(dlg, "radioFormatConvert").Checked);
				Assert.Equal("Default Template", Get<ComboBox>(dlg, "comboBoxTemplates").SelectedItem);
				Assert.True(Get<RadioButton>(dlg, "radioFileNameSame").Checked);
				Assert.Equal("C:\\", Get<TextBox>(dlg, "textBoxFolder").Text);
				Get<TextBox>(dlg, "textBoxFileNameAppend").Text = "_edit";
				Click(dlg, "btnOK");
			});
			Click(form, "btnRenderEdit");
			Assert.Equal("MP3 Audio|Default Template|_edit|C:\\|\n", Rows(form, "listRender"));
		});
	}

	[Fact]
	public void CancelDuringARun()
	{
		string dir = NewFolder();
		string status = null;
		Run(new ScriptableApp(), delegate(BatchForm form)
		{
			form.guiAddFiles(new string[] { MakeWave(dir, "a.wav") });
			AddProcess(form, "Normalize", "Default");
			SaveTo(form, "_c", dir);
			Timer cancel = new Timer();
			cancel.Interval = 1;
			cancel.Tick += delegate
			{
				cancel.Stop();
				Click(form, "btnCancel");
			};
			cancel.Start();
			Click(form, "btnStart");
			status = Rows(form, "listStatus");
		});
		// The cancelled step is expected to end the file's work, so no save row follows and no
		// output is written.
		Assert.Equal("a.wav||Process 1: Normalize|Cancel|\nBatch Job||Job complete|Check status|\n", status);
		Assert.False(File.Exists(Path.Combine(dir, "a_c.mp3")));
	}

	[Fact]
	public void SameAsSourceSavesOverTheSource()
	{
		string dir = NewFolder();
		string a = MakeWave(dir, "a.wav");
		string status = null;
		Run(new ScriptableApp(), delegate(BatchForm form)
		{
			form.guiAddFiles(new string[] { a });
			AddSave(form, delegate(Form dlg)
			{
				// Same format, same name and same folder are expected to give a "Save source file"
				// step, which overwrites the source.
				Get<RadioButton>(dlg, "radioFormatSame").Checked = true;
				Get<RadioButton>(dlg, "radioFileNameSame").Checked = true;
				Get<RadioButton>(dlg, "radioFolderSame").Checked = true;
			});
			Get<TextBox>(form, "textTitle").Text = "Saved Over";
			Click(form, "btnStart");
			status = Rows(form, "listStatus");
		});
		Assert.Contains("a.wav|" + a + "|Save source file|Success|", status);
		// A fresh app reopens the source to prove that the new title reached the disk, and the
		// folder still holds only that one file.
		Assert.Equal("Saved Over", new ScriptableApp().OpenFile(a, false, false).Summary.Title);
		Assert.Single(Directory.GetFiles(dir));
	}

	[Fact]
	public void UpsellFormatIsNotAvailable()
	{
		string dir = NewFolder();
		ScriptableApp app = new ScriptableApp();
		ISfRenderer ogg = app.FindRenderer("Ogg Vorbis", "");
		BatchJob job = new BatchJob();
		Preset p = new Preset();
		p.OwnerNameText = ogg.Name;
		// Index 0 gives a copy of the renderer's first template, "Default Template".
		p.PresetBlob = ogg.GetTemplate(0);
		p.OutFileAppend = "_o";
		p.OutFolder = dir;
		job.RenderList.Add(p);
		// then the source's own name and folder, as a wave file
		ISfRenderer wave = app.FindRenderer("Wave PCM", "");
		p = new Preset();
		p.OwnerNameText = wave.Name;
		p.PresetBlob = wave.GetTemplate(0);
		p.OutFileAppend = Same;
		p.OutFolder = Same;
		job.RenderList.Add(p);
		Loader.XmlSerializeToFile(job, Path.Combine(dir, "ogg.xml"));
		string status = null;
		Run(app, delegate(BatchForm form)
		{
			form.guiOpenJob(Path.Combine(dir, "ogg.xml"));
			// The upper-case name makes the second save's path "A.wav" differ from the source
			// "A.WAV" only in case.
			form.guiAddFiles(new string[] { MakeWave(dir, "A.WAV") });
			Click(form, "btnStart");
			status = Rows(form, "listStatus");
		});
		Assert.Contains("A.WAV|" + Path.Combine(dir, "A_o.ogg") + "|Save 1: Ogg Vorbis (ogg): Ogg Vorbis format not available.|Failed|", status);
		Assert.False(File.Exists(Path.Combine(dir, "A_o.ogg")));
		// the next format is still tried, and the host's paths ignore case
		Assert.Contains("A.WAV|" + Path.Combine(dir, "A.wav") + "|Input file and output file cannot be the same", status);
		Assert.False(File.Exists(Path.Combine(dir, "A.wav")));
	}

	[Fact]
	public void ValidFileExtensions()
	{
		// Extensions are expected to match regardless of case. A name with no extension, an
		// unknown extension or a partial one such as ".wa" is rejected.
		Rules rules = new Rules();
		Assert.True(rules.IsValidFileExtension("Song.WAV"));
		Assert.True(rules.IsValidFileExtension("/music/a.asf"));
		Assert.False(rules.IsValidFileExtension("readme"));
		Assert.False(rules.IsValidFileExtension("tool.exe"));
		Assert.False(rules.IsValidFileExtension("a.wa"));
	}

	[Fact]
	public void MergeKeywords()
	{
		// Expected behaviour: keywords split on ";", are trimmed, have duplicates dropped, are
		// sorted and are joined with "; ". A null or empty side is ignored, and null comes back
		// when no keyword is left.
		Assert.Equal("a; b; c", Metadata.MergeKeywords("b; a", "c;b"));
		Assert.Equal("x", Metadata.MergeKeywords(null, "x"));
		Assert.Equal("x", Metadata.MergeKeywords("x", ""));
		Assert.Null(Metadata.MergeKeywords("", null));
		Assert.Null(Metadata.MergeKeywords(" ; ", ";"));
	}

	/// <summary>
	/// Adds a preset that has only its name, enough for ordering tests.
	/// </summary>
	static Preset Task(TaskList tasks, string name)
	{
		Preset p = new Preset();
		p.OwnerNameText = name;
		tasks.Add(p);
		return p;
	}

	static string Order(TaskList tasks)
	{
		string order = "";
		// Each name is followed by its ordinal, so a, c, d numbered from 0 read "a0c1d2".
		foreach (Preset p in tasks) order += p.OwnerNameText + p.Ordinal;
		return order;
	}

	[Fact]
	public void TaskListKeepsOrdinals()
	{
		TaskList tasks = new TaskList();
		Preset a = Task(tasks, "a");
		Preset b = Task(tasks, "b");
		Preset c = Task(tasks, "c");
		Preset d = Task(tasks, "d");
		// RemoveAt returns the entry before the removed one. When the first entry is removed, it
		// returns the new first.
		Assert.Same(a, tasks.RemoveAt(b));
		Assert.Equal("a0c1d2", Order(tasks));
		Assert.Same(c, tasks.RemoveAt(a));
		Assert.Equal("c0d1", Order(tasks));
		// Moving the first entry up or the last entry down changes nothing.
		tasks.MoveUp(c);
		tasks.MoveDown(d);
		Assert.Equal("c0d1", Order(tasks));
		tasks.MoveUp(d);
		Assert.Equal("d0c1", Order(tasks));
		tasks.MoveDown(d);
		Assert.Equal("c0d1", Order(tasks));
		// Removing d from [c, d] returns c. Removing c empties the list, which gives null.
		Assert.Null(tasks.RemoveAt(tasks.RemoveAt(d)));

		// a fully same-as-source entry goes to the end
		Preset same = Task(tasks, Same);
		same.OutFileAppend = Same;
		same.OutFolder = Same;
		Task(tasks, "e");
		tasks.HasChanged = false;
		// The entry whose name and folder are both same-as-source moves after "e", the ordinals
		// are renumbered, and the list is marked changed.
		tasks.ReorderRenderers();
		Assert.Equal("e0" + Same + "1", Order(tasks));
		Assert.True(tasks.HasChanged);
	}
}
