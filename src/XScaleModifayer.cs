/*
 * Scales an object uniformly so its bounds width equals XMaxSize percent of the screen width. The
 * calculation runs in Awake and again on every FixedUpdate unless calulateStartOnly is set. With
 * scaleDownOnly, objects narrower than the target width are left alone.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour
{
	public 		float		XMaxSize		= 10.0f;
	public 		bool		scaleDownOnly		= false;
	public		bool		calulateStartOnly		= false;

	void Awake()
	{
		Calculate();
	}

	void FixedUpdate()
	{
		if(!this.calulateStartOnly)
			Calculate();
	}

	public void Calculate()
	{
		Rect bounds = PreviewScreenUtil.getObjectBounds(this.gameObject);
		// Example: on a 1080-wide screen with XMaxSize 10 the target is 108; a bounds width of 54
		// gives a factor of 2, which doubles the scale. A zero width returns early and avoids the
		// division.
		float new_size = (Screen.width / 100.0f) * XMaxSize;
		if(bounds.width < new_size && this.scaleDownOnly == true)
			return;
		if(bounds.width == 0)
			return;
		var newScaling = new_size / bounds.width;
		transform.localScale = transform.localScale * newScaling;
	}
}
