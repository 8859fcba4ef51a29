// Stand-in for the host program's API: the drawing's types that the rules compare against.
namespace Autodesk.AutoCAD.GraphicsInterface
{
	public enum DrawableType
	{
		PointLight,
		SpotLight,
	}
}

namespace Autodesk.AutoCAD.DatabaseServices
{
	public enum ContentType
	{
		BlockContent,
		MTextContent,
	}

	/// <summary>
	/// A smooth mesh; its sub-objects give this type as their ParentType.
	/// </summary>
	public class SubDMesh
	{
	}
}
