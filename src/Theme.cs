/*
 * Pairs a texture with a model as a plain holder with no behaviour.
 */
namespace FableMod.Gfx.Integration
{
	public class Theme
	{
		GfxTexture m_Texture;
		GfxModel m_Model;

		public GfxTexture Texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}

		public GfxModel Model
		{
			get { return m_Model; }
			set { m_Model = value; }
		}
	}
}
