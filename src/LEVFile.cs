namespace FableMod.LEV
{
	/// <summary>
	/// A map's LEV file; the map takes its modified state from it.
	/// </summary>
	public class LEVFile
	{
		private bool m_Modified;

		public bool Modified
		{
			get { return m_Modified; }
			set { m_Modified = value; }
		}
	}
}
