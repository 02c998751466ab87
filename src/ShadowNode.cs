/*
 * Draws an outline shadow around a grid cell from ten sprite pieces: four edges, two inner corners
 * and four outer corner notches. InitShadow first hides every piece. Then, only for a cell that is
 * both busy and locked, it enables each piece whose side faces the board edge or a neighbour that
 * is not locked. Neighbours come from GeneratorMap's mapNodes, with y+1 as the top neighbour and
 * x+1 as the right. The bounds checks against 0 and 9 assume a 10 by 10 board, and SetAlpha fades
 * all pieces together.
 */
using UnityEngine;

public class ShadowNode : MonoBehaviour {

    public SpriteRenderer bottom_center;
    public SpriteRenderer right_center;
    public SpriteRenderer left_center;
    public SpriteRenderer top_center;

    public SpriteRenderer in_top_right_angle;
    public SpriteRenderer in_bottom_left_angle;

    public SpriteRenderer top_left_angle;
    public SpriteRenderer top_right_angle;

    public SpriteRenderer right_top_angle;
    public SpriteRenderer bottom_right_angle;

    NodeElement nodeEl;

	// Use this for initialization
	void Awake () {
        nodeEl = GetComponent<NodeElement>();
	}

    public void InitShadow () {

        if (nodeEl.isBusy == true && nodeEl.isLock == false ||          // если ячейка занята и не заблокированна
            nodeEl.isBusy == false                                      // или ячейка не занята
        ) {
            // Free cells and unlocked cells stop here with every piece hidden.
            HideShadow();
            return;
        }

        // Starting from all pieces off makes each call rebuild the outline from the current
        // neighbour state instead of adding to the previous one.
        HideShadow();

        NodeElement[,] map = GeneratorMap.GetInstance().mapNodes;

        //main core; (если ячейка на самом верху или если верхний сосед не заблокирован)
        if (nodeEl.map_pos_y == 9 || nodeEl.map_pos_y < 9 && map[nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false) {
            // For a locked cell at (3,4), the top edge shows when (3,5) is unlocked; in row 9 it
            // always shows.
            top_center.enabled = true;
        } 
        // Внутренний верхний правый угол.
        if (nodeEl.map_pos_y == 9 && nodeEl.map_pos_x == 9                              || 
            (nodeEl.map_pos_y < 9 && nodeEl.map_pos_x < 9 && map[nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false && map[nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock == false) || 
            (nodeEl.map_pos_y < 9 && nodeEl.map_pos_x == 9 && map[nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false)               || 
            (nodeEl.map_pos_y == 9 && nodeEl.map_pos_x < 9 && map[nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock == false)
            
        ) {
            // Drawn when both the top and right sides are open, with the board edge counting as
            // open; a locked cell at (9,9) always gets it.
            in_top_right_angle.enabled = true;
        }


        // Верхний левый угол.
        if (nodeEl.map_pos_y < 9 && nodeEl.map_pos_x > 0 &&
            map[nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false &&
            map[nodeEl.map_pos_x - 1, nodeEl.map_pos_y + 1].isLock == true &&
            map[nodeEl.map_pos_x - 1, nodeEl.map_pos_y].isLock == true 
        ) {
            // The top is open while the upper-left diagonal and the left neighbour are both
            // locked, so the outline turns a concave corner. The x>0 and y<9 checks keep these
            // lookups inside the array.
            top_left_angle.enabled = true;
        }

        // Верхний правый угол.
        if (nodeEl.map_pos_y < 9 && nodeEl.map_pos_x < 9 && 
            map[nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == false &&
            map[nodeEl.map_pos_x + 1, nodeEl.map_pos_y + 1].isLock == true &&
            map[nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock == true 
        ) {
            // Mirror of the top-left notch, using the right neighbour and the upper-right
            // diagonal.
            top_right_angle.enabled = true;
        }

        // middle right.
        if (nodeEl.map_pos_x == 9 || nodeEl.map_pos_x < 9 && map[nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock == false) {
            right_center.enabled = true;
        } 

        // Правый верхний угол.
        if (nodeEl.map_pos_y < 9 && nodeEl.map_pos_x < 9 && 
            map[nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock == false &&
            map[nodeEl.map_pos_x + 1, nodeEl.map_pos_y + 1].isLock == true &&
            map[nodeEl.map_pos_x, nodeEl.map_pos_y + 1].isLock == true 
        ) {
            // The right side is open while the top and top-right neighbours are locked, so this
            // notch is seen from the right edge.
            right_top_angle.enabled = true;
        }

        if (nodeEl.map_pos_x == 0 || nodeEl.map_pos_x > 0 && map[nodeEl.map_pos_x - 1, nodeEl.map_pos_y].isLock == false) {
            // The left edge shows in column 0 or when the left neighbour is unlocked.
            left_center.enabled = true;
        }
       
        // Bottom Center
        if (nodeEl.map_pos_y == 0 || nodeEl.map_pos_y > 0 && map[nodeEl.map_pos_x, nodeEl.map_pos_y - 1].isLock == false) {
            // Mirrors the top-edge test using y-1.
            bottom_center.enabled = true;
        }


        // Внутренний нижний левый угол.
        if (nodeEl.map_pos_y == 0 && nodeEl.map_pos_x == 0                              || 
            (nodeEl.map_pos_y > 0 && nodeEl.map_pos_x > 0 && map[nodeEl.map_pos_x, nodeEl.map_pos_y - 1].isLock == false && map[nodeEl.map_pos_x - 1, nodeEl.map_pos_y].isLock == false) || 
            (nodeEl.map_pos_y > 0 && nodeEl.map_pos_x == 0 && map[nodeEl.map_pos_x, nodeEl.map_pos_y - 1].isLock == false)               || 
            (nodeEl.map_pos_y == 0 && nodeEl.map_pos_x > 0 && map[nodeEl.map_pos_x - 1, nodeEl.map_pos_y].isLock == false)
        ) {
            // Same rule as the inner top-right corner, applied to the bottom and left sides.
            in_bottom_left_angle.enabled = true;
        }

        // Нижний правый угол.
        if (nodeEl.map_pos_y > 0 && nodeEl.map_pos_x < 9 && 
            map[nodeEl.map_pos_x, nodeEl.map_pos_y - 1].isLock == false &&
            map[nodeEl.map_pos_x + 1, nodeEl.map_pos_y - 1].isLock == true &&
            map[nodeEl.map_pos_x + 1, nodeEl.map_pos_y].isLock == true 
        ) {
            // The bottom open while the bottom-right diagonal and right neighbour are locked; this
            // is the only notch tested along the bottom.
            bottom_right_angle.enabled = true;
        }
    }

    /// <summary>
    /// Disables all ten renderers, both as a reset inside InitShadow and when called directly.
    /// </summary>
    public void HideShadow () {
        bottom_center.enabled           = false;
        right_center.enabled            = false;
        left_center.enabled             = false;
        top_center.enabled              = false;

        in_top_right_angle.enabled      = false;
        in_bottom_left_angle.enabled    = false;

        top_left_angle.enabled          = false;
        top_right_angle.enabled         = false;

        right_top_angle.enabled         = false;
        bottom_right_angle.enabled      = false;
    }

    public void SetAlpha(float _val) {
        foreach (SpriteRenderer r in new SpriteRenderer[] { bottom_center, right_center, left_center, top_center, in_top_right_angle,
                                                            in_bottom_left_angle, top_left_angle, top_right_angle, right_top_angle, bottom_right_angle }) {
            // Only alpha changes; each renderer keeps its RGB, and all ten fields must be
            // assigned.
            r.color = new Color(r.color.r, r.color.g, r.color.b, _val);
        }
    }

}
