namespace FableMod.Gfx.Integration
{
	/// <summary>
	/// A material of a compiled model, by the engine's handle of its entry.
	/// </summary>
	public class Material
	{
		private int m_pMaterial;

		public Material(int pMaterial)
		{
			m_pMaterial = pMaterial;
		}
	}
}
