using System.Collections.Generic;

/// <summary>
/// The parts MeshPartGenerator cuts a zombie mesh into, by index: 0 the whole body, then the body
/// without its head, right hand, left hand, right foot and left foot. Only the whole body is built
/// up front.
/// </summary>
public static class MeshPartConfig
{
	public static List<MeshPartGenerator.charactorPart> MechanicMeshPart = new List<MeshPartGenerator.charactorPart>
	{
		new MeshPartGenerator.charactorPart(true, true, true, true, true, true, true),
		new MeshPartGenerator.charactorPart(false, true, true, true, true, true, false),
		new MeshPartGenerator.charactorPart(true, true, false, true, true, true, false),
		new MeshPartGenerator.charactorPart(true, true, true, false, true, true, false),
		new MeshPartGenerator.charactorPart(true, true, true, true, false, true, false),
		new MeshPartGenerator.charactorPart(true, true, true, true, true, false, false)
	};
}
