/*
 * Serializable pair of animation names, one for the body and one for the face.
 */
using System;
using UnityEngine;

[Serializable]
public struct AnimationData
{
	public string BodyAnimaName;

	public string FaceAnimName;
}
