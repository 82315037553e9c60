/*
 * Caches GfxTexture objects by texture id, creating each one the first time it is requested from
 * the matching content entry. Clear, which Dispose also runs, disposes every cached texture and
 * empties the cache. The finalizer path leaves them untouched.
 */
using System;
using System.Collections.Generic;
using FableMod.Data;
using FableMod.BIG;
using FableMod.ContentManagement;

namespace FableMod.Gfx.Integration
{
	public class TextureManager : IDisposable
	{
		protected Dictionary<uint, GfxTexture> m_Textures = new Dictionary<uint,GfxTexture>();

		#region Constructors & Destructors

		public TextureManager()
		{
		}

		~TextureManager()
		{
			Dispose(false);
		}

		#endregion

		#region Init

		private void Init()
		{
			Clear();
		}

		#endregion

		#region Methods

		public void Clear()
		{
			foreach (KeyValuePair<uint, GfxTexture> texture in m_Textures)
			{
				texture.Value.Dispose();
			}
			m_Textures.Clear();
		}

		#endregion

		#region Methods

		public GfxTexture Get(uint id)
		{
			GfxTexture texture = null;

			if (m_Textures.TryGetValue(id, out texture))
				return texture;

            // An id with no content entry returns null and is not cached, so each later call looks
            // it up again.
            ContentObject entry = ContentManager.Instance.FindEntry(LinkDestination.Texture, id);

            if (entry != null)
            {
                texture = new GfxTexture((AssetEntry)entry.Object);
                // Once stored, the same instance is returned for this id until Clear runs.
                m_Textures[id] = texture;
            }

			return texture;
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Clear();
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
