/*
 * Holds one editor map: its name, its LEV file and a natively created terrain handle. Create fills
 * all three, and Destroy or Dispose frees the handle and nulls it, so a repeat call does nothing.
 * X, Y and GetTerrain read through the handle and return zero or null when there is no terrain.
 */
using System;
using System.Windows.Forms;

using FableMod.Data;
using FableMod.LEV;
using FableMod.Script;
using FableMod.BBB;
using FableMod.BIN;
using FableMod.BIG;
using FableMod.Panels;
using FableMod.CLRCore;
using FableMod.ContentManagement;
using FableMod.STB;

using FableMod.Menus;

namespace FableMod.Gfx.Integration
{
	/// <summary>
	/// Base class to handle a single map in the editor
	/// </summary>
	public unsafe partial class Map : IDisposable
	{
		private const uint ITE_HIGHLIGHTED = 32;

		protected LEVFile m_Lev;		// LEV file
		protected String m_Name;		// Name of the map
		protected TerrainHandle* m_pTerrain;	// Terrain file

		public Map()
		{
			m_pTerrain = null;
		}

		/// <summary>
		/// Changes only the highlight bit and keeps the other flags; unlike X and Y it does not
		/// check for a null handle, so call it only between Create and Destroy.
		/// </summary>
		public void Highlight(bool bHighlight)
		{
			if (bHighlight)
				m_pTerrain->m_pTerrain->m_dwFlags |= ITE_HIGHLIGHTED;
			else
				m_pTerrain->m_pTerrain->m_dwFlags &= ~ITE_HIGHLIGHTED;
		}

		#region Properties

		// LEV file accessor
		public LEVFile LEV
		{
			get { return m_Lev; }
		}

		// -- Insertion coordinates --

		public float X
		{
			get 
			{
				if (m_pTerrain == null || m_pTerrain->m_pTerrain == null)
					return 0;

				return m_pTerrain->m_pTerrain->m_vGraphPos[0];
			}
		}

		public float Y
		{
			get 
			{ 
				if (m_pTerrain == null || m_pTerrain->m_pTerrain == null)
					return 0;

				return m_pTerrain->m_pTerrain->m_vGraphPos[1];
			}
		}
		
		// Name

		public String Name
		{
			get { return m_Name; }
		}

		// Modified state
		public virtual bool Modified
		{
			// Reads from the LEV file, so it needs Create to have run first.
			get { return m_Lev.Modified; }
		}

		// Terrain pointer
		public Terrain* GetTerrain()
		{
			if (m_pTerrain == null)
				return null;

			return m_pTerrain->m_pTerrain;
		}

		#endregion

		#region Operations

		/// <summary>
		/// Loads the map's terrain at its insertion coordinates.
		/// </summary>
		public void Create(String name, LEVFile lev, float x, float y)
		{
			m_Name = name;
			m_Lev = lev;
			m_pTerrain = NativeMethods.CreateTerrain(x, y);
		}

		public void Destroy()
		{
			if (m_pTerrain != null)
			{
				NativeMethods.DestroyTerrain(m_pTerrain);
				m_pTerrain = null;
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			// Only the disposing path frees the terrain handle.
			if (disposing)
			{
				Destroy();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	};
}
