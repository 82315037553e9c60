// Stand-in for the native graphics engine (a renderer over D3DX), which is not part of this
// library: plain C# over unmanaged memory, with only the members that the library calls.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace FableMod.Gfx.Integration
{
	/// <summary>
	/// A 168-byte header (material count at 75, sub-mesh count at 79, 32-bit material base at
	/// 164) and the table of 41-byte material entries: id at +0, texture id at +4.
	/// </summary>
	public unsafe struct CompiledModel
	{
		public fixed byte m_Header[168];
		public byte* m_pMaterials;
	}

	public struct D3DXEXTENDEDFRAME
	{
		public int m_iSubMeshes;
	}

	public struct NativeNode
	{
	}

	public struct Node
	{
		public int m_iChildren;
	}

	public unsafe struct Texture
	{
		public int m_iSize;
		public byte* m_pData;
	}

	public unsafe struct Terrain
	{
		public uint m_dwFlags;
		public fixed float m_vGraphPos[2];
	}

	public unsafe struct TerrainHandle
	{
		public Terrain* m_pTerrain;
	}

	public static unsafe class NativeMethods
	{
		private const int HEADER = 168;
		private const int ENTRY = 41;

		#region Memory

		private static T* New<T>(int extra = 0) where T : unmanaged
		{
			T* ptr = (T*)Marshal.AllocHGlobal(sizeof(T) + extra);
			*ptr = default(T);
			return ptr;
		}

		public static void Delete(void* ptr)
		{
			Marshal.FreeHGlobal((IntPtr)ptr);
		}

		#endregion

		#region Compiled model

		/// <summary>
		/// Points the model at a table of count entries and keeps its 32-bit base at 164.
		/// </summary>
		private static void SetTable(CompiledModel* model, IntPtr table, int count)
		{
			model->m_pMaterials = (byte*)table;
			*(int*)(model->m_Header + 75) = count;
			*(int*)(model->m_Header + 164) = (int)(long)table;
		}

		public static CompiledModel* LoadCompiledModel(sbyte* data, int length)
		{
			CompiledModel* model = New<CompiledModel>();
			Buffer.MemoryCopy(data, model->m_Header, HEADER, HEADER);
			SetTable(model, Marshal.AllocHGlobal(length - HEADER + 1), (length - HEADER) / ENTRY);
			Buffer.MemoryCopy(data + HEADER, model->m_pMaterials, length - HEADER, length - HEADER);
			return model;
		}

		public static void SaveCompiledModel(CompiledModel* model, sbyte* data, int* length)
		{
			int size = *(int*)(model->m_Header + 75) * ENTRY;
			*length = HEADER + size;
			if (data != null)
			{
				Buffer.MemoryCopy(model->m_Header, data, HEADER, HEADER);
				Buffer.MemoryCopy(model->m_pMaterials, data + HEADER, size, size);
			}
		}

		public static int AddCompiledMaterial(CompiledModel* model, uint id)
		{
			int count = *(int*)(model->m_Header + 75);
			SetTable(model, Marshal.ReAllocHGlobal((IntPtr)model->m_pMaterials, (IntPtr)((count + 1) * ENTRY)), count + 1);
			byte* entry = model->m_pMaterials + count * ENTRY;
			for (int i = 0; i < ENTRY; ++i)
			{
				entry[i] = 0;
			}
			*(uint*)entry = id;
			return *(int*)(model->m_Header + 164) + count * ENTRY;
		}

		public static void RemoveCompiledMaterial(CompiledModel* model, uint id)
		{
			int count = *(int*)(model->m_Header + 75);
			for (int i = 0; i < count; ++i)
			{
				byte* entry = model->m_pMaterials + i * ENTRY;
				if (*(uint*)entry == id)
				{
					int rest = (count - i - 1) * ENTRY;
					Buffer.MemoryCopy(entry + ENTRY, entry, rest, rest);
					*(int*)(model->m_Header + 75) = count - 1;
					return;
				}
			}
		}

		public static uint GetCompiledMaterialTexture(CompiledModel* model, int index)
		{
			return *(uint*)(model->m_pMaterials + index * ENTRY + 4);
		}

		public static void DestructCompiledModel(CompiledModel* model)
		{
			Delete(model->m_pMaterials);
			model->m_pMaterials = null;
		}

		#endregion

		#region Frames

		public static D3DXEXTENDEDFRAME* CreateFrameFromCompiled(CompiledModel* model)
		{
			D3DXEXTENDEDFRAME* frame = New<D3DXEXTENDEDFRAME>();
			frame->m_iSubMeshes = *(int*)(model->m_Header + 79);
			return frame;
		}

		public static void ReleaseFrame(D3DXEXTENDEDFRAME* frame)
		{
			frame->m_iSubMeshes = 0;
		}

		public static void DestructFrame(D3DXEXTENDEDFRAME* frame)
		{
		}

		public static void ExportFrameToX(string fileName, D3DXEXTENDEDFRAME* frame)
		{
			string text = "xof 0303txt 0032\n";
			for (int i = 0; i < frame->m_iSubMeshes; ++i)
			{
				text += "Frame SubMesh" + i + "\n{\n}\n";
			}
			File.WriteAllText(fileName, text);
		}

		public static void BuildFrameNodes(D3DXEXTENDEDFRAME* frame, Node* pRoot)
		{
			pRoot->m_iChildren += frame->m_iSubMeshes;
		}

		#endregion

		#region Textures

		/// <summary>
		/// Keeps a copy of the data right behind the texture.
		/// </summary>
		public static Texture* CreateTexture(byte[] data)
		{
			Texture* texture = New<Texture>(data.Length);
			texture->m_iSize = data.Length;
			texture->m_pData = (byte*)(texture + 1);
			Marshal.Copy(data, 0, (IntPtr)texture->m_pData, data.Length);
			return texture;
		}

		public static void SaveTexture(Texture* texture, string fileName)
		{
			byte[] data = new byte[texture->m_iSize];
			Marshal.Copy((IntPtr)texture->m_pData, data, 0, data.Length);
			File.WriteAllBytes(fileName, data);
		}

		#endregion

		#region Terrain

		public static TerrainHandle* CreateTerrain(float x, float y)
		{
			TerrainHandle* handle = New<TerrainHandle>();
			handle->m_pTerrain = New<Terrain>();
			handle->m_pTerrain->m_vGraphPos[0] = x;
			handle->m_pTerrain->m_vGraphPos[1] = y;
			return handle;
		}

		public static void DestroyTerrain(TerrainHandle* handle)
		{
			Delete(handle->m_pTerrain);
			Delete(handle);
		}

		#endregion
	}
}
