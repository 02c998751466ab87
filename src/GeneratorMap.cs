/*
 * Runs a 10 by 10 block-placing board and its three figure slots as a scene-wide singleton,
 * registered in Awake. GenerateMap builds the board from a random start layout and reuses any node
 * that already exists. ClearMap resets the board and GenerateReservMap restores a saved
 * "^"-separated state; each cell ends up free, busy and coloured, or busy and locked grey. Figures
 * for the left, bottom and right FigureGroup come from random draws whose range grows with the
 * score, or from a saved string. RowOrLineComplete clears full lines, scores them and starts
 * AnimateExplosion, which frees the cells over time and then runs the game-over checks built on
 * IsVerifyFigure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GeneratorMap : MonoBehaviour {

    /// <summary>
    /// Prefab cloned once per cell by GenerateMap. It must carry a NodeElement component, because
    /// the result of GetComponent&lt;NodeElement&gt;() is used without a null check.
    /// </summary>
    public GameObject node_instance;
    /// <summary>
    /// Burst spawned over each listed cell by AnimateExplosionEffect.
    /// </summary>
    public GameObject effect_expl;
    public GameObject effect__line_expl;
    /// <summary>
    /// Burst spawned by AnimateExplosion over each cleared cell that was still locked when its turn
    /// came.
    /// </summary>
    public GameObject effect_wall_expl;

    // Цвет спрайтов
    public Sprite color_sprite_grey;
    /// <summary>
    /// Full-size cell sprites, returned by GetSpriteByColor; the grey one is listed above.
    /// </summary>
    public Sprite color_sprite_green;
    public Sprite color_sprite_purple;
    public Sprite color_sprite_yellow;
    public Sprite color_sprite_lime;
    public Sprite color_sprite_red;
    public Sprite color_sprite_blue;
    public Sprite color_sprite_orange;

    /// <summary>
    /// Small sprites, returned by GetSmallSpriteByColor. There is no small grey sprite.
    /// </summary>
    public Sprite color_sprite_green_small;
    public Sprite color_sprite_lime_small;
    public Sprite color_sprite_purple_small;
    public Sprite color_sprite_yellow_small;
    public Sprite color_sprite_red_small;
    public Sprite color_sprite_blue_small;
    public Sprite color_sprite_orange_small;

    // CT-GAME
    [HideInInspector]
    public ColorTypeGame currentColorTypeGame;

    public enum ColorTypeGame
    {
        SINGLE,
        DOUBLE,
        RANDOM,
    }

    // Цвета
    public enum ColorNode
    {
        /// <summary>
        /// Values are used as raw ints: saved maps store them, and Random.Range(2, 9) yields 2 to
        /// 8, which is GREEN through RED and never NONE or GREY.
        /// </summary>
        NONE,
        GREY,
        GREEN,
        PURPLE,
        YELLOW,
        BLUE,
        LIME,
        ORANGE,
        RED,
    };
    /// <summary>
    /// Tints returned by GetColor_FromColorNode; there is no entry for GREY or NONE.
    /// </summary>
    public Color color_green;
    public Color color_purple;
    public Color color_yellow;
    public Color color_lime;
    public Color color_red;
    public Color color_blue;
    public Color color_orange;

    /// <summary>
    /// Both grids are indexed [x, y]: every loop here runs y in the outer index i and x in the
    /// inner index j.
    /// </summary>
    public NodeElement[,] mapNodes = new NodeElement[10, 10];
    /// <summary>
    /// Start layout: true marks a cell that begins free, false marks one that begins as a locked
    /// grey wall. InitRandomStartMap fills it and ClearMap(false) reuses it.
    /// </summary>
    public bool[,] mapNodesEmpty = new bool[10, 10];


    /// <summary>
    /// Board colour. CheckChangeColorMap redraws it, and at 700 points or below restored figures
    /// take it.
    /// </summary>
    public ColorNode currentColorMap = ColorNode.LIME;

    /// <summary>
    /// The three figure slots. Every deal, rotation and game-over test walks them in the order
    /// left, bottom, right.
    /// </summary>
    public FigureGroup figure_group_left;
    public FigureGroup figure_group_bottom;
    public FigureGroup figure_group_right;

    /// <summary>
    /// Cell spacing in world units. A cell at (x, y) sits at (x * 0.519 - 2.33, y * 0.519 - 2), so
    /// x = 9 lands at about 2.34.
    /// </summary>
    private float xOffset = 0.519f;
    private float yOffset = 0.519f;


    /// <summary>
    /// Figures handed out. GenerateFigureInGame sets it to 3, while GenerateReservFigure adds one
    /// per restored non-NONE figure on top of the current value.
    /// </summary>
    public int count_figure_candidate = 0;
    
    /// <summary>
    /// Set in Awake, so GetInstance returns null until that has run.
    /// </summary>
    static GeneratorMap instance;

    /// <summary>
    /// Cells marked by the current RowOrLineComplete call, each held once by position. The list is
    /// replaced after each call.
    /// </summary>
    List<NodeElement> listCandidateAnimation = new List<NodeElement>();


    public static GeneratorMap GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }


    /// <summary>
    /// Writes the start layout into mapNodesEmpty. The central 4x4 block (x and y from 3 to 6) is
    /// always free. Each of the 16 cells bordering it, four per side without corners, is free with
    /// one chance in two. Cells it never touches keep their value, false on first use, so they
    /// start as walls.
    /// </summary>
    public void InitRandomStartMap()
    {
        // Range(0, 3) returns 0, 1 or 2, so each of the three ColorTypeGame members is equally
        // likely.
        currentColorTypeGame = (ColorTypeGame)UnityEngine.Random.Range(0, 3);

        // 4х4
        mapNodesEmpty[3, 3] = true;
        mapNodesEmpty[4, 3] = true;
        mapNodesEmpty[5, 3] = true;
        mapNodesEmpty[6, 3] = true;

        mapNodesEmpty[3, 4] = true;
        mapNodesEmpty[4, 4] = true;
        mapNodesEmpty[5, 4] = true;
        mapNodesEmpty[6, 4] = true;

        mapNodesEmpty[3, 5] = true;
        mapNodesEmpty[4, 5] = true;
        mapNodesEmpty[5, 5] = true;
        mapNodesEmpty[6, 5] = true;

        mapNodesEmpty[3, 6] = true;
        mapNodesEmpty[4, 6] = true;
        mapNodesEmpty[5, 6] = true;
        mapNodesEmpty[6, 6] = true;


        // Range(0, 2) returns 0 or 1, so each of these cells is a coin flip.
        mapNodesEmpty[3, 2] = UnityEngine.Random.Range(0, 2) == 1;
        mapNodesEmpty[4, 2] = UnityEngine.Random.Range(0, 2) == 1;
        mapNodesEmpty[5, 2] = UnityEngine.Random.Range(0, 2) == 1;
        mapNodesEmpty[6, 2] = UnityEngine.Random.Range(0, 2) == 1;

        mapNodesEmpty[2, 3] = UnityEngine.Random.Range(0, 2) == 1;
        mapNodesEmpty[7, 3] = UnityEngine.Random.Range(0, 2) == 1;

        mapNodesEmpty[2, 4] = UnityEngine.Random.Range(0, 2) == 1;
        mapNodesEmpty[7, 4] = UnityEngine.Random.Range(0, 2) == 1;

        mapNodesEmpty[2, 5] = UnityEngine.Random.Range(0, 2) == 1;
        mapNodesEmpty[7, 5] = UnityEngine.Random.Range(0, 2) == 1;

        mapNodesEmpty[2, 6] = UnityEngine.Random.Range(0, 2) == 1;
        mapNodesEmpty[7, 6] = UnityEngine.Random.Range(0, 2) == 1;

        mapNodesEmpty[3, 7] = UnityEngine.Random.Range(0, 2) == 1;
        mapNodesEmpty[4, 7] = UnityEngine.Random.Range(0, 2) == 1;
        mapNodesEmpty[5, 7] = UnityEngine.Random.Range(0, 2) == 1;
        mapNodesEmpty[6, 7] = UnityEngine.Random.Range(0, 2) == 1;

    }

    /// <summary>
    /// Builds the board. It redraws the layout, then for each cell it reuses the node already in
    /// mapNodes or instantiates one at the cell's world position. It then sets the node's
    /// coordinates and makes it either free or a locked grey wall.
    /// </summary>
    public void GenerateMap()
    {
        InitRandomStartMap();
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                NodeElement el = mapNodes[j, i];

                // Nodes persist between calls, so a second GenerateMap only repaints and re-flags
                // them.
                if (el == null)
                {
                    el = ((GameObject)Instantiate(node_instance, new Vector3((j * xOffset) - 2.33f, (i * yOffset) - 2, 0), Quaternion.identity)).GetComponent<NodeElement>();
                }

                el.map_pos_x = j;
                el.map_pos_y = i;

                // A free cell is unlocked and not busy. A wall is both locked and busy, so
                // placement and line tests treat it as filled.
                if (mapNodesEmpty[j, i])
                {
                    el.ChangeColor(ColorNode.NONE);
                    el.isLock = false;
                    el.isBusy = false;
                }
                else
                {
                    el.ChangeColor(ColorNode.GREY);
                    el.isLock = true;
                    el.isBusy = true;
                }
                mapNodes[j, i] = el;

            }
        }

        // Runs after the loop because CalcShadowMap has no null check and needs all 100 nodes in
        // place.
        CalcShadowMap();
    }

    /// <summary>
    /// Calls InitShadow on every cell. Every entry of mapNodes must already hold a node.
    /// </summary>
    public void CalcShadowMap()
    {
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                mapNodes[j, i].InitShadow();
            }
        }
    }

    /// <summary>
    /// Dims every existing node to alpha 0.2 when _isShow is true and restores alpha 1 otherwise.
    /// Unlike CalcShadowMap it skips null cells, so it is harmless before GenerateMap.
    /// </summary>
    public void ShadowMap(bool _isShow)
    {
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                if (mapNodes[j, i] == null)
                {
                    continue;
                }

                if (_isShow) { mapNodes[j, i].SetAlpha(0.2f); }
                else { mapNodes[j, i].SetAlpha(1); }
            }
        }
    }

    /// <summary>
    /// Redraws the board colour only when none of the three figure groups is active. The draw can
    /// return the current colour again.
    /// </summary>
    public void CheckChangeColorMap()
    {
        if (!figure_group_left.isActive && !figure_group_bottom.isActive && !figure_group_right.isActive)
        {
            // Range(2, 9) excludes 9, giving 2 to 8.
            currentColorMap = (ColorNode)UnityEngine.Random.Range(2, 9);
        }
    }

    /// <summary>
    /// Coroutine that fades every busy cell out, recolours it to currentColorMap, then fades it
    /// back in. Alpha moves by 3 per second, so each phase takes about 0.33 s. Phase one ends when
    /// the highest alpha reaches 0 or below; phase two ends when the lowest reaches 1 or above.
    /// </summary>
    IEnumerator ChangeSmoothColorMap()
    {
        while (true)
        {
            yield return null;
            // Highest alpha seen this frame. With no busy cells it stays 0 and the fade-out ends
            // after one frame.
            float start_alpha = 0;
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (mapNodes[j, i].isBusy)
                    {
                        // The colour is rebuilt as white with only the alpha carried over, so any
                        // tint on the renderer is replaced.
                        mapNodes[j, i].rend.color = new Color(1, 1, 1, mapNodes[j, i].rend.color.a - Time.deltaTime * 3f);

                        if (mapNodes[j, i].rend.color.a > start_alpha)
                        {
                            start_alpha = mapNodes[j, i].rend.color.a;
                        }
                    }
                }
            }
            if (start_alpha <= 0)
            {
                break;
            }
        } // end while(true)


        
        // The colour swap happens while every busy cell is at zero alpha or below.
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                if (mapNodes[j, i].isBusy)
                {
                    mapNodes[j, i].ChangeColor(currentColorMap);
                }
            }
        }

        while (true)
        {  
            yield return null;
            // Lowest alpha seen this frame. It starts at 1, so a board with no busy cells ends the
            // fade-in at once.
            float start_alpha = 1;            
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (mapNodes[j, i].isBusy)
                    {
                        mapNodes[j, i].rend.color = new Color(1,1,1,mapNodes[j, i].rend.color.a + Time.deltaTime*3f);

                        if (mapNodes[j, i].rend.color.a < start_alpha)
                        {
                            start_alpha = mapNodes[j, i].rend.color.a;
                        }
                    }
                }
            }

            if (start_alpha >= 1)
            {
                break;
            } 
        }

        
    }


    /// <summary>
    /// Resets every node. With _toEmpty true every cell becomes free; otherwise the layout stored
    /// in mapNodesEmpty is restored. Shadows are recomputed afterwards, so every cell must already
    /// exist.
    /// </summary>
    public void ClearMap(bool _toEmpty)
    {
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                if (mapNodesEmpty[j, i] || _toEmpty)
                {
                    mapNodes[j, i].ChangeColor(ColorNode.NONE);
                    mapNodes[j, i].isLock = false;
                    mapNodes[j, i].isBusy = false;
                }
                else
                {
                    mapNodes[j, i].ChangeColor(ColorNode.GREY);
                    mapNodes[j, i].isLock = true;
                    mapNodes[j, i].isBusy = true;
                }
            }
        }

        CalcShadowMap();
    }
    /// <summary>
    /// Clears all three figure slots with ClearForm(true).
    /// </summary>
    public void ClearAllFigure()
    {
        figure_group_left.ClearForm(true);
        figure_group_bottom.ClearForm(true);
        figure_group_right.ClearForm(true);
    }

    /// <summary>
    /// Restores the three figures from three integers separated by "^" in left, bottom, right
    /// order, for example "3^0^12". RemoveEmptyEntries drops empty pieces, so fewer than three
    /// numbers throws IndexOutOfRangeException and a non-number throws FormatException. If all
    /// three are NONE, a fresh random set is dealt instead.
    /// </summary>
    public void GenerateReservFigure(string _s_figure)
    {
        string[] parts = _s_figure.Split(new string[] { "^" }, StringSplitOptions.RemoveEmptyEntries);
        FigureGroup.FigureForm f_left = (FigureGroup.FigureForm)int.Parse(parts[0]);
        FigureGroup.FigureForm f_bottom = (FigureGroup.FigureForm)int.Parse(parts[1]);
        FigureGroup.FigureForm f_right = (FigureGroup.FigureForm)int.Parse(parts[2]);

        // Runs before the colours are assigned, so at 700 points or below the figures take a board
        // colour that may have just been redrawn.
        CheckChangeColorMap();

        // Above 700 points each shape gets a random colour from Range(2, 9), GREEN up to RED. At
        // 700 or below, all three use the board colour.
        if (Core.GetInstance().score > 700)
        {
            figure_group_left.currentColorNode = (ColorNode)UnityEngine.Random.Range(2, 9);
            figure_group_bottom.currentColorNode = (ColorNode)UnityEngine.Random.Range(2, 9);
            figure_group_right.currentColorNode = (ColorNode)UnityEngine.Random.Range(2, 9);
        }
        else
        {
            figure_group_left.currentColorNode = currentColorMap;
            figure_group_bottom.currentColorNode = currentColorMap;
            figure_group_right.currentColorNode = currentColorMap;
        }
        // Only non-NONE slots are filled and counted; a NONE slot is left as it was.
        if(f_left != FigureGroup.FigureForm.NONE)
        {
            count_figure_candidate++;
            GeneratorMap.GetInstance().figure_group_left.InitFigure(f_left);
        }
       
        if (f_bottom != FigureGroup.FigureForm.NONE)
        {
            count_figure_candidate++;
            GeneratorMap.GetInstance().figure_group_bottom.InitFigure(f_bottom);
        }
        
        if (f_right != FigureGroup.FigureForm.NONE)
        {
            count_figure_candidate++;
            GeneratorMap.GetInstance().figure_group_right.InitFigure(f_right);
        }
        if (f_left == FigureGroup.FigureForm.NONE && f_bottom == FigureGroup.FigureForm.NONE && f_right == FigureGroup.FigureForm.NONE)
        {
            GenerateFigureInGame();
        }
    }

    /// <summary>
    /// Restores the board from 100 integers separated by "^", read row by row from y = 0 with x
    /// running fastest, so entry 23 is x = 3, y = 2. NONE gives a free cell, GREY a locked busy
    /// wall, and any other value a busy coloured cell. Fewer than 100 numbers throws; extra numbers
    /// are ignored.
    /// </summary>
    public void GenerateReservMap(string _s_map)
    {
        string[] parts = _s_map.Split(new string[] { "^" }, StringSplitOptions.RemoveEmptyEntries);
        int index = 0;

        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                ColorNode current_color = (ColorNode)(int.Parse(parts[index]));
                mapNodes[j, i].ChangeColor(current_color);

                if (current_color == ColorNode.NONE)
                {
                    mapNodes[j, i].isBusy = false;
                    mapNodes[j, i].isLock = false;
                }
                else if (current_color == ColorNode.GREY)
                {
                    mapNodes[j, i].isBusy = true;
                    mapNodes[j, i].isLock = true;
                }
                else
                {
                    mapNodes[j, i].isBusy = true;
                    mapNodes[j, i].isLock = false;
                }
                index++;
            }
        }
        CalcShadowMap();
    }

    /// <summary>
    /// Deals three random figures, each with its own random colour from GREEN to RED.
    /// </summary>
    public void GenerateFigureInGame()
    {
        // Assigned rather than added, unlike GenerateReservFigure.
        count_figure_candidate = 3;
        CheckChangeColorMap();

        // получим фигуры для всех трех
        figure_group_left.currentColorNode = (ColorNode)UnityEngine.Random.Range(2, 9);
        figure_group_bottom.currentColorNode = (ColorNode)UnityEngine.Random.Range(2, 9);
        figure_group_right.currentColorNode = (ColorNode)UnityEngine.Random.Range(2, 9);

        // Exclusive upper bound for the form draw, raised by score: 20 up to 100 points, then 24,
        // 26, 27 and 31 above 100, 200, 300 and 400. At 250 points the draw is Range(1, 26),
        // giving forms 1 to 25. The value 0 is never drawn.
        int cur_figures = 20;

        if (Core.GetInstance().score > 100)
        {
            cur_figures = 24;
        }
        if (Core.GetInstance().score > 200)
        {
            cur_figures = 26;
        }
        if (Core.GetInstance().score > 300)
        {
            cur_figures = 27;
        }
        if (Core.GetInstance().score > 400)
        {
            cur_figures = 31;
        }


        // Each slot draws on its own, so two or three slots can get the same form.
        figure_group_left.InitFigure((FigureGroup.FigureForm)UnityEngine.Random.Range(1, cur_figures));
        figure_group_bottom.InitFigure((FigureGroup.FigureForm)UnityEngine.Random.Range(1, cur_figures));
        figure_group_right.InitFigure((FigureGroup.FigureForm)UnityEngine.Random.Range(1, cur_figures));

        SaveManager.GetInstance().SM_setFigureReserv(false);

    }

    /// <summary>
    /// Rotates each figure that has a next form and spends one rotation. With no rotations left it
    /// plays the refusal sound, opens the shop and returns. If any group's IsCheck() is false, it
    /// returns with no sound and no cost.
    /// </summary>
    public void RotateFigure()
    {
        if (Core.GetInstance().rotation_cnt <= 0)
        {
            SoundController.GetInstance().PlaySingle(SoundController.SingleType.ROTATE_NONE);
            Core.GetInstance().ShopOpen();
            return;
        }

        if (!figure_group_left.IsCheck() || !figure_group_bottom.IsCheck() || !figure_group_right.IsCheck())
        {
            return;
        }
        SoundController.GetInstance().PlaySingle(SoundController.SingleType.ROTATE);

        // уменьшить кол-во ходов
        if (Core.GetInstance().rotation_cnt < 9999)
        {
            Core.GetInstance().rotation_cnt--;
            Core.GetInstance().UpdateRotationGUI();
        }


        // повернуть под нужным углом
        if (figure_group_left.nextRotateForm != FigureGroup.FigureForm.NONE)
        {
            figure_group_left.ClearForm(false);
            figure_group_left.InitFigure(figure_group_left.nextRotateForm);
        }

        if (figure_group_bottom.nextRotateForm != FigureGroup.FigureForm.NONE)
        {
            figure_group_bottom.ClearForm(false);
            figure_group_bottom.InitFigure(figure_group_bottom.nextRotateForm);
        }

        if (figure_group_right.nextRotateForm != FigureGroup.FigureForm.NONE)
        {
            figure_group_right.ClearForm(false);
            figure_group_right.InitFigure(figure_group_right.nextRotateForm);
        }


        // With no rotations left, the plus button shows in place of pls_rot.
        if (Core.GetInstance().rotation_cnt <= 0)
        {
            Core.GetInstance().plus.gameObject.SetActive(true);
            Core.GetInstance().pls_rot.gameObject.SetActive(false);
        }
        else
        {
            Core.GetInstance().plus.gameObject.SetActive(false);
            Core.GetInstance().pls_rot.gameObject.SetActive(true);
        }

        // проверить если нет ходов закончить игру
        if (Core.GetInstance().rotation_cnt <= 0)
        {
            // identity is true when no current figure fits anywhere; rotate is true when no
            // orientation of any figure fits. MissingRotations is raised only when some rotation
            // would fit but none can be paid for.
            bool identity = GeneratorMap.GetInstance().VerifyIdentityToGameOver();
            bool rotate = GeneratorMap.GetInstance().VerifyRotateToGameOver();

            if (identity && !rotate)
            {
                Core.GetInstance().MissingRotations();
            }
        }

    }

    /// <summary>
    /// Reports whether row _el_y and column _el_x are fully busy: 1 for the row only, 2 for the
    /// column only, 3 for both, 0 for neither. With row 4 full and column 7 holding one free cell,
    /// CheckLineOrRowComplete(7, 4) returns 1 + 0 = 1.
    /// </summary>
    public int CheckLineOrRowComplete(int _el_x, int _el_y)
    {
        int count_line = 1;
        int count_row = 2;

        for (int i = 0; i < 10; i++)
        {
            if (!mapNodes[i, _el_y].isBusy)
            {
                count_line = 0;
            }

            if (!mapNodes[_el_x, i].isBusy)
            {
                count_row = 0;
            }
        }

        return count_line + count_row;
    }

    /// <summary>
    /// Returns false as soon as any orientation of any figure fits somewhere on the board, and true
    /// if none does. Groups with no elements are skipped, so with all three empty it returns true.
    /// </summary>
    public bool VerifyRotateToGameOver()
    {
        FigureGroup.FigureForm next_curr_form = FigureGroup.FigureForm.NONE;
        /////////////////////////////////////////////////////////////////
        //////////////////////  FIGURE LEFT  ////////////////////////////////
        /////////////////////////////////////////////////////////////////
        if (figure_group_left.listPosFigureElements.Count > 0)
        {
            // Tests count_rotate_variants + 1 shapes. Pass f = 0 tests the current shape; each
            // later pass looks up the form held in next_curr_form, then advances it along the
            // nextRotateForm chain. With count_rotate_variants 3, the current shape and the next
            // three forms are tested.
            for (int f = 0; f <= figure_group_left.currentFigureStruct.count_rotate_variants; f++)
            {
                List<FigurePos> currentFigurePosList = figure_group_left.listPosFigureElements;
                if (f > 0)
                {
                    FigureVariantStruct figureVariant = FigureVariant.GetFigureAtForm(next_curr_form);
                    currentFigurePosList = figureVariant.listFP;
                    next_curr_form = figureVariant.nextRotateForm;
                }
                if (IsVerifyFigure(currentFigurePosList))
                {
                    return false;
                }
                // Seeded after the first test, so pass f = 1 reads the current shape's next form.
                if (f == 0)
                {
                    next_curr_form = figure_group_left.currentFigureStruct.nextRotateForm;
                }

            }
        }
        /////////////////////////////////////////////////////////////////
        //////////////////////  FIGURE BOTTOM  ////////////////////////////////
        /////////////////////////////////////////////////////////////////
        if (figure_group_bottom.listPosFigureElements.Count > 0)
        {
            // Same search for the bottom figure. next_curr_form is reseeded at f = 0, so nothing
            // from the left figure's chain carries over.
            for (int f = 0; f <= figure_group_bottom.currentFigureStruct.count_rotate_variants; f++)
            {
                List<FigurePos> currentFigurePosList = figure_group_bottom.listPosFigureElements;
                if (f > 0)
                {
                    FigureVariantStruct figureVariant = FigureVariant.GetFigureAtForm(next_curr_form);
                    currentFigurePosList = figureVariant.listFP;
                    next_curr_form = figureVariant.nextRotateForm;
                }
                if (IsVerifyFigure(currentFigurePosList))
                {
                    return false;
                }
                if (f == 0)
                {
                    next_curr_form = figure_group_bottom.currentFigureStruct.nextRotateForm;
                }
            }
        }
        /////////////////////////////////////////////////////////////////
        //////////////////////  FIGURE RIGHT  ////////////////////////////////
        /////////////////////////////////////////////////////////////////
        if (figure_group_right.listPosFigureElements.Count > 0)
        {
            // Same search for the right figure.
            for (int f = 0; f <= figure_group_right.currentFigureStruct.count_rotate_variants; f++)
            {
                List<FigurePos> currentFigurePosList = figure_group_right.listPosFigureElements;
                if (f > 0)
                {
                    FigureVariantStruct figureVariant = FigureVariant.GetFigureAtForm(next_curr_form);
                    currentFigurePosList = figureVariant.listFP;
                    next_curr_form = figureVariant.nextRotateForm;
                }
                if (IsVerifyFigure(currentFigurePosList))
                {
                    return false;
                }
                if (f == 0)
                {
                    next_curr_form = figure_group_right.currentFigureStruct.nextRotateForm;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Like VerifyRotateToGameOver but tests only each figure's current shape. It returns false if
    /// any shape fits and true otherwise, including when all three groups are empty.
    /// </summary>
    public bool VerifyIdentityToGameOver()
    {
        /////////////////////////////////////////////////////////////////
        //////////////////////  FIGURE LEFT  ////////////////////////////////
        /////////////////////////////////////////////////////////////////
        if (figure_group_left.listPosFigureElements.Count > 0)
        {
            if (IsVerifyFigure(figure_group_left.listPosFigureElements))
            {
                return false;
            }
        }
        /////////////////////////////////////////////////////////////////
        //////////////////////  FIGURE BOTTOM  ////////////////////////////////
        /////////////////////////////////////////////////////////////////
        if (figure_group_bottom.listPosFigureElements.Count > 0)
        {
            if (IsVerifyFigure(figure_group_bottom.listPosFigureElements))
            {
                return false;
            }
        }
        /////////////////////////////////////////////////////////////////
        //////////////////////  FIGURE RIGHT  ////////////////////////////////
        /////////////////////////////////////////////////////////////////
        if (figure_group_right.listPosFigureElements.Count > 0)
        {
            if (IsVerifyFigure(figure_group_right.listPosFigureElements))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Searches for an anchor where the shape fits. For each free cell (j, i), row by row, every
    /// offset fp must land inside the board on a free cell. Returns true at the first such anchor
    /// and false if none exists. For example, offsets (0,0) and (1,0) fail at anchor x = 9 because
    /// 9 + 1 &gt; 9. An empty offset list fits at the first free cell.
    /// </summary>
    bool IsVerifyFigure(List<FigurePos> _listPosFigureElements)
    {
        bool isTrue = true;

        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                if (!mapNodes[j, i].isBusy)
                {
                    foreach (FigurePos fp in _listPosFigureElements)
                    {
                        if (j + fp.x > 9 || j + fp.x < 0 || i + fp.y < 0 || i + fp.y > 9)
                        {
                            isTrue = false;
                            break;
                        }
                        else if (mapNodes[j + fp.x, i + fp.y].isBusy)
                        {
                            isTrue = false;
                            break;
                        }
                    }
                    if (isTrue)
                    {
                        return true;
                    }
                    else
                    {
                        // Reset before trying the next anchor.
                        isTrue = true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Clears completed rows and columns. Each entry of _listRows names a row by fp.y, and two
    /// arms, fp.x - i and fp.x + i for i from 0 to 9, reach every x in it. From fp.x = 5 the left
    /// arm covers 5 down to 0 and the right arm 5 up to 9. Each busy, unlocked cell found gets
    /// colorNode NONE and is listed for the explosion. Any locked wall directly beside such a cell
    /// in that row is taken as well.
    /// </summary>
    public void RowOrLineComplete(List<FigurePos> _listRows, List<FigurePos> _listColumns)
    {
        int cnt_combo = 0;
        foreach (FigurePos fp in _listRows)
        {
            for (int i = 0; i < 10; i++)
            {
                // Only colorNode changes here. isBusy and isLock stay set until AnimateExplosion
                // frees the cell, so later tests in this call still see the cell as busy and match
                // it again.
                if (fp.x - i >= 0 && !mapNodes[fp.x - i, fp.y].isLock && mapNodes[fp.x - i, fp.y].isBusy)
                {
                    mapNodes[fp.x - i, fp.y].colorNode = ColorNode.NONE;
                    if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x - i, fp.y]))
                    {
                        listCandidateAnimation.Add(mapNodes[fp.x - i, fp.y]);
                    }

                    // The score counts every match, even of a cell already in the list, so
                    // overlapping row and column cells add more than once.
                    cnt_combo++;
                    // A wall next to a cleared cell is taken even though the main test skips
                    // locked cells.
                    if (fp.x - i - 1 >= 0 && mapNodes[fp.x - i - 1, fp.y].isLock)
                    {
                        mapNodes[fp.x - i - 1, fp.y].colorNode = ColorNode.NONE;
                        if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x - i - 1, fp.y]))
                        {
                            listCandidateAnimation.Add(mapNodes[fp.x - i - 1, fp.y]);
                        }
                        cnt_combo++;
                    }
                    if (fp.x - i + 1 <= 9 && mapNodes[fp.x - i + 1, fp.y].isLock)
                    {
                        mapNodes[fp.x - i + 1, fp.y].colorNode = ColorNode.NONE;
                        if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x - i + 1, fp.y]))
                        {
                            listCandidateAnimation.Add(mapNodes[fp.x - i + 1, fp.y]);
                        }
                        cnt_combo++;
                    }
                }
                if (fp.x + i <= 9 && !mapNodes[fp.x + i, fp.y].isLock && mapNodes[fp.x + i, fp.y].isBusy)
                {
                    mapNodes[fp.x + i, fp.y].colorNode = ColorNode.NONE;
                    if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x + i, fp.y]))
                    {
                        listCandidateAnimation.Add(mapNodes[fp.x + i, fp.y]);
                    }

                    cnt_combo++;
                    if (fp.x + i + 1 <= 9 && mapNodes[fp.x + i + 1, fp.y].isLock)
                    {
                        mapNodes[fp.x + i + 1, fp.y].colorNode = ColorNode.NONE;
                        if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x + i + 1, fp.y]))
                        {
                            listCandidateAnimation.Add(mapNodes[fp.x + i + 1, fp.y]);
                        }
                        cnt_combo++;
                    }
                    if (fp.x + i - 1 >= 0 && mapNodes[fp.x + i - 1, fp.y].isLock)
                    {
                        mapNodes[fp.x + i - 1, fp.y].colorNode = ColorNode.NONE;
                        if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x + i - 1, fp.y]))
                        {
                            listCandidateAnimation.Add(mapNodes[fp.x + i - 1, fp.y]);
                        }
                        cnt_combo++;
                    }
                }
            }
        }

        // Same scan along y for column fp.x, taking walls directly above and below each cleared
        // cell.
        foreach (FigurePos fp in _listColumns)
        {
            for (int i = 0; i < 10; i++)
            {
                if (fp.y - i >= 0 && !mapNodes[fp.x, fp.y - i].isLock && mapNodes[fp.x, fp.y - i].isBusy)
                {
                    mapNodes[fp.x, fp.y - i].colorNode = ColorNode.NONE;
                    if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x, fp.y - i]))
                    {
                        listCandidateAnimation.Add(mapNodes[fp.x, fp.y - i]);
                    }

                    cnt_combo++;
                    if (fp.y - i - 1 >= 0 && mapNodes[fp.x, fp.y - i - 1].isLock)
                    {

                        mapNodes[fp.x, fp.y - i - 1].colorNode = ColorNode.NONE; if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x, fp.y - i - 1]))
                        {
                            listCandidateAnimation.Add(mapNodes[fp.x, fp.y - i - 1]);
                        }

                        cnt_combo++;
                    }
                    if (fp.y - i + 1 <= 9 && mapNodes[fp.x, fp.y - i + 1].isLock)
                    {

                        mapNodes[fp.x, fp.y - i + 1].colorNode = ColorNode.NONE; if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x, fp.y - i + 1]))
                        {
                            listCandidateAnimation.Add(mapNodes[fp.x, fp.y - i + 1]);
                        }
                        cnt_combo++;
                    }
                }
                if (fp.y + i <= 9 && !mapNodes[fp.x, fp.y + i].isLock && mapNodes[fp.x, fp.y + i].isBusy)
                {
                    mapNodes[fp.x, fp.y + i].colorNode = ColorNode.NONE; if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x, fp.y + i]))
                    {
                        listCandidateAnimation.Add(mapNodes[fp.x, fp.y + i]);
                    }

                    cnt_combo++;
                    if (fp.y + i + 1 <= 9 && mapNodes[fp.x, fp.y + i + 1].isLock)
                    {

                        mapNodes[fp.x, fp.y + i + 1].colorNode = ColorNode.NONE; if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x, fp.y + i + 1]))
                        {
                            listCandidateAnimation.Add(mapNodes[fp.x, fp.y + i + 1]);
                        }
                        cnt_combo++;
                    }
                    if (fp.y + i - 1 >= 0 && mapNodes[fp.x, fp.y + i - 1].isLock)
                    {

                        mapNodes[fp.x, fp.y + i - 1].colorNode = ColorNode.NONE; if (!IsNodePosContainedInList(listCandidateAnimation, mapNodes[fp.x, fp.y + i - 1]))
                        {
                            listCandidateAnimation.Add(mapNodes[fp.x, fp.y + i - 1]);
                        }
                        cnt_combo++;
                    }
                }
            }
        }
        // The score is added before the animation finishes. The game-over check runs only when the
        // coroutine ends, after the cells have been freed. The coroutine keeps this clear's list and
        // the next clear starts a new one, so a clear made meanwhile frees only its own cells.
        StartCoroutine(AnimateExplosion(listCandidateAnimation));
        listCandidateAnimation = new List<NodeElement>();
        // One point per counted match. best_score follows once it is reached or passed.
        Core.GetInstance().score += cnt_combo;
        if (Core.GetInstance().score >= Core.GetInstance().best_score)
        {
            Core.GetInstance().best_score = Core.GetInstance().score;
        }
        Core.GetInstance().UpdateGameScoreGUI();
        SaveManager.GetInstance().SM_setMapReserv(false);
    }

    /// <summary>
    /// Walks through the cleared nodes one every 0.03 s. For each node it plays a wall burst or a
    /// placement sound, starts the hide animation, frees the cell, and recalculates the shadows of
    /// the node and the row above and the row below. For example, 20 cells take about 0.6 s.
    /// </summary>
    IEnumerator AnimateExplosion(List<NodeElement> clearedNodes)
    {
        for (int i = 0; i < clearedNodes.Count; i++)
        {
            // Read before isLock is cleared below, so only cells that were walls get the wall
            // burst and the explosion sound.
            if (clearedNodes[i].isLock)
            {
                // Uses the same cell-to-world formula as GenerateMap, so the burst sits on the
                // cell.
                Instantiate(effect_wall_expl, new Vector3((clearedNodes[i].map_pos_x * xOffset) - 2.33f, (clearedNodes[i].map_pos_y * yOffset) - 2, 0), Quaternion.identity);
                SoundController.GetInstance().PlaySingle(SoundController.SingleType.EXPLOSION);
            }
            else { SoundController.GetInstance().PlaySingle(SoundController.SingleType.FIGURE_PUT); }

            // Once isBusy is false, IsVerifyFigure and later clears treat the cell as free.
            clearedNodes[i].GetComponent<Animator>().SetTrigger("hideTrigger");
            clearedNodes[i].isBusy = false;
            clearedNodes[i].isLock = false;
            clearedNodes[i].InitShadow();

            // Bounds checks keep the refreshed neighbours inside 0 to 9. Cells beside it in the
            // same row are not refreshed here.
            if ((clearedNodes[i].map_pos_y + 1) <= 9)
            {
                mapNodes[clearedNodes[i].map_pos_x, clearedNodes[i].map_pos_y + 1].InitShadow();
                if (clearedNodes[i].map_pos_x + 1 <= 9)
                {
                    mapNodes[clearedNodes[i].map_pos_x + 1, clearedNodes[i].map_pos_y + 1].InitShadow();
                }
                if (clearedNodes[i].map_pos_x - 1 >= 0)
                {
                    mapNodes[clearedNodes[i].map_pos_x - 1, clearedNodes[i].map_pos_y + 1].InitShadow();
                }
            }
            if ((clearedNodes[i].map_pos_y - 1) >= 0)
            {
                mapNodes[clearedNodes[i].map_pos_x, clearedNodes[i].map_pos_y - 1].InitShadow();
                if (clearedNodes[i].map_pos_x + 1 <= 9)
                {
                    mapNodes[clearedNodes[i].map_pos_x + 1, clearedNodes[i].map_pos_y - 1].InitShadow();
                }
                if (clearedNodes[i].map_pos_x - 1 >= 0)
                {
                    mapNodes[clearedNodes[i].map_pos_x - 1, clearedNodes[i].map_pos_y - 1].InitShadow();
                }
            }

            // One cell per step gives the staggered clear.
            yield return new WaitForSeconds(0.03f);
        }


        // A full pass after the staggered updates, so every cell's shadow matches the final board.
        CalcShadowMap();

        CheckToGameOver();
    }


    /// <summary>
    /// Spawns effect_expl at each cell in the shared listCandidateAnimation, then empties that
    /// list.
    /// </summary>
    void AnimateExplosionEffect()
    {
        for (int i = 0; i < listCandidateAnimation.Count; i++)
        {
            Instantiate(effect_expl, new Vector3((listCandidateAnimation[i].map_pos_x * xOffset) - 2.3f, (listCandidateAnimation[i].map_pos_y * yOffset) - 2, 0), Quaternion.identity);



        }
        listCandidateAnimation.Clear();
    }

    /// <summary>
    /// Settles the end of a turn. It calls GameOver when no figure fits in any orientation, and
    /// MissingRotations when only a rotation would fit and rotation_cnt is 0 or less. Since the
    /// rotation search also tests each current shape, rotate being true implies identity is true.
    /// In every other case play goes on.
    /// </summary>
    public void CheckToGameOver()
    {
        bool identity = GeneratorMap.GetInstance().VerifyIdentityToGameOver();
        bool rotate = GeneratorMap.GetInstance().VerifyRotateToGameOver();

        SaveManager.GetInstance().SM_setMapReserv(false);

        if (rotate && identity)
        {
            Core.GetInstance().GameOver();
        }
        else if (identity && !rotate && Core.GetInstance().rotation_cnt <= 0)
        {
            Core.GetInstance().MissingRotations();
        }
    }

    /// <summary>
    /// Maps a board colour to its Inspector tint. NONE, GREY and any unlisted value give
    /// Color.white.
    /// </summary>
    public Color GetColor_FromColorNode(ColorNode _colorNode)
    {
        if (_colorNode == ColorNode.GREEN)
        {
            return color_green;
        }
        else
        if (_colorNode == ColorNode.PURPLE)
        {
            return color_purple;
        }
        else
        if (_colorNode == ColorNode.YELLOW)
        {
            return color_yellow;
        }
        else
        if (_colorNode == ColorNode.LIME)
        {
            return color_lime;
        }
        else
        if (_colorNode == ColorNode.ORANGE)
        {
            return color_orange;
        }
        else
        if (_colorNode == ColorNode.RED)
        {
            return color_red;
        }
        else
        if (_colorNode == ColorNode.BLUE)
        {
            return color_blue;
        }

        return Color.white;
    }
    /// <summary>
    /// Full-size sprite for a colour, GREY included. NONE gives null.
    /// </summary>
    public Sprite GetSpriteByColor(ColorNode _colorNode)
    {
        if (_colorNode == ColorNode.GREEN)
        {
            return color_sprite_green;
        }
        else
        if (_colorNode == ColorNode.PURPLE)
        {
            return color_sprite_purple;
        }
        else
        if (_colorNode == ColorNode.YELLOW)
        {
            return color_sprite_yellow;
        }
        else
        if (_colorNode == ColorNode.LIME)
        {
            return color_sprite_lime;
        }
        else
        if (_colorNode == ColorNode.ORANGE)
        {
            return color_sprite_orange;
        }
        else
        if (_colorNode == ColorNode.RED)
        {
            return color_sprite_red;
        }
        else
        if (_colorNode == ColorNode.BLUE)
        {
            return color_sprite_blue;
        }
        else
        if(_colorNode == ColorNode.GREY)
        {
            return color_sprite_grey;
        }

        return null;
    }

    /// <summary>
    /// Small sprite for a colour. GREY and NONE fall back to the small green sprite.
    /// </summary>
    public Sprite GetSmallSpriteByColor(ColorNode _colorNode)
    {
        if (_colorNode == ColorNode.GREEN)
        {
            return color_sprite_green_small;
        }
        else
        if (_colorNode == ColorNode.PURPLE)
        {
            return color_sprite_purple_small;
        }
        else
        if (_colorNode == ColorNode.YELLOW)
        {
            return color_sprite_yellow_small;
        }
        else
        if (_colorNode == ColorNode.LIME)
        {
            return color_sprite_lime_small;
        }
        else
        if (_colorNode == ColorNode.ORANGE)
        {
            return color_sprite_orange_small;
        }
        else
        if (_colorNode == ColorNode.RED)
        {
            return color_sprite_red_small;
        }
        else
        if (_colorNode == ColorNode.BLUE)
        {
            return color_sprite_blue_small;
        }


        return color_sprite_green_small;
    }

    /// <summary>
    /// Matches by map position rather than by reference, using a linear scan, so each add in
    /// RowOrLineComplete costs one pass over the list.
    /// </summary>
    bool IsNodePosContainedInList(List<NodeElement> _list, NodeElement _el)
    {
        foreach (NodeElement el in _list)
        {
            if (el.map_pos_x == _el.map_pos_x && el.map_pos_y == _el.map_pos_y)
            {
                return true;
            }
        }
        return false;
    }

}
