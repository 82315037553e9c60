/*
 * Runs the library once from a single output-folder argument and prints each result. It registers
 * asset data as texture 7 and builds a model from a hand-made buffer. It then adds and removes a
 * material, measures a save, exports the model as X into the folder and adds its nodes under a
 * root. Last, it looks up texture 7 for a theme and creates and highlights a map.
 */
using System;
using System.IO;
using FableMod.BIG;
using FableMod.ContentManagement;
using FableMod.Gfx.Integration;
using FableMod.LEV;

namespace FableMod.Gfx.Example
{
	/// <summary>
	/// Runs each part of the library once and prints what it gave.
	/// </summary>
	public static unsafe class Program
	{
		public static int Main(string[] args)
		{
			// Any argument count other than one prints the usage line and exits with code 1.
			if (args.Length != 1)
			{
				Console.WriteLine("usage: mono Example.exe <output folder>");
				return 1;
			}
			Directory.CreateDirectory(args[0]);

			ContentManager.Instance.AddEntry(LinkDestination.Texture, 7,
				new ContentObject(new AssetEntry(new byte[] { 1, 2, 3, 4 })));

			// A compiled model as Save writes it: two sub-meshes and material 1 using texture 7.
			byte[] data = new byte[168 + 41];
			// Offsets 75 and 79 hold the material and sub-mesh counts, and the single 41-byte
			// entry after the 168-byte header has id 1 at 168 and texture id 7 at 172.
			data[75] = 1;
			data[79] = 2;
			data[168] = 1;
			data[172] = 7;
			GfxModelLOD model;
			fixed (byte* p = data)
			{
				model = new GfxModelLOD((sbyte*)p, data.Length);
			}
			// The tests show this printing 2, then 1 material and 2 sub-meshes after the removal.
			model.AddMaterial(2);
			Console.WriteLine("materials after adding: {0}", model.MaterialCount);
			model.RemoveMaterial(2);
			Console.WriteLine("materials: {0}, sub-meshes: {1}", model.MaterialCount, model.SubMeshCount);

			uint length;
			// A null buffer asks only for the length.
			model.Save(null, &length);
			Console.WriteLine("saved: {0} bytes", length);

			model.ExportX(Path.Combine(args[0], "model.x"));
			// Lists whatever the export left in the folder.
			foreach (string file in Directory.GetFiles(args[0]))
			{
				Console.WriteLine("written: {0}", file);
			}

			Node root = new Node();
			model.BuildGfx(&root);
			Console.WriteLine("child nodes: {0}", root.m_iChildren);
			model.Dispose();

			Theme theme = new Theme();
			// Finds the texture registered at the start under id 7, so this prints True.
			theme.Texture = GfxManager.GetTextureManager().Get(7);
			theme.Model = new GfxModel();
			Console.WriteLine("theme texture: {0}", theme.Texture != null);

			LEVFile lev = new LEVFile();
			Map map = new Map();
			map.Create("Town", lev, 12, 34);
			// Highlighting sets the 32 bit of the terrain flags, so flags print 32 here.
			map.Highlight(true);
			lev.Modified = true;
			Console.WriteLine("map {0}: flags {1}, X {2}, Y {3}, modified {4}",
				map.Name, map.GetTerrain()->m_dwFlags, map.X, map.Y, map.Modified);
			map.Dispose();
			return 0;
		}
	}
}
