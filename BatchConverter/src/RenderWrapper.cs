/*
 * Wraps a renderer so a list can show it as its name and extension: name "X" and extension "mp3"
 * display as "X (*.mp3)", and no renderer displays as "null".
 */
using SoundForge;

namespace BatchConverter
{
	public class RenderWrapper
	{
		private ISfRenderer rend;

		public ISfRenderer RenderObject
		{
			get{return rend;}
		}

		public RenderWrapper(ISfRenderer rendIn)
		{
			rend = rendIn;
		}

		public override string ToString()
		{
			if(rend == null) return "null";
			string result;
			result = string.Format("{0} (*.{1})", rend.Name, rend.Extension);
			if(result == "" || result == null) return "name not available";
			return result;
		}
	}
}
