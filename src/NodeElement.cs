/*
 * Represents one grid cell. It stores its colour, grid coordinates and busy and lock flags, swaps
 * its sprite through GeneratorMap, and forwards shadow calls to an optional ShadowNode on the same
 * object.
 */
using UnityEngine;

public class NodeElement : MonoBehaviour {

    public GeneratorMap.ColorNode colorNode = GeneratorMap.ColorNode.GREY;

    public Animator anim;
    
    [HideInInspector]
    public SpriteRenderer rend;

    public int map_pos_x;
    public int map_pos_y;
    public bool isBusy;
    public bool isLock;

    /// <summary>
    /// Null when no ShadowNode is attached, which makes the shadow methods do nothing.
    /// </summary>
    ShadowNode shNode;

    void Awake() {
        rend = GetComponent<SpriteRenderer>();
        shNode = GetComponent<ShadowNode>();
    }

    public void ChangeColor(GeneratorMap.ColorNode _newCol) {

        colorNode = _newCol;
        rend.sprite = GeneratorMap.GetInstance().GetSpriteByColor(_newCol);
    }

    public void InitShadow() {
        if (shNode != null) {
            shNode.InitShadow();
        }
    }

    public void SetAlpha(float _val) {
        if (shNode != null) {
            shNode.SetAlpha(_val);
        }
    }
}
