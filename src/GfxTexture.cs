using System;
using FableMod.BIG;

namespace FableMod.Gfx.Integration
{
	/// <summary>
	/// The engine's texture made from an asset's data.
	/// </summary>
	public unsafe class GfxTexture : IDisposable
	{
		private Texture* m_pTexture;

		#region Constructors & destructors

		public GfxTexture(AssetEntry entry)
		{
			m_pTexture = NativeMethods.CreateTexture(entry.Data);
		}

		~GfxTexture()
		{
			Dispose(false);
		}

		#endregion

		public Texture* GetBaseTexture()
		{
			return m_pTexture;
		}

		#region IDisposable Members

		/// <summary>
		/// Releases the texture once and leaves null behind.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (m_pTexture != null)
			{
				NativeMethods.Delete(m_pTexture);
				m_pTexture = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
