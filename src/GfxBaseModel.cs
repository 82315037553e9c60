namespace FableMod.Gfx.Integration
{
	/// <summary>
	/// Hands the frames of a model on to the engine.
	/// </summary>
	public static unsafe class GfxBaseModel
	{
		public static void ExportToX(string fileName, D3DXEXTENDEDFRAME* frame)
		{
			NativeMethods.ExportFrameToX(fileName, frame);
		}

		public static void BuildGfx(D3DXEXTENDEDFRAME* frame, Node* pRoot)
		{
			NativeMethods.BuildFrameNodes(frame, pRoot);
		}
	}
}
