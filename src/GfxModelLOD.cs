/*
 * Wraps a native compiled model loaded from bytes, and a frame hierarchy that is built from it on
 * demand. ExportX and BuildGfx create the frame tree the first time either needs it and reuse it
 * after that. Save writes the compiled model back to bytes. Material and submesh counts are read
 * straight from native memory at fixed byte offsets. Destroy, which runs on Dispose and from the
 * finalizer, frees the frames first and then the compiled model they were built from.
 */
using System;
using System.IO;
using FableMod.Script;

namespace FableMod.Gfx.Integration
{
	public unsafe partial class GfxModelLOD : IDisposable
	{
		internal CompiledModel* m_CompiledModel;
		private bool m_CompiledSynced;
		private D3DXEXTENDEDFRAME* m_SceneRoot;
		private NativeNode* m_pNode;

		#region Constructors & destructors

		/// <summary>
		/// Makes the compiled model from the bytes that Save writes.
		/// </summary>
		public GfxModelLOD(sbyte* data, int length)
		{
			m_CompiledModel = NativeMethods.LoadCompiledModel(data, length);
		}

		~GfxModelLOD()
		{
			Dispose(false);
		}

		#endregion

		#region Init & Modified

		public void Destroy()
		{
			DestroyFrames();
			// The null check and reset inside each of these calls make a repeated Destroy do
			// nothing.
			DestroyCompiledModel();
		}

		public void DestroyCompiledModel()
		{
			if (m_CompiledModel != null)
			{
				NativeMethods.DestructCompiledModel(m_CompiledModel);
				NativeMethods.Delete(m_CompiledModel);
				m_CompiledModel = null;
			}
		}

		#endregion

		#region Destroy frames

		public void DestroyFrames()
		{
			if (m_SceneRoot != null)
			{
				// The frame is released, then destructed, then its memory deleted; the pointer is
				// then cleared so a later call skips it.
				NativeMethods.ReleaseFrame(m_SceneRoot);
				NativeMethods.DestructFrame(m_SceneRoot);
				NativeMethods.Delete(m_SceneRoot);
				m_SceneRoot = null;
			}
		}

		#endregion

		#region Save methods

		public void Save(sbyte* data, uint* length)
		{
			// The caller's uint length is passed on as an int pointer.
			NativeMethods.SaveCompiledModel(m_CompiledModel, data, (int*)length);
		}

		#endregion

		#region Export methods

		public void ExportX(string fileName)
		{
			if (m_SceneRoot == null)
			{
				CreateFrameFromCompiled();
			}
			// The frame tree is written first, and the textures are then saved beside the exported
			// file.
			GfxBaseModel.ExportToX(fileName, m_SceneRoot);

			// This keeps the directory part with its trailing separator, for example
			// "C:\out\model.x" gives "C:\out\", so names can be appended directly.
			string dirName = fileName.Substring(0, fileName.Length - Path.GetFileName(fileName).Length);
			ExportTextures(dirName);
		}

		#endregion

		#region Properties

		#region MaterialCount

		public int MaterialCount
		{
			get
			{
				return *(int*)((byte*)m_CompiledModel + 75);
			}
		}

		#endregion

		#region Materials

		[System.Runtime.CompilerServices.IndexerName("Materials")]
		public Material this[uint index]
		{
			get
			{
				// The index is checked against the same int that MaterialCount reads; out of range
				// gives null. For index 2 the value passed is 82 plus the int at offset 164.
				if (index < (uint)*(int*)((byte*)m_CompiledModel + 75))
				{
					return new Material((int)(index * 41u) + *(int*)((byte*)m_CompiledModel + 164));
				}
				return null;
			}
		}

		public Material AddMaterial(uint id)
		{
			return new Material(NativeMethods.AddCompiledMaterial(m_CompiledModel, id));
		}

		public void RemoveMaterial(uint id)
		{
			NativeMethods.RemoveCompiledMaterial(m_CompiledModel, id);
		}

		#endregion

		#region SubMeshCount

		public int SubMeshCount
		{
			get
			{
				return *(int*)((byte*)m_CompiledModel + 79);
			}
		}

		#endregion

		#endregion

		#region Public members

		public void BuildGfx(Node* pRoot)
		{
			if (m_SceneRoot == null)
			{
				CreateFrameFromCompiled();
			}
			GfxBaseModel.BuildGfx(m_SceneRoot, pRoot);
		}

		#endregion

		#region Private members

		private void CreateFrameFromCompiled()
		{
			m_SceneRoot = NativeMethods.CreateFrameFromCompiled(m_CompiledModel);
		}

		/// <summary>
		/// Saves each material's texture as "[id].dds"; ids with no texture are skipped.
		/// </summary>
		private void ExportTextures(string dirName)
		{
			for (int i = 0; i < MaterialCount; ++i)
			{
				// The id returned for each material is used both to find the texture and to name
				// the file.
				uint id = NativeMethods.GetCompiledMaterialTexture(m_CompiledModel, i);
				Texture* texture = FindTexture(id);
				if (texture != null)
				{
					NativeMethods.SaveTexture(texture, dirName + id + ".dds");
				}
			}
		}

		private Texture* FindTexture(uint id)
		{
			// The texture manager may load and cache the texture on this call if it has not been
			// asked for before.
			GfxTexture texture = GfxManager.GetTextureManager().Get(id);
			if (texture != null)
			{
				return texture.GetBaseTexture();
			}
			return null;
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			Destroy();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
