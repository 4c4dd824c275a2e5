/*
 * A list typed to FileRegion over CollectionBase; the engine reads it in order, and the indexer
 * casts each stored item back to FileRegion.
 */
using System.Collections;

namespace BatchConverter
{
	 public class FileRegionCollection : CollectionBase
	{
		
		public FileRegion this[int i] 
		{
			get{return  (FileRegion)(List[i]);}
			set{List[i] = value;}
		}

		public int Add(FileRegion value) 
		{
			return List.Add(value);
		}

		public int IndexOf(FileRegion value) 
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, FileRegion value) 
		{
			List.Insert(index, value);
		}

		public void Remove(FileRegion value) 
		{
			List.Remove(value);
		}

		public bool Contains(FileRegion value) 
		{
			return List.Contains(value);
		}
	}

	
}
