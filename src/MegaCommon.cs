/*
 * Declares value types shared by the mesh modifier code. A context struct bundles a bounding box,
 * an offset, a modifier set and a game object. Enums name axes, colour channels, falloff curves,
 * integrators, interpolation, paint modes and job kinds. Only MegaModChannel is laid out as bit
 * flags; the other enums number their members in order from zero.
 */
using System;
using UnityEngine;

/// <summary>
/// Assigning this struct copies its four fields, so changing Offset on a copy leaves the original
/// unchanged.
/// </summary>
public struct MegaModContext
{
	public	MegaBox3		bbox;
	public	Vector3			Offset;
	public	MegaModifiers	mod;
	public	GameObject		go;
}

public enum MegaAxis
{
	X,
	Y,
	Z
}

public enum MeshShapeType
{
	Fill,
	Tube,
	Box,
}

[Serializable]
public enum MegaChannel
{
	Red,
	Green,
	Blue,
	Alpha
}

public enum MegaRepeatMode { Loop, Clamp, PingPong }

public enum MegaBlendAnimMode { Replace, Additive }

[Serializable]
public enum MegaModChannel
{
	/// <summary>
	/// Each channel owns one bit so several can be combined, for example Verts | UV gives 3, and a
	/// set is tested with &amp;.
	/// </summary>
	None		= 0,
	Verts		= 1 << 0,
	UV			= 1 << 1,
	UV1			= 1 << 2,
	UV2			= 1 << 3,
	Normals		= 1 << 4,
	Tris		= 1 << 5,
	Col			= 1 << 6,
	Selection	= 1 << 7,

	/// <summary>
	/// 0x7FFF sets bits 0 to 14, which covers every named channel (bits 0 to 7) plus seven bits no
	/// member uses.
	/// </summary>
	All			= 0x7FFF
}

public enum MegaAffect
{
	X,
	Y,
	Z,
	XY,
	XZ,
	YZ,
	XYZ,
	None,
}

public enum MegaNormalMethod
{
	Unity,
	Mega,
}

public enum MegaFallOff
{
	Gauss,
	Linear,
	Point,
}

public enum MegaAlter
{
	Offset,
	Scale,
	Both,
}

public enum IMGFormat
{
	Tga, 
	Jpg
}

[Serializable]
public enum MegaEffectAxis
{
	X,
	Y,
	XY
}

public enum MegaNormType
{
	Normals,
	Vertices,
	Average
}

public enum MegaDeformType
{
	Old,
	RayCast,
	NearPoint
}

public enum MegaRubberType
{
	Custom,
	SoftRubber,
	HardRubber,
	Jelly,
	SoftLatex
}

public enum MegaMeltMat
{
	Ice,
	Glass,
	Jelly,
	Plastic,
	Custom
}

public enum MegaIntegrator
{
	Euler,
	Verlet,
	VerletTimeCorrected,
	MidPoint
}

[Serializable]
public enum MegaInterpMethod
{
	None,		// Snap
	Linear,
	Bez
}

[Serializable]
public enum MegaHandleType
{
	Position,
	Free
}

public enum MegaLinkSrc
{
	Position,
	LocalPosition,
	Rotation,
	LocalRotation,
	Scale,
	DotRotation,
	Angle,
	RotationXY,
	RotationXZ,
	RotationYZ
}

[Serializable]
public enum MegaWeightChannel
{
	Red,
	Green,
	Blue,
	Alpha,
	None
}

[Serializable]
public enum MegaPaintMode
{
	Add,
	Subtract,
	Set,
	Multiply
}

public enum MegaJobType
{
	Modifier,
	FaceNormalCalc,
	VertexNormalCalc,
	FaceTangentCalc,
	VertexTangentCalc
}
