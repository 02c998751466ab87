using UnityEngine;

public static class PreviewScreenUtil
{
	/// <summary>
	/// The object's renderer bounds in screen pixels, through Camera.main.
	/// </summary>
	public static Rect getObjectBounds(GameObject _object)
	{
		Bounds bounds = _object.GetComponent<Renderer>().bounds;
		Vector3 min = Camera.main.WorldToScreenPoint(bounds.min);
		Vector3 max = Camera.main.WorldToScreenPoint(bounds.max);
		return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
	}
}
