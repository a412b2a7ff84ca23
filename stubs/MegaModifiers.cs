// Stands in for MegaBox3 and MegaModifiers of Mega Fiers, the mesh-modifier package whose shared
// types MegaCommon.cs holds; the package is not in the repository. This is a replacement written
// for this project: MegaCommon.cs only names the two types (in MegaModContext), so they have no
// members here.
using UnityEngine;

/// <summary>
/// A bounding box of a modified mesh.
/// </summary>
public class MegaBox3 {
}

/// <summary>
/// The component that runs a mesh's stack of modifiers.
/// </summary>
public class MegaModifiers : MonoBehaviour {
}
