/*
 * Builds the cell layouts of the game's figures. Each one is a new FigureVariantStruct whose
 * listFP holds FigurePos offsets from a pivot cell at (0,0), with x growing to the right and y
 * growing up. GetFigureAtForm maps a FigureGroup.FigureForm value to one factory method. Rotatable
 * factories also name the form to switch to next and a count of the other forms, so a caller can
 * walk a rotation cycle by passing nextRotateForm back into GetFigureAtForm. Every factory
 * includes the pivot cell and sets the same 1.55 by 1.55 scaleColl2D and the LIME color.
 */
using UnityEngine;

/// <summary>
/// Фигуры (тетрамино)
/// </summary>
public static class FigureVariant
{

    #region GetVariants
    /// <summary>
    /// Получить тетрамино на нужном повороте
    /// </summary>
    public static FigureVariantStruct GetFigureAtForm( FigureGroup.FigureForm _form )
    {
        // Stays null when _form matches none of the branches below, so a caller must handle a null
        // result for any form value not listed here. Because it can hold null, FigureVariantStruct
        // is a reference type despite its name.
        FigureVariantStruct figure = null;
        // 2x2
        if( _form == FigureGroup.FigureForm.CUBE_2x2 )
        {
            // Each branch calls exactly one factory, and each factory allocates a new object, so
            // two calls for the same form never return the same instance.
            figure = Cube2x2();
        } 
        // 3x3
        else if( _form == FigureGroup.FigureForm.CUBE_3x3 )
        {
            figure = Cube3x3();
        } 
        // ---- parts vertical ----
        //--- 5 parts
        else if( _form == FigureGroup.FigureForm.LINE_5_VERTICAL )
        {
            // Vertical and horizontal lines of equal length form two-form rotation pairs through
            // their nextRotateForm values.
            figure = Line_5_vertical();
        }
        //--- 4 parts
        else if( _form == FigureGroup.FigureForm.LINE_4_VERTICAL )
        {
           figure = Line_4_vertical();
        }
        //--- 3 parts
        else if(_form == FigureGroup.FigureForm.LINE_3_VERTICAL )
        {
            figure = Line_3_vertical();
        }
        //--- 2 parts
        else if( _form == FigureGroup.FigureForm.LINE_2_VERTICAL )
        {
            figure = Line_2_vertical();
        }
        // ---- parts horisontal ----
        // --- 5 parts
        else if( _form == FigureGroup.FigureForm.LINE_5_HORISONTAL )
        {
            figure = Line_5_horisontal();
        }
        //--- 4 parts
        else if( _form == FigureGroup.FigureForm.LINE_4_HORISONTAL )
        {
            figure = Line_4_horisontal();
        }
        //--- 3 parts
        else if( _form == FigureGroup.FigureForm.LINE_3_HORISONTAL )
        {
           figure = Line_3_horisontal();
        }
        //--- 2 parts
        else if( _form == FigureGroup.FigureForm.LINE_2_HORISONTAL ) 
        {
            figure = Line_2_horisontal();
        }
        // ---- ANGLES 3 parts ----
        else if( _form == FigureGroup.FigureForm.ANGLE_3_LEFT )
        {
            // The four ANGLE_3 forms make up a four-form cycle, as do ANGLE_4, T and P below. In
            // each, every factory's nextRotateForm points to the next form in turn.
            figure = Angle_3_left();
        }
        else if( _form == FigureGroup.FigureForm.ANGLE_3_RIGHT )
        {
            figure = Angle_3_right();
        }
        else if( _form == FigureGroup.FigureForm.ANGLE_3_TOP )
        {
            figure = Angle_3_top();
        }
        else if( _form == FigureGroup.FigureForm.ANGLE_3_BOTTOM )
        {
            figure = Angle_3_bottom();
        }
        // ---- ANGLES 4 parts ----
        else if( _form == FigureGroup.FigureForm.ANGLE_4_LEFT )
        {
            figure = Angle_4_left();
        }
        else if( _form == FigureGroup.FigureForm.ANGLE_4_TOP )
        {
           figure = Angle_4_top();
        }
        else if( _form == FigureGroup.FigureForm.ANGLE_4_RIGHT )
        {
            figure = Angle_4_right();
        }
        else if( _form == FigureGroup.FigureForm.ANGLE_4_BOTTOM )
        {
            figure = Angle_4_bottom();
        }
        // DOT
        else if( _form == FigureGroup.FigureForm.DOT )
        {
            // DOT, X and both cubes set no rotation data, so they keep whatever nextRotateForm and
            // count_rotate_variants FigureVariantStruct starts with.
            figure = Dot();
        }
        // ---- T form
            // form T_left
        else if( _form == FigureGroup.FigureForm.T_LEFT )
        {
            figure = Form_T_left();
        }
            // form T_top
        else if( _form == FigureGroup.FigureForm.T_TOP )
        {
            figure = Form_T_top();
        }
            // form T_right
        else if( _form == FigureGroup.FigureForm.T_RIGHT )
        {
            figure = Form_T_right();
        }
            // form T_bottom
        else if( _form == FigureGroup.FigureForm.T_BOTTOM )
        {
            figure = Form_T_bottom();
        }
        // ---- Z FORM
        // form Z_left
        else if( _form == FigureGroup.FigureForm.Z_LEFT )
        {
           // Z_LEFT and Z_TOP point only at each other, so Z has just two forms.
           figure = Form_Z_left(); 
        }
        // form Z_top
        else if( _form == FigureGroup.FigureForm.Z_TOP )
        {
            figure = Form_Z_top();
        }
          // ---- X FORM
            // form X
        else if( _form == FigureGroup.FigureForm.X )
        {
            figure = Form_X();
        }
           // ---- P FORM
            // P_left
        else if( _form == FigureGroup.FigureForm.P_LEFT )
        {
            figure = Form_P_left();
        }
            // P_top
        else if( _form == FigureGroup.FigureForm.P_TOP )
        {
            figure = Form_P_top();
        }
            // P_right
        else if( _form == FigureGroup.FigureForm.P_RIGHT )
        {
            figure = Form_P_right();
        }
            // P_bottom
        else if( _form == FigureGroup.FigureForm.P_BOTTOM )
        {
            figure = Form_P_bottom();
        }

        return figure;

    }
    #endregion
    #region CUBE
    /// <summary>
    /// Two-by-two square with the pivot at its top-left cell, so it extends one cell right and one
    /// cell down. It sets no rotation data; a quarter turn would give the same square anyway.
    /// </summary>
    public static FigureVariantStruct Cube2x2() // xx
    {
        FigureVariantStruct figure = new FigureVariantStruct();
        // Offsets are read as (x, y), like the sketch comments, so y = -1 is the row below the
        // pivot. That is why the second row uses -1 rather than 1.
        figure.listFP.Add(new FigurePos(0,0));  // xx
        figure.listFP.Add(new FigurePos(1,0));
        figure.listFP.Add(new FigurePos(0,-1));
        figure.listFP.Add(new FigurePos(1,-1));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        // Every factory sets this same color and the scale above, so changing the look of one
        // figure means editing its own factory.
        figure.colorFigure = GeneratorMap.ColorNode.LIME;

        return figure;
    }

    /// <summary>
    /// Nine cells filling the square from (-1,1) to (1,-1), added row by row from the top and
    /// centred on the pivot.
    /// </summary>
    public static FigureVariantStruct Cube3x3() // xxx
    {
        FigureVariantStruct figure = new FigureVariantStruct(); // xxx
        figure.listFP.Add(new FigurePos(-1,1)); // xxx
        figure.listFP.Add(new FigurePos(0,1));
        figure.listFP.Add(new FigurePos(1,1));
        figure.listFP.Add(new FigurePos(-1,0));
        figure.listFP.Add(new FigurePos(0,0));
        figure.listFP.Add(new FigurePos(1,0));
        figure.listFP.Add(new FigurePos(-1,-1));
        figure.listFP.Add(new FigurePos(0,-1));
		figure.listFP.Add(new FigurePos(1,-1));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;

        return figure;
    }

    #endregion

    #region VERTICAL

    /// <summary>
    /// The pivot plus the cell below it. Its next form, LINE_2_HORISONTAL, puts the second cell
    /// left of the pivot, and that factory points back here.
    /// </summary>
    public static FigureVariantStruct Line_2_vertical() // x 
    {

        FigureVariantStruct figure = new FigureVariantStruct();
        figure.listFP.Add(new FigurePos( 0, 0 ));  // x 
        figure.listFP.Add(new FigurePos( 0, -1 ));

        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.LINE_2_HORISONTAL;
        // count_rotate_variants is 1 in every two-form cycle (the lines and Z) and 3 in every
        // four-form cycle, one less than the number of forms. Here the only other form is
        // LINE_2_HORISONTAL.
        figure.count_rotate_variants = 1;

        return figure;
    }

    /// <summary>
    /// Three cells centred on the pivot, one above and one below. Its partner Line_3_horisontal
    /// puts one cell left and one right.
    /// </summary>
    public static FigureVariantStruct Line_3_vertical() // x
    {

        FigureVariantStruct figure = new FigureVariantStruct(); // x
        figure.listFP.Add(new FigurePos( 0, 1 )); // x
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));

        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.LINE_3_HORISONTAL;
        figure.count_rotate_variants = 1;

        return figure; 
    }

    /// <summary>
    /// An even length cannot be centred on a pivot cell, so the pivot sits second from the bottom,
    /// with two cells above it and one below.
    /// </summary>
    public static FigureVariantStruct Line_4_vertical()
    {

        FigureVariantStruct figure = new FigureVariantStruct();
        figure.listFP.Add(new FigurePos( 0, 2 ));
        figure.listFP.Add(new FigurePos( 0, 1 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));

        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        // Line_4_horisontal lays out the same four cells sideways, with two cells left of the
        // pivot and one to the right.
        figure.nextRotateForm = FigureGroup.FigureForm.LINE_4_HORISONTAL;
        figure.count_rotate_variants = 1;

        return figure; 
    }

    /// <summary>
    /// Five cells spanning y = 2 to y = -2, two above and two below the pivot.
    /// </summary>
    public static FigureVariantStruct Line_5_vertical()
    {

        FigureVariantStruct figure = new FigureVariantStruct();
        figure.listFP.Add(new FigurePos( 0, 2 ));
        figure.listFP.Add(new FigurePos( 0, 1 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));
        figure.listFP.Add(new FigurePos( 0, -2 ));

        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.LINE_5_HORISONTAL;
        figure.count_rotate_variants = 1;

        return figure; 
    }

    #endregion

    #region HORISONTAL

    /// <summary>
    /// The pivot plus the cell to its left; its next form is Line_2_vertical.
    /// </summary>
    public static FigureVariantStruct Line_2_horisontal() // xx
    {

        FigureVariantStruct figure = new FigureVariantStruct();
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( -1, 0 ));

        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.LINE_2_VERTICAL;
        figure.count_rotate_variants = 1;

        return figure;
    }

    /// <summary>
    /// Three cells centred on the pivot along x.
    /// </summary>
    public static FigureVariantStruct Line_3_horisontal() // xxx
    {

        FigureVariantStruct figure = new FigureVariantStruct();
        figure.listFP.Add(new FigurePos( -1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 1, 0 ));

        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.LINE_3_VERTICAL;
        figure.count_rotate_variants = 1;

        return figure; 
    }

    /// <summary>
    /// Spans x = -2 to 1, so the pivot is the third cell from the left. Four cells leave one more
    /// cell on the left than on the right.
    /// </summary>
    public static FigureVariantStruct Line_4_horisontal() // xxxx
    {

        FigureVariantStruct figure = new FigureVariantStruct();
        figure.listFP.Add(new FigurePos( -2, 0 ));
        figure.listFP.Add(new FigurePos( -1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 1, 0 ));

        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.LINE_4_VERTICAL;
        figure.count_rotate_variants = 1;

        return figure; 
    }

    /// <summary>
    /// Five cells from x = -2 to 2, centred on the pivot.
    /// </summary>
    public static FigureVariantStruct Line_5_horisontal() // xxxxx
    {

        FigureVariantStruct figure = new FigureVariantStruct();
        figure.listFP.Add(new FigurePos( -2, 0 ));
        figure.listFP.Add(new FigurePos( -1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 1, 0 ));
        figure.listFP.Add(new FigurePos( 2, 0 ));

        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.LINE_5_VERTICAL;
        figure.count_rotate_variants = 1;

        return figure; 
    }
    #endregion
    #region ANGLES
    /// <summary>
    /// Three-cell corner with arms to the left of and below the pivot. The ANGLE_3 cycle runs left,
    /// top, right, bottom and back, and each step turns the cells a quarter turn clockwise about
    /// the pivot, (x,y) to (y,-x). For example, (-1,0) becomes (0,1) and (0,-1) becomes (-1,0),
    /// which gives Angle_3_top.
    /// </summary>
    public static FigureVariantStruct Angle_3_left()
    {
        FigureVariantStruct figure = new FigureVariantStruct();
        figure.listFP.Add(new FigurePos( -1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.ANGLE_3_TOP;
        // 3 counts the other three forms of this cycle.
        figure.count_rotate_variants = 3;
        return figure;
    }

    /// <summary>
    /// Arms to the left of and above the pivot.
    /// </summary>
    public static FigureVariantStruct Angle_3_top() 
    {
        FigureVariantStruct figure = new FigureVariantStruct();
        figure.listFP.Add(new FigurePos( -1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, 1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
         figure.nextRotateForm = FigureGroup.FigureForm.ANGLE_3_RIGHT;
        figure.count_rotate_variants = 3;
        return figure;
    }

    /// <summary>
    /// Arms above and to the right of the pivot.
    /// </summary>
    public static FigureVariantStruct Angle_3_right() // x
    {
        FigureVariantStruct figure = new FigureVariantStruct(); // xx
        figure.listFP.Add(new FigurePos( 0, 1 ));
        figure.listFP.Add(new FigurePos( 0, 0));
        figure.listFP.Add(new FigurePos( 1, 0 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.ANGLE_3_BOTTOM;
        figure.count_rotate_variants = 3;
        return figure;
    }

    /// <summary>
    /// Arms to the right of and below the pivot. Its next form, ANGLE_3_LEFT, closes the four-step
    /// cycle.
    /// </summary>
    public static FigureVariantStruct Angle_3_bottom() // xx
    {
        FigureVariantStruct figure = new FigureVariantStruct(); // x
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 1, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.ANGLE_3_LEFT;
        figure.count_rotate_variants = 3;
        return figure;
    }

    /// <summary>
    /// A row of three through the pivot, with a fourth cell above its right end at (1,1). A
    /// clockwise quarter turn maps this onto Angle_4_top: (1,1) becomes (1,-1), and the row becomes
    /// a column.
    /// </summary>
    public static FigureVariantStruct Angle_4_left() //   x
    {
        FigureVariantStruct figure = new FigureVariantStruct();  // xxx
        figure.listFP.Add(new FigurePos( -1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 1, 0 )); 
        figure.listFP.Add(new FigurePos( 1, 1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.ANGLE_4_TOP;
        figure.count_rotate_variants = 3;

        return figure;
    }

    /// <summary>
    /// A column of three through the pivot, with the extra cell to the right of its bottom end at
    /// (1,-1).
    /// </summary>
    public static FigureVariantStruct Angle_4_top() // x
    {
        FigureVariantStruct figure = new FigureVariantStruct(); // x
        figure.listFP.Add(new FigurePos( 0, 1 )); // xx
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));
        figure.listFP.Add(new FigurePos( 1, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.ANGLE_4_RIGHT;
        figure.count_rotate_variants = 3;
        
        return figure;
    }

    /// <summary>
    /// A row of three through the pivot, with the extra cell below its left end at (-1,-1).
    /// </summary>
    public static FigureVariantStruct Angle_4_right() // xxx
    {
        FigureVariantStruct figure = new FigureVariantStruct(); // x
        figure.listFP.Add(new FigurePos( -1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 1, 0 ));
        figure.listFP.Add(new FigurePos( -1, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.ANGLE_4_BOTTOM;
        figure.count_rotate_variants = 3;

        return figure;
    }

    /// <summary>
    /// A column of three through the pivot, with the extra cell to the left of its top end at
    /// (-1,1). Its next form, ANGLE_4_LEFT, closes the cycle.
    /// </summary>
    public static FigureVariantStruct Angle_4_bottom() // xx
    {
        FigureVariantStruct figure = new FigureVariantStruct(); //  x
        figure.listFP.Add(new FigurePos( -1, 1 )); //  x
        figure.listFP.Add(new FigurePos( 0, 1 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.ANGLE_4_LEFT;
        figure.count_rotate_variants = 3;

        return figure;
    }

    #endregion
    #region Dot
    // DOT
    public static FigureVariantStruct Dot() // x
    {
        // A single pivot cell with no rotation data set.
        FigureVariantStruct figure = new FigureVariantStruct();
        figure.listFP.Add(new FigurePos( 0, 0 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        return figure;
    }

    #endregion
    #region FORMS
        // FORM_T
    public static FigureVariantStruct Form_T_bottom() // xxx
    {
        // A row of three through the pivot, with the stem below the middle at (0,-1). The T cycle
        // runs bottom, left, top, right and back to bottom. Each step is a clockwise quarter turn
        // about the pivot; for example, the stem (0,-1) becomes (-1,0) in Form_T_left.
        FigureVariantStruct figure = new FigureVariantStruct(); //  x
        figure.listFP.Add(new FigurePos( -1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 1, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.T_LEFT;
        figure.count_rotate_variants = 3;

        return figure;
    }

    /// <summary>
    /// A column of three through the pivot, with the arm to the left at (-1,0).
    /// </summary>
    public static FigureVariantStruct Form_T_left() //  x
    {
        FigureVariantStruct figure = new FigureVariantStruct();  // xx
        figure.listFP.Add(new FigurePos( -1, 0 ));  //  x
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, 1 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.T_TOP;
        figure.count_rotate_variants = 3;

        return figure;
    }

    /// <summary>
    /// A row of three through the pivot, with the arm above the middle at (0,1).
    /// </summary>
    public static FigureVariantStruct Form_T_top() //  x
    {
        FigureVariantStruct figure = new FigureVariantStruct(); // xxx
        figure.listFP.Add(new FigurePos( -1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.T_RIGHT;
        figure.count_rotate_variants = 3;

        return figure;
    }

    /// <summary>
    /// A column of three through the pivot, with the arm to the right at (1,0). Its next form,
    /// T_BOTTOM, closes the cycle.
    /// </summary>
    public static FigureVariantStruct Form_T_right() // x
    {
        FigureVariantStruct figure = new FigureVariantStruct(); // xx
        figure.listFP.Add(new FigurePos( 0, 1 )); // x
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));
        figure.listFP.Add(new FigurePos( 1, 0 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.T_BOTTOM;
        figure.count_rotate_variants = 3;

        return figure;
    }

    // Z FORM
    public static FigureVariantStruct Form_Z_left() // xx
    {
        // The pivot with one cell to its left and an offset pair below, (0,-1) and (1,-1). Its
        // only other form is Z_TOP, so count_rotate_variants is 1.
        FigureVariantStruct figure = new FigureVariantStruct(); //  xx
        figure.listFP.Add(new FigurePos( -1, 0 )); 
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));
        figure.listFP.Add(new FigurePos( 1, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.Z_TOP;
        figure.count_rotate_variants = 1;

        return figure;
    }

     /// <summary>
     /// Turning Form_Z_left a quarter clockwise about the pivot gives exactly these cells: (-1,0)
     /// becomes (0,1), (0,-1) becomes (-1,0), and (1,-1) becomes (-1,-1).
     /// </summary>
     public static FigureVariantStruct Form_Z_top() //  x
    {
        FigureVariantStruct figure = new FigureVariantStruct(); // xx
        figure.listFP.Add(new FigurePos( -1, 0 )); // x
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, 1 ));
        figure.listFP.Add(new FigurePos( -1, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
          figure.nextRotateForm = FigureGroup.FigureForm.Z_LEFT;
        figure.count_rotate_variants = 1;

        return figure;
    }

    // X FORM

    public static FigureVariantStruct Form_X() //  x
    {
        // A plus sign of five cells: the pivot and its four neighbours. Like the cubes and the
        // dot, it sets no rotation data.
        FigureVariantStruct figure = new FigureVariantStruct(); // xxx
        figure.listFP.Add(new FigurePos( 0, 1 )); //  x
        figure.listFP.Add(new FigurePos( -1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 1, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));

        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        return figure;
    }

    // P_FORM 
        public static FigureVariantStruct Form_P_left() // xx
    {
        // Five cells: a column of three through the pivot, plus cells to the left of its top and
        // bottom ends at (-1,1) and (-1,-1). The P cycle runs left, top, right, bottom and back,
        // each step a clockwise quarter turn about the pivot; for example, (-1,-1) becomes (-1,1).
        FigureVariantStruct figure = new FigureVariantStruct(); //  x
        figure.listFP.Add(new FigurePos( -1, 1 )); // xx
        figure.listFP.Add(new FigurePos( 0, 1 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));
        figure.listFP.Add(new FigurePos( -1, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.P_TOP;
        figure.count_rotate_variants = 3;

        return figure;
    }

        /// <summary>
        /// A row of three through the pivot, with cells above both ends at (-1,1) and (1,1).
        /// </summary>
        public static FigureVariantStruct Form_P_top() // x x
    {
        FigureVariantStruct figure = new FigureVariantStruct(); // xxx
        figure.listFP.Add(new FigurePos( -1, 1 )); 
        figure.listFP.Add(new FigurePos( -1, 0 )); 
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 1, 0 ));
        figure.listFP.Add(new FigurePos( 1, 1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.P_RIGHT;
        figure.count_rotate_variants = 3;

        return figure;
    }
         /// <summary>
         /// A column of three through the pivot, with cells to the right of both ends at (1,1) and
         /// (1,-1).
         /// </summary>
         public static FigureVariantStruct Form_P_right() // xx
    {
        FigureVariantStruct figure = new FigureVariantStruct(); // x
        figure.listFP.Add(new FigurePos( 1, 1 )); // xx
        figure.listFP.Add(new FigurePos( 0, 1 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 0, -1 ));
        figure.listFP.Add(new FigurePos( 1, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.P_BOTTOM;
        figure.count_rotate_variants = 3;

        return figure;
    }

        /// <summary>
        /// A row of three through the pivot, with cells below both ends at (-1,-1) and (1,-1). Its
        /// next form, P_LEFT, closes the cycle.
        /// </summary>
        public static FigureVariantStruct Form_P_bottom() // xxx
    {
        FigureVariantStruct figure = new FigureVariantStruct(); // x x
        figure.listFP.Add(new FigurePos( -1, -1 ));
        figure.listFP.Add(new FigurePos( -1, 0 ));
        figure.listFP.Add(new FigurePos( 0, 0 ));
        figure.listFP.Add(new FigurePos( 1, 0 ));
        figure.listFP.Add(new FigurePos( 1, -1 ));
        // params
        figure.scaleColl2D = new Vector2( 1.55f,1.55f );
        figure.colorFigure = GeneratorMap.ColorNode.LIME;
        
        figure.nextRotateForm = FigureGroup.FigureForm.P_LEFT;
        figure.count_rotate_variants = 3;

        return figure;
    }
    #endregion
}
