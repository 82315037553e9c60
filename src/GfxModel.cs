namespace FableMod.Gfx.Integration
{
	/// <summary>
	/// A model, as themes and buildings hold it.
	/// </summary>
	public class GfxModel
	{
	}
}
