namespace FableMod.Gfx.Integration
{
	/// <summary>
	/// Holds the one texture manager that the library uses.
	/// </summary>
	public static class GfxManager
	{
		private static TextureManager m_TextureManager = new TextureManager();

		public static TextureManager GetTextureManager()
		{
			return m_TextureManager;
		}
	}
}
