/*
 * Moves a GameObject or Transform to one of nine screen anchor points, optionally inset by a pixel
 * offset. Overloads without a camera use Camera.main, and overloads without an offset use zero;
 * every overload funnels into DoScreenPlacement. DoScreenPlacement converts the chosen screen
 * point to world space at the object's current depth.
 */
using UnityEngine;

public static class ScreenPlacementExtension
{
	public static void ScreenPlacement(this GameObject target, ScreenPosition position)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}

	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}

	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}

	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}

	public static void ScreenPlacement(this Transform target, ScreenPosition position)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}

	public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}

	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}

	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}

	private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		Vector3 newPosition = Vector3.zero;
		// ScreenToWorldPoint takes z as distance from the camera. Example: a camera at z -10 and a
		// target at z 0 give 10, so the target keeps its depth.
		float zDistance = -renderingCamera.transform.position.z + target.position.z;
		switch (position) {
			case ScreenPosition.UpperLeft:
				// x offsets point inward from the left edge, rightward from the centre, or inward
				// from the right edge. y offsets point down from the top, down from the centre, or
				// up from the bottom. Example: UpperRight on a 1080 by 1920 screen with an offset
				// of (20, 30) gives the screen point (1060, 1890).
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zDistance));
				break;
			case ScreenPosition.UpperMiddle:
				// Screen.width / 2 is integer division, so an odd width such as 1081 gives 540.
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zDistance));
				break;
			case ScreenPosition.UpperRight:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, zDistance));
				break;
			case ScreenPosition.Left:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, zDistance));
				break;
			case ScreenPosition.Middle:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, zDistance));
				break;
			case ScreenPosition.Right:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, zDistance));
				break;
			case ScreenPosition.LowerLeft:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, zDistance));
				break;
			case ScreenPosition.LowerMiddle:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, pixelsFromEdge.y, zDistance));
				break;
			case ScreenPosition.LowerRight:
				newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, zDistance));
				break;
		}
		// If the position matches no case, newPosition stays zero and the target moves to the
		// world origin.
		target.transform.position = newPosition;
	}
}
