/*
 * Gives a UI element press feedback: pointer down sets its scale uniformly to minSize and pointer
 * up restores normSize. Awake copies normSize from the current scale's x value, so the inspector
 * value of normSize is overwritten.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ButtonSize : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{

    private RectTransform rTransform;
    private Image imageButton;

    public float minSize = 0.9f;
    public float normSize = 1;

    public bool PlaySound = true;

    private void Awake()
    {
        rTransform = GetComponent<RectTransform>();
        imageButton = GetComponent<Image>();
        normSize = rTransform.localScale.x;
    }

    private void Start()
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        rTransform.localScale = new Vector3(normSize, normSize, normSize);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        rTransform.localScale = new Vector3(minSize, minSize, minSize);
    }
}
