/*
 * Keeps the ordered presets for one stage of a batch job, plus a HasChanged flag that the methods
 * set whenever they change the list. Add, RemoveAt and the move methods keep each preset's Ordinal
 * equal to its index; Insert and the indexer setter leave ordinals as they are.
 */
using System;
using System.Collections;

namespace BatchConverter
{
	public class TaskList : CollectionBase
	{
		private bool hasChanged;

		public bool HasChanged 
		{
			get{return hasChanged;}
			set{hasChanged = value;}
		}

		public Preset this[int i] 
		{
			get{return  (Preset)(List[i]);}
			set
			{
				hasChanged = true;
				List[i] = value;
			}
		}

		public TaskList()
		{
			hasChanged = false;
		}

		public int Add(Preset value) 
		{
			int rt = List.Add(value);
			this[rt].Ordinal = rt;
			hasChanged = true;
			return rt;
		}

		public int IndexOf(Preset value) 
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, Preset value) 
		{
			List.Insert(index, value);
			hasChanged = true;
		}

		/// <summary>
		/// Removes the preset and returns the one to select next: the item now just above it, else
		/// the new first item, else null. Removing index 2 of four returns index 1; removing index
		/// 0 of four returns what was index 1.
		/// </summary>
		public Preset RemoveAt(Preset value) 
		{
			int at = List.IndexOf(value);
			List.RemoveAt(at);
			for(int i = at; i < List.Count; i++) this[i].Ordinal = i;
			hasChanged = true;
			if(at != 0) return (Preset)(List[at-1]);
			if(List.Count > 0) return (Preset)(List[at]);
			return null;
		}

		public bool Contains(Preset value) 
		{
			return List.Contains(value);
		}

		public void ReorderRenderers()
		{
			// Matches are collected first because removing items while the foreach walks the list
			// would end the enumeration with an exception; moving them one by one to the end keeps
			// their relative order.
			ArrayList sameItems = new ArrayList();
			Rules rltemp = new Rules();
			
			//figure out the Same as Source items based on file
			foreach(Preset rnd in this) 
			{
				if(Rules.SameAsSource == rnd.OwnerNameText &&
					Rules.SameAsSource == rnd.OutFileAppend &&
					Rules.SameAsSource == rnd.OutFolder)
				{
					sameItems.Add(rnd);
				}
			}

			// move them to the end
			if(sameItems.Count > 0) //at least there is one to move
			{
				hasChanged = true;
				Preset p1 = new Preset();
				for(int i = 0; i < sameItems.Count; i++)
				{
					p1 = (Preset)sameItems[i];
					RemoveAt(p1);
					Add(p1);			
				}
			}

		}

		public void MoveUp(Preset value) 
		{
			if(List.IndexOf(value) != 0)
			{
				int oldIndex = List.IndexOf(value);
				int newIndex = List.IndexOf(value)-1;    // move up by one
				List.RemoveAt(oldIndex);
				List.Insert(newIndex, value);
				this[oldIndex].Ordinal = oldIndex;
				this[newIndex].Ordinal = newIndex;
				hasChanged = true;
			}
		}

		public void MoveDown(Preset value) 
		{
			int last = List.Count - 1;
			if(List.IndexOf(value) < last)
			{   
				int oldIndex = List.IndexOf(value);
				int newIndex = List.IndexOf(value)+1;    // move down by one
				List.RemoveAt(oldIndex);
				List.Insert(newIndex, value);
				this[oldIndex].Ordinal = oldIndex;
				this[newIndex].Ordinal = newIndex;
				hasChanged = true;
			}
		}

		/// <summary>
		/// Counts presets whose owner lookup failed; StartEngine refuses to run while either list
		/// has any.
		/// </summary>
		public int CheckForErrors() 
		{
			int fails = 0;
			foreach(Preset myPr in this) 
			{
				if(myPr.LoadFailure) fails++;
			}
			return fails;
		}
	}

	
}
