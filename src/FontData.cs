/*
 * Serializable pairing of a font with a point size, editable in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class FontData {
	public Font normalFont;
	public int pointSize;
}
