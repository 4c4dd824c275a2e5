/*
 * Holds one batch job: a process list of effect presets, a render list of save presets, the
 * metadata to write, and a job file name that XmlSerializer skips. The two lists have getters
 * only, so deserializing fills the instances the constructor creates.
 */
using System;
using System.Xml;
using System.Xml.Serialization;//for Serlization<>
using System.Windows.Forms;


namespace BatchConverter
{
	[Serializable()]
	public class BatchJob
	{
		public TaskList ProcessList
		{
			get{return processList;}
		}

		public TaskList RenderList
		{
			get{return renderList;}
		}

		public Metadata MetadataSet
		{
			get{return metadataSet;}
			set{metadataSet= value;}
		}
		[XmlIgnore]
		public string BatchJobName
		{
			get{return bjFilename;}
			set{bjFilename = value;}
		}

		private Metadata metadataSet;

		private TaskList processList;

		private TaskList renderList;

		private string bjFilename;

		public void Clear() 
		{
			processList.Clear();
			renderList.Clear();
			metadataSet.SetToEmpty();
			// CollectionBase.Clear leaves HasChanged as it was, so both flags are reset here after
			// emptying.
			renderList.HasChanged = false;
			processList.HasChanged = false;
			bjFilename = "";
		}

		public BatchJob()
		{
 			metadataSet = new Metadata();
			processList = new TaskList();
			renderList = new TaskList();
			renderList.HasChanged = false;
			processList.HasChanged = false;

		}
	}
	
}
