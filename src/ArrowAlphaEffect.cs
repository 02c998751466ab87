/*
 * Fades a sprite or UI image by driving its alpha from an animation curve whose time runs at three
 * times real time. Awake captures the starting color, OnEnable restarts the curve, and Reset or
 * ResetToAlpha0 snap the alpha to fully opaque or fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowAlphaEffect : MonoBehaviour {

	[Header("Альфа")]
	public AnimationCurve moveCurveA;
	public float timeAtCurve = 0;

	Color startLocalColor;
	SpriteRenderer spr;
	Image img;

	//ЗаполнениеСсылок
	void Awake ()
	{
		spr = GetComponent<SpriteRenderer>();
		img = GetComponent<Image>();
		if(spr != null)
			startLocalColor = spr.color;
		if(img != null)
			startLocalColor = img.color;
	}

	public void Reset ()
	{
		timeAtCurve = 0;
		if(spr != null)
			spr.color = new Color(startLocalColor.r, startLocalColor.g, startLocalColor.b, 1);
		if(img != null)
			img.color = new Color(img.color.r, img.color.g, img.color.b, 1);
	}

	public void ResetToAlpha0 ()
	{
		timeAtCurve = 0;
		if(spr != null)
			spr.color = new Color(startLocalColor.r, startLocalColor.g, startLocalColor.b, 0);
		if(img != null)
			img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
	}

	void OnEnable ()
	{
		timeAtCurve = 0;
	}

	//Эффект Альфа ВСпрайте
	void Update ()
	{
		// Curve time advances three units per second, so a curve drawn over times 0 to 1 plays out
		// in about a third of a second of real time.
		timeAtCurve += Time.deltaTime * 3;
		if(spr != null)
			spr.color = new Color(startLocalColor.r, startLocalColor.g, startLocalColor.b, moveCurveA.Evaluate(timeAtCurve));
		if(img != null)
			img.color = new Color(img.color.r, img.color.g, img.color.b, moveCurveA.Evaluate(timeAtCurve));
	}
}
