namespace FableMod.BIG
{
	/// <summary>
	/// An asset's data.
	/// </summary>
	public class AssetEntry
	{
		private byte[] m_Data;

		public AssetEntry(byte[] data)
		{
			m_Data = data;
		}

		public byte[] Data
		{
			get { return m_Data; }
		}
	}
}
