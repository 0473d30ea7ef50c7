namespace Dorrarex.jalvotra.Factory
{
	/// <summary>
	/// Hands the callers (winform, webform) the engine for a data folder.
	/// </summary>
	internal static class BFactory
	{
		/// <param name="path">the folder of DataBase.xml, ending with a path separator</param>
		public static Enginer getEnginer(string path)
		{
			return new Enginer(path);
		}
	}
}
