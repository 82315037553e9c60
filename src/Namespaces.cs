// Namespaces of the editor that the files import without using anything from them.
namespace FableMod.Script { }
namespace FableMod.Data { }
namespace FableMod.BBB { }
namespace FableMod.BIN { }
namespace FableMod.Panels { }
namespace FableMod.CLRCore { }
namespace FableMod.STB { }
namespace FableMod.Menus { }
