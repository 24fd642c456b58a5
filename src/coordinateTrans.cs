/*
 * Shared static slots for a UI rect and camera, a screen position, three cursor textures, and the
 * mouse style.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public struct CoordinateTrans
{
	public static RectTransform rect;
	public static Camera uiCamera;
	public static Vector2 position;
	public static Texture2D[] cursor = new Texture2D[3];
	public static Texture2D mouseStyle;
	public static EnumList.MouseStyle style;
	public static JsonData json;
}
