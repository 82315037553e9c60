/*
 * Holds an interior and an exterior GfxModel for one building as private fields. It offers no
 * public way to create an instance or to set them.
 */
using System;
using FableMod.Script;

namespace FableMod.Gfx.Integration
{
	public class Building : IDisposable
	{
		GfxModel m_Interior;
		GfxModel m_Exterior;

		#region Constructor & destructors

		private Building()
		{
		}

		~Building()
		{
			Dispose(false);
		}

		#endregion

		#region Init

		private void Init()
		{
			m_Interior = null;
			m_Exterior = null;
		}

		#endregion

		#region Properties

		#region Interior

		GfxModel Interior
		{
			get { return m_Interior; }
			set { m_Interior = value; }
		}

		#endregion

		#region Exterior

		GfxModel Exterior
		{
			get { return m_Exterior; }
			set { m_Exterior = value; }
		}

		#endregion

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Disposing only drops the two references; it does not call Dispose on the models
		/// themselves.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_Interior = null;
				m_Exterior = null;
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
