//----------------------------------------------
// Forge80.Batch.dll
//----------------------------------------------
//
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using SoundForge;
using SoundForge.Script;

/// <summary>
/// Entry point the Sound Forge script host calls; it passes the app straight to Engine.StartGUI.
/// </summary>
public class EntryPoint
{
	public void FromSoundForge(SoundForge.IScriptableApp app) //macro starts here from SF
	{
		BatchConverter.Engine.StartGUI(app);
	}
}

namespace BatchConverter
{
	
	/// <summary>
	/// Static fields hold the app, the form and the Cancel and MoveOn flags, which StartEngine and
	/// ProgressCallback share across calls.
	/// </summary>
	public class Engine
	{
		static private SoundForge.IScriptableApp app = null;
		static private BatchForm form = null;
		static private bool fShouldCancel = false;
		static private string strTask = "";
		static private bool moveOn = true;
		
		public static IScriptableApp ScriptableApp{get{return app;} }
		 
		public class StatusEventArgs : EventArgs 
		{
			public string filename;
			public string fileout;
			public string step;
			public string status;
			public StatusEventArgs(string filename, string fileout, string step, string status) 
			{
				this.filename = filename;
				this.step     = step;
				this.status   = status;
				this.fileout  = fileout;
			}
		}

		// the publisher of the StatusEvent event
		public class Status 
		{
			public delegate void StatusEventHandler(object sender, StatusEventArgs se);
			public event StatusEventHandler StatusEvent;
			
			/// <summary>
			/// Raises StatusEvent synchronously with the four strings; StartEngine reports its
			/// steps through this.
			/// </summary>
			public void SendStatus(string filename, string fileout, string step, string status) 
			{
				StatusEventArgs se = new StatusEventArgs(filename, fileout, step, status);
				StatusEvent(this, se);
			}
		}

		public static void StartGUI(IScriptableApp app) //start point of program
		{
			try
			{
				Engine.app = app;
				if (null == app) return;  // for VS debugging
				form = new BatchForm(app);
				SfRectangle r = app.WindowRect;
				// Centers the form horizontally on the host window and places it a quarter of the
				// leftover height above the bottom: a window from top 0 to bottom 800 with a
				// 200-high form puts the form's top at 800 - 200 - 600/4 = 450.
				form.Location = new Point(r.left + (r.right - r.left - form.Width) / 2, r.bottom - form.Height -
					(r.bottom - r.top - form.Height) / 4);
				// ShowDialog blocks until the form closes, so the closed message prints only
				// afterwards.
				form.ShowDialog();
				app.OutputText("Batch Converter Closed.");

			}
			catch(System.Exception ex)
			{
				throw(ex);
			}
		}

		/// <summary>
		/// Shows the outer exception and, if present, its direct inner one in a single message box;
		/// deeper inner exceptions are not shown.
		/// </summary>
		public static void DumpException(Exception ex)
		{
			string strOut = "";
			string strInner = "";

			strOut = WriteExceptionInfo(ex);
			if(ex.InnerException != null) strInner = WriteExceptionInfo(ex.InnerException);
			MessageBox.Show(strOut + strInner);
		}

		public static string WriteExceptionInfo(Exception ex)
		{
			string xDump = "--------- Exception Data ---------";
			string xMessage  = String.Format("Message: {0}\r\n", ex.Message);
			string xExType  = String.Format("Exception Type: {0}\r\n", ex.GetType().FullName);
			string xSource  = String.Format("Source: {0}\r\n", ex.Source);
			string xStackTrace = String.Format("StrackTrace: {0}\r\n", ex.StackTrace);
			string xTargetSite  = String.Format("TargetSite: {0}\r\n", ex.TargetSite);
			string xFooter = "\r\n";

			return xDump + xMessage + xExType + xSource + xStackTrace + xTargetSite + xFooter;
		}

		public static bool Cancel
		{
			get{return fShouldCancel;}
			set{fShouldCancel = value;}
		}

		public static bool MoveOn
		{
			get{return moveOn;}
			set{moveOn = value;}
		}

		/// <summary>
		/// Called by the host while a wait is running. An empty task name keeps the last non-empty
		/// one on the status line; the return is -1 once Cancel is set and 0 otherwise.
		/// </summary>
		public static int ProgressCallback(double dPercentDone, string strTaskIn)
		{
			if(strTaskIn.Length > 0) strTask = strTaskIn;
			Engine.form.guiUpdateStatus(dPercentDone, strTask);
			app.OutputText(string.Format("{0}, {1}", dPercentDone, strTaskIn));
			if (fShouldCancel) return -1;
			return 0;
		}

		public static string GetFriendlyErr(Exception e) 
		{
			// Only an exact COMException is decoded: its error code is reinterpreted as unsigned
			// and looked up through Forge.GetErrorString. A null or empty lookup falls back to the
			// exception's Message.
			if(e.GetType() == typeof(System.Runtime.InteropServices.COMException)) //com styled exception, try and decode them
			{
				System.Runtime.InteropServices.COMException exCom = (System.Runtime.InteropServices.COMException)e;
				uint num = (uint)exCom.ErrorCode;
				object strErr = SoundForge.Script.Forge.GetErrorString(num);
				if(strErr != null)
				{
					if(!strErr.Equals("")) return (string)strErr;
				}
			}
			return e.Message;
		}

		public static void StartEngine(BatchJob bj, FileRegionCollection fileIn, Status bjStatus) 
		{
			Queue toProc = new Queue();
			string aErr = "Error ";

			Rules rulz = new Rules();

			// All three checks run, so each problem is reported before the single return below;
			// the static Cancel flag they set stays set after returning.
			if(fileIn.Count <1) 
			{
				string msg = "Select one or more files";
				bjStatus.SendStatus(aErr,"",msg,"Batch cancelled");
				fShouldCancel = true;
			}

			if(bj.RenderList.CheckForErrors() > 0) 
			{
				bjStatus.SendStatus(aErr,"","Check Save tab for errors","Batch cancelled");
				fShouldCancel = true;
			}

			if(bj.ProcessList.CheckForErrors() > 0) 
			{
				bjStatus.SendStatus(aErr,"","Check Process tab for errors","Batch cancelled");
				fShouldCancel = true;
			}

			if(fShouldCancel) return;   

			// Folders are expanded to their top-level files only, keeping those whose extension
			// Rules accepts, and all such files share one selection with start 0 and length -1.
			// Other entries are queued as they are.
			foreach(FileRegion f in fileIn) //load up checked folders
			{
				if(f.IsFolder) 
				{
					SfAudioSelection wsel = new SfAudioSelection(0L, -1L);
					string[] allFiles = Directory.GetFiles(f.Filename);
					foreach(string filePath in allFiles)
					{
						if(rulz.IsValidFileExtension(filePath)) toProc.Enqueue(new FileRegion(filePath, wsel));
					}
				}
				else toProc.Enqueue(f);
			}

			while(toProc.Count > 0) 
			{
				FileRegion f = (FileRegion)toProc.Dequeue();
		
				string filename = Path.GetFileName(f.Filename);
					
				string fullName = f.Filename;
				ISfFileHost host = null;

				SfAudioSelection selsi = new SfAudioSelection(f.ccStart, f.ccLength);

				// check if file is open
				try
				{
					// A file already open in the host is reused; otherwise it is opened and
					// awaited.
					host = app.FindFile(fullName);
					if(null == host) 
					{
						host = app.OpenFile(fullName, false, false);
						if(host.WaitForDoneOrCancel() == SfStatus.Cancel)
						{
							bjStatus.SendStatus(filename,"","Open file","Failed");
							moveOn = false;
						}
					}
				}
				catch(Exception exOpen) 
				{
					string exOpenStr = GetFriendlyErr(exOpen);
					string exOpenTxt = string.Format("{0}: {1}", "Open Failed", exOpenStr);
					bjStatus.SendStatus(filename,"",exOpenTxt,"Failed");
					moveOn = false;
				}

				// MoveOn is static, so a failed open ends the whole batch, not only this file, and
				// the remaining queued files are skipped.
				if(!moveOn) break;   //could not open

				 //start doing intermediate processing
				for(int p = 0; p < bj.ProcessList.Count; p++)
				{
					if(!moveOn) break;   //earlier failure
					Preset prc = bj.ProcessList[p];

					string statusProcessMsg = string.Format("Process {0}: {1}", p + 1, prc.OwnerNameText);

					try 
					{
						// decide if should use blob or the preset name string
						object usePreset;
						// A preset goes by name unless its name is "(Untitled)", empty or belongs
						// to a VST effect; those go by the stored blob.
						if( prc.PresetName != "(Untitled)" && prc.PresetName != null && prc.PresetName.Length > 0 && prc.IsVST == false) 
						{
							usePreset = prc.PresetName;
						} 
						else 
						{
							usePreset = prc.PresetBlob;
						}
				
						// Every process step runs on the same selection, built from this
						// FileRegion's start and length.
						host.DoEffect(prc.PresetOwner, usePreset, selsi, EffectOptions.EffectOnly); 
						SfStatus sts = host.WaitWithProgress(new SfProgressCallback(ProgressCallback));
						bjStatus.SendStatus(filename,"",statusProcessMsg, sts.ToString());
						// Any status other than Success stops the remaining process steps and,
						// through the check after this loop, the batch.
						moveOn = (SfStatus.Success == sts) ? true : false;
					} 
					catch(Exception exDoEffect) 
					{
						string doEffectStr = GetFriendlyErr(exDoEffect);
						doEffectStr = string.Format("Failure: Process {0}: {1}. {2}", p + 1, prc.OwnerNameText, doEffectStr);
						bjStatus.SendStatus(filename,"",doEffectStr,"Failed");
                        // Sets Cancel as well, so ProgressCallback returns -1 until the flag is
                        // cleared.
                        Cancel = true;
						moveOn = false;
						break;
					}
				}

				if(!moveOn) break;
	
				string exID3 = "Update metadata";
				try 
				{
					ISfFileSummaryInfo before = host.Summary;   // sound forge's native format

					// GetSummaryInfo resets and recounts ChangeCount, so the count checked next
					// belongs to this file; with no change the host's summary is left alone. A
					// metadata failure is reported but does not stop saving.
					ISfFileSummaryInfo after = bj.MetadataSet.GetSummaryInfo(before);

					if(bj.MetadataSet.ChangeCount > 0) 
					{
						host.Summary = after;
						bjStatus.SendStatus(filename, "", exID3, "Success");
					}
					else bjStatus.SendStatus(filename, "", exID3, "No change requested");
				}
				catch(Exception ex) 
				{
					string err = GetFriendlyErr(ex);
					string m = string.Format("{0}: {1}", "Update metadata failed", err);
					bjStatus.SendStatus(filename,"",m,"Failed");
				}

				if(!moveOn) break;


				// MoveOn is reset to true for each render preset, so a failed save is reported and
				// the next preset still runs.
				for(int d = 0; d < bj.RenderList.Count; d++)
				{
					Preset rnd = bj.RenderList[d];
					moveOn = true;
				
					// figure out which folder output goes it			
					string fullString;
				
					// Output folder: the source's own folder for Same as source or null; with
					// OutPreserveSubfolders, OutFolder plus the source folder's path below its
					// drive or server; otherwise OutFolder as given.
					if(Rules.SameAsSource == rnd.OutFolder || null == rnd.OutFolder)
						fullString = Path.GetDirectoryName(fullName);
					else if (rnd.OutPreserveSubfolders)
					{
						string leftPart  = Path.GetDirectoryName(fullName);
						string rightPart = Path.GetDirectoryName(fullName);

						// now remove drive letter from rightPart, to get the 'subfolder' path
						int pointA = rightPart.IndexOf(@"\", 0); 
						// "c:\music\rock" has its first backslash at 2 and becomes "\music\rock";
						// "\\srv\music\rock" has one at 0, is then cut at the backslash after the
						// server name, and also becomes "\music\rock". Any other position leaves
						// the path whole.
						switch(pointA) 
						{
							case 0:  //remove the "server" from the "\\server\temp" path
								int pointB = rightPart.IndexOf(@"\", 2);
								rightPart = rightPart.Substring(pointB);
								break;
							case 2:  //remove the "c:" from the "c:\temp" path
								rightPart = rightPart.Substring(pointA);
								break;
							default:
								break;
						}

						// Nothing was stripped, so there is no subfolder part to add.
						if(leftPart == rightPart)   
						{
							fullString = rnd.OutFolder;
						}
						else
						{
							// OutFolder "e:\out\" plus "\music\rock" would double the slash;
							// dropping the leading one gives "e:\out\music\rock".
							if(rnd.OutFolder.EndsWith(@"\")) //clean-up "server\test\\dir" name
								rightPart = rightPart.Substring(1); //remove leading slash
							fullString = rnd.OutFolder + rightPart;
						}

					}
					else fullString = rnd.OutFolder;

					string fileWithoutExtension = Path.GetFileNameWithoutExtension(fullName);
					string fileWithoutPath;

					// The appended text follows the base name: source "song.wav" with append "_hi"
					// and an mp3 renderer saves "song_hi.mp3" in the chosen folder.
					if(Rules.SameAsSource == rnd.OutFileAppend)
						fileWithoutPath = Path.Combine(fullString, fileWithoutExtension);
					else
					{
						string fileAppend = rnd.OutFileAppend; 
						fileWithoutPath = Path.Combine(fullString, fileWithoutExtension);
						fileWithoutPath = fileWithoutPath + fileAppend;
					}

					//Output format may be either the same as the source (.WAV->.WAV) or SF-supported (.WAV->.AIF)
					ISfRenderer outFormat;
					// Same as source keeps the host's current save format, so the extension
					// matches the source's.
					if(Rules.SameAsSource == rnd.OwnerNameText) outFormat = host.SaveFormat;
					else outFormat = app.FindRenderer(rnd.PresetOwner, "");

					string saveFullName;
					saveFullName = string.Format("{0}.{1}", fileWithoutPath, outFormat.Extension);

					string statusRenderMsg = string.Format("Save {0}: {1} ({2})", d + 1, rnd.OwnerNameText, outFormat.Extension);

					if(moveOn) 
					{
						// create directories if it does not exist for any of these cases
						if(!Directory.Exists(fullString)) Directory.CreateDirectory(fullString);

						// Deal with "upsells"
						if(outFormat.IsUpsell) 
						{
							string outs = string.Format("{0}: {1} format not available.", statusRenderMsg, outFormat.Name);
							bjStatus.SendStatus(filename, saveFullName, outs, "Failed");
							// Continue skips only this preset; later ones still render.
							continue;
						}

						// Step 2. Save
						if(rnd.OwnerNameText == Rules.SameAsSource && rnd.OutFileAppend == Rules.SameAsSource && rnd.OutFolder == Rules.SameAsSource)
						{
							try 
							{
								host.Save(SaveOptions.FailIfNoFilename);
								SfStatus sts2 = host.WaitWithProgress(new SfProgressCallback(ProgressCallback));
								bjStatus.SendStatus(filename, fullName, "Save source file", sts2.ToString());
								moveOn =  (SfStatus.Success == sts2) ? true : false;
							} 
							catch(Exception exSave1) 
							{
								string strErr = GetFriendlyErr(exSave1);
								string statusErrString = string.Format("{0}: {1}", "Save failed", strErr);
								bjStatus.SendStatus(filename, saveFullName, statusErrString, "Failed");
							}
						} 
						else   //Not the same Folder, File, or Render Owner
						{
							try
							{
								// Stops a render from writing onto the open source file; the host's paths ignore case.
								if(String.Compare(fullName, saveFullName, true) == 0) 
								{
									string strMsg = string.Format("Input file and output file cannot be the same unless you choose /'Same as Source/'");
									bjStatus.SendStatus(filename, saveFullName, strMsg, "Failed");
								}
								else
								{
									// Any file already at the target path is deleted before
									// rendering over it.
									if (File.Exists(saveFullName)==true) File.Delete(saveFullName);

									// A same-as-source format renders with its default template;
									// otherwise the stored blob is used when it holds bytes, else
									// the template name.
									if(rnd.OwnerNameText == Rules.SameAsSource)
										host.RenderAs(saveFullName, outFormat.Guid, "Default Template", null, RenderOptions.RenderOnly);
									else
									{
										object useProcessTemplate;
										// we save the blob data that way we know how to resave it correctly
										if(rnd.PresetBlob.Size > 0)	useProcessTemplate = rnd.PresetBlob;
										else useProcessTemplate = rnd.PresetName;
										host.RenderAs(saveFullName, rnd.PresetOwner, useProcessTemplate, null, RenderOptions.RenderOnly);
									}

									SfStatus sts3 = host.WaitWithProgress(new SfProgressCallback(ProgressCallback));

									bjStatus.SendStatus(filename, saveFullName, statusRenderMsg, sts3.ToString());
									moveOn = (SfStatus.Success == sts3) ? true : false;
								}
							} 
							catch(Exception exSave) 
							{
								string strErr = GetFriendlyErr(exSave);
								string statusString = string.Format("{0}: {1}", "Save failed", strErr);
								bjStatus.SendStatus(filename, saveFullName, statusString, "Failed");
							}
						}
					}   // moveOn is still valid

				}  // End of that major For loop structure
				
				// Files are closed, saving changes, only when there was at least one save preset
				// or Cancel is set; those flagged DoNotClose stay open, and a file whose step
				// broke out of the loop never gets here.
				if(bj.RenderList.Count > 0 || Cancel)
				{
					// if not source file, close it 
					if(!f.DoNotClose) host.Close(CloseOptions.SaveChanges);
				}
			}
			// Sent whether the queue emptied or a failure broke out early; MoveOn is then reset so
			// the next run starts with it true.
			bjStatus.SendStatus("Batch Job", "", "Job complete", "Check status");
			moveOn = true;
		}
	}
}
