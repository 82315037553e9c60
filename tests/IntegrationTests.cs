/*
 * xUnit tests that drive the library through its public calls: the texture cache, a model built
 * from a hand-made buffer, save and reload, X export, node building and a map's terrain. Textures
 * are registered in the static ContentManager.Instance and read back through GfxManager's static
 * texture manager, so registrations and cache contents carry over between tests.
 */
using System.IO;
using FableMod.BIG;
using FableMod.ContentManagement;
using FableMod.Gfx.Integration;
using FableMod.LEV;
using Xunit;

namespace FableMod.Gfx.Tests
{
	public unsafe class IntegrationTests
	{
		/// <summary>
		/// The bytes that Save writes: two sub-meshes and one material (id 1, texture 7).
		/// </summary>
		private static GfxModelLOD Model()
		{
			// Material count 1 at offset 75 and sub-mesh count 2 at 79, then one 41-byte entry
			// with id 1 at 168 and texture id 7 at 172.
			byte[] data = new byte[168 + 41];
			data[75] = 1;
			data[79] = 2;
			data[168] = 1;
			data[172] = 7;
			fixed (byte* p = data)
			{
				return new GfxModelLOD((sbyte*)p, data.Length);
			}
		}

		private static GfxTexture Register(uint id, byte[] data)
		{
			ContentManager.Instance.AddEntry(LinkDestination.Texture, id, new ContentObject(new AssetEntry(data)));
			return GfxManager.GetTextureManager().Get(id);
		}

		[Fact]
		public void TextureCacheFindsCachesAndClears()
		{
			TextureManager manager = GfxManager.GetTextureManager();
			GfxTexture texture = Register(3, new byte[] { 1, 2 });
			Assert.True(texture.GetBaseTexture() != null);
			Assert.Same(texture, manager.Get(3));
			// An id with no registered content gives null.
			Assert.Null(manager.Get(4));
			manager.Clear();
			// Clear releases the textures it holds, leaving the native pointer null.
			Assert.True(texture.GetBaseTexture() == null);
		}

		[Fact]
		public void ModelMaterialsAreAddedAndRemoved()
		{
			GfxModelLOD model = Model();
			Assert.Equal(2, model.SubMeshCount);
			Assert.Equal(1, model.MaterialCount);
			Assert.NotNull(model[0]);
			// Index 1 is past the single loaded material.
			Assert.Null(model[1]);
			model.AddMaterial(2);
			Assert.Equal(2, model.MaterialCount);
			// Removes by material id, here the loaded id 1.
			model.RemoveMaterial(1);
			Assert.Equal(1, model.MaterialCount);
		}

		[Fact]
		public void SavedModelLoadsAgain()
		{
			GfxModelLOD model = Model();
			model.AddMaterial(2);
			uint length;
			model.Save(null, &length);
			byte[] data = new byte[length];
			fixed (byte* p = data)
			{
				model.Save((sbyte*)p, &length);
				// The reloaded copy holds materials 1 and 2. Removing 2 leaves 1, and the sub-mesh
				// count survives the round trip.
				GfxModelLOD copy = new GfxModelLOD((sbyte*)p, (int)length);
				copy.RemoveMaterial(2);
				Assert.Equal(1, copy.MaterialCount);
				Assert.Equal(2, copy.SubMeshCount);
			}
		}

		[Fact]
		public void ExportWritesFramesAndTextures()
		{
			Register(7, new byte[] { 9, 8, 7 });
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			GfxModelLOD model = Model();
			model.AddMaterial(5);
			model.ExportX(Path.Combine(dir, "model.x"));
			string text = File.ReadAllText(Path.Combine(dir, "model.x"));
			Assert.StartsWith("xof 0303txt 0032", text);
			// Split yields one piece more than there are matches, so 3 pieces means 2 frames, one
			// per sub-mesh.
			Assert.Equal(3, text.Split(new[] { "Frame" }, System.StringSplitOptions.None).Length);
			Assert.Equal(new byte[] { 9, 8, 7 }, File.ReadAllBytes(Path.Combine(dir, "7.dds")));
			// Only model.x and 7.dds exist: the added material 5 has a zeroed texture id and
			// writes no file.
			Assert.Equal(2, Directory.GetFiles(dir).Length);
		}

		[Fact]
		public void BuildAddsNodesAndFramesAreMadeAgain()
		{
			GfxModelLOD model = Model();
			Node root = new Node();
			model.BuildGfx(&root);
			Assert.Equal(2, root.m_iChildren);
			// After the frames are destroyed, BuildGfx makes them again and adds another 2
			// children, giving 4.
			model.DestroyFrames();
			model.BuildGfx(&root);
			Assert.Equal(4, root.m_iChildren);
			model.DestroyCompiledModel();
			// Passes only if a repeated destroy does not throw.
			model.DestroyCompiledModel();
			model.Dispose();
		}

		[Fact]
		public void MapLoadsHighlightsAndFrees()
		{
			LEVFile lev = new LEVFile();
			Map map = new Map();
			map.Create("Town", lev, 10, 20);
			Assert.Equal("Town", map.Name);
			Assert.Equal(10, map.X);
			Assert.Equal(20, map.Y);
			map.GetTerrain()->m_dwFlags = 1;
			map.Highlight(true);
			// 1 with the 32 bit set gives 33, and clearing the highlight restores 1.
			Assert.Equal(33u, map.GetTerrain()->m_dwFlags);
			map.Highlight(false);
			Assert.Equal(1u, map.GetTerrain()->m_dwFlags);
			lev.Modified = true;
			Assert.True(map.Modified);
			map.Dispose();
			// After Dispose the terrain pointer is null and X reads 0.
			Assert.True(map.GetTerrain() == null);
			Assert.Equal(0, map.X);
		}
	}
}
