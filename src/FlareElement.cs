/*
 * Serializable plain data: a Vector4, a color, a rotate flag, a scale and an offset.
 */
using System;
using UnityEngine;
[Serializable]
public class FlareElement
{
	public Vector4 uvOffset;
	public Color color;
	public bool rotate;
	public float scale;
	public float offset;
}
