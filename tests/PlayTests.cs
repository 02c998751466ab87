using System.Linq;
using UnityEngine;
using Xunit;
using Form = FigureGroup.FigureForm;

public class PlayTests
{
    /// <summary>
    /// Counts live ObjectDestroy objects made from the named prefab; Unity names an instantiated
    /// copy after its prefab with "(Clone)" appended, so this counts effects that have not yet been
    /// destroyed.
    /// </summary>
    static int Effects(string name)
    {
        return Object.FindObjectsOfType<ObjectDestroy>().Count(e => e.name == name + "(Clone)");
    }

    [Fact]
    public void Launch_reads_the_saved_state_sets_up_billing_and_ads_and_shows_three_banners()
    {
        // The prefs callback runs after PlayerPrefs.DeleteAll, so these three keys are the only
        // saved values the scene can read.
        Scene s = Play.Launch(prefs: () => { PlayerPrefs.SetInt("best_score", 42); PlayerPrefs.SetInt("rotations", 7); PlayerPrefs.SetInt("unicorn", 1); });
        Assert.Equal((42, 7, 1), (s.core.best_score, s.core.rotation_cnt, s.core.unicorn_status));
        Assert.Contains("menu best 42", s.Screen());
        Assert.True(GoogleBillingManager.isInited);
        Assert.NotNull(s.ads.banner1);
        var shown = new[] { s.menu.banner_1, s.menu.banner_2, s.menu.banner_3 }.Select(b => b.sprite).ToList();
        // Three distinct sprites show that each banner got a different entry; the next line checks
        // that every sprite is named in listUrlsBuffer.
        Assert.Equal(3, shown.Distinct().Count());
        Assert.All(shown, sprite => Assert.Contains(s.menu.listUrlsBuffer, a => a.name_img == sprite));
    }

    [Fact]
    public void Play_opens_a_new_board_with_three_pieces_and_the_banner()
    {
        Scene s = Play.Launch();
        Play.Do(s, "click play");
        Assert.StartsWith("panels: play\n", s.Screen());
        string[] board = Play.Board(s);
        for (int y = 0; y < 10; y++)
            for (int x = 0; x < 10; x++)
            {
                // The centre is the 4x4 block x, y 3..6 and must be free. The ring is the band one
                // cell wider without its four corners: (2,4) may be a wall or free, but (2,2) must
                // be a wall, as must everything outside the ring.
                bool centre = x >= 3 && x <= 6 && y >= 3 && y <= 6;
                bool ring = !centre && x >= 2 && x <= 7 && y >= 2 && y <= 7 && (x >= 3 && x <= 6 || y >= 3 && y <= 6);
                // Board lists the top row first, so row y is at index 9 - y.
                char c = board[9 - y][x];
                Assert.True(centre ? c == '.' : ring ? c == '.' || c == '#' : c == '#', "cell " + x + "," + y);
            }
        foreach (FigureGroup g in new[] { s.left, s.bottom, s.right })
        {
            Assert.NotEqual(Form.NONE, g.current);
            Assert.Equal(g.initPosition, g.transform.position);
        }
        // A fresh device starts with 10 rotations because no "rotations" pref was saved.
        Assert.Equal(("0", "10"), (s.core.score_label.text, s.core.rotate_score_label.text));
        Assert.True(s.ads.banner1.IsOnScreen);
    }

    [Fact]
    public void A_piece_dropped_on_free_cells_takes_them_and_scores_and_elsewhere_goes_back()
    {
        // An empty board, score 5, and a three-cell horizontal line on the left.
        Scene s = Play.Resume(Play.Open10(), 5, Form.LINE_3_HORISONTAL, Form.DOT, Form.DOT);
        char colour = Scene.CellChar(s.left.currentColorNode);
        // Dropping on (4,4) fills x 3..5, so the line is centred on the target cell and row 4
        // reads "...ccc....".
        Play.Do(s, "drag left 4 4");
        Assert.Equal("..." + new string(colour, 3) + "....", s.BoardRow(4));
        // Score 5 + 3 cells = 8; best follows it because Launch wiped the stored best.
        Assert.Equal(("8", "8"), (s.core.score_label.text, s.core.best_score_label.text));
        // The used slot is saved as 0 (NONE) and the two unused dots as 19, the value Resume wrote
        // for DOT.
        Assert.StartsWith("0^19^19", PlayerPrefs.GetString("FigureReserv"));
        // Resume writes cells row by row from y = 0, so cell (4,4) is entry 4 * 10 + 4 = 44 of
        // MapReserv.
        Assert.Equal((int)s.map.mapNodes[4, 4].colorNode, int.Parse(PlayerPrefs.GetString("MapReserv").Split('^')[44]));

        // (4,4) is now busy, so this dot is refused: it keeps its form, goes back to initPosition
        // and the score stays 8.
        Play.Do(s, "drag bottom 4 4");
        Assert.Equal(Form.DOT, s.bottom.current);
        Assert.Equal(s.bottom.initPosition, s.bottom.transform.position);
        Assert.Equal("8", s.core.score_label.text);
    }

    [Fact]
    public void The_fit_rule_refuses_cells_past_the_edges_and_busy_cells()
    {
        // Five-cell lines are centred on the target: left at x 1 would span x -1..3 and at x 8
        // would span 6..10, and the vertical one at y 8 or y 1 would spill over the top or bottom
        // edge the same way.
        Scene s = Play.Resume(Play.Open10(), 0, Form.LINE_5_HORISONTAL, Form.LINE_5_VERTICAL, Form.DOT);
        foreach (string refused in new[] { "drag left 1 5", "drag left 8 5", "drag bottom 5 8", "drag bottom 5 1" })
        {
            Play.Do(s, refused);
            Assert.Equal(Play.Open10(), Play.Board(s));
        }
        // Centred on x 7, the line takes x 5..9 of row 5 and leaves x 0..4 free.
        Play.Do(s, "drag left 7 5");
        Assert.Equal(".....", s.BoardRow(5).Substring(0, 5));
        Assert.DoesNotContain('.', s.BoardRow(5).Substring(5));
        // Centred on y 4, the vertical line needs (7,5), which the horizontal line holds, so it is
        // refused; at y 2 it takes y 0..4 and scores 5 + 5 = 10.
        Play.Do(s, "drag bottom 7 4");
        Assert.Equal(Form.LINE_5_VERTICAL, s.bottom.current);
        Play.Do(s, "drag bottom 7 2");
        Assert.Equal(Form.NONE, s.bottom.current);
        Assert.Equal("10", s.core.score_label.text);
    }

    [Fact]
    public void A_full_row_clears_blows_up_the_walls_beside_it_and_adds_the_combo()
    {
        // Row y = 4 gets a wall at x 0; rows[4] is y = 5 with walls at both ends and one gap at x
        // 5.
        string[] rows = Play.Set(Play.Open10(), 0, 4, '#');
        rows[4] = "#rrrr.rrr#";
        Scene s = Play.Resume(rows, 0, Form.DOT, Form.DOT, Form.DOT);
        Play.Do(s, "drag left 5 5");
        Assert.Equal("..........", s.BoardRow(5));
        // The wall below the cleared line at (0,4) survives, and its shadow gains a top edge now
        // the cell above is empty.
        Assert.Equal("#.........", s.BoardRow(4));
        Assert.Equal("12", s.core.score_label.text);
        Assert.True(s.map.mapNodes[0, 4].GetComponent<ShadowNode>().top_center.enabled);

        // A column cleared while the lines before it still blow up keeps the piece cell beside it.
        rows = Play.Open10().Select(r => "r....rrrrr").ToArray();
        // Columns 0 and 5..9 are full except at the top row, whose x 0..4 are busy: the five-cell
        // line at (7,9) completes row 9 and columns 5..9 at once.
        rows[0] = "rrrrr.....";
        s = Play.Resume(rows, 0, Form.LINE_5_HORISONTAL, Form.LINE_2_HORISONTAL, Form.DOT);
        // The second drop comes only 1.1 s later, while that clear may still be running; after 3
        // more seconds only (1,9) of the top row is busy.
        s.Drag("left", 7, 9);
        Engine.Run(1.1f);
        s.Drag("bottom", 1, 9);
        Engine.Run(3);
        Assert.Equal(".l........", s.BoardRow(9));
        Assert.True(s.map.mapNodes[1, 9].isBusy);
    }

    [Fact]
    public void Rows_and_columns_clear_with_walls_beside_and_inside_the_line_and_score_each_hit()
    {
        string[] rows = Play.Open10();
        // Row y = 5 holds a wall at x 0 and another inside the line at x 7; the dot fills x 4 and
        // both walls go with the row for 13 points.
        rows[4] = "#rrr.rr#rr";
        Scene s = Play.Resume(rows, 0, Form.DOT, Form.DOT, Form.DOT);
        Play.Do(s, "drag left 4 5");
        Assert.Equal("..........", s.BoardRow(5));
        Assert.Equal("13", s.core.score_label.text);

        rows = Play.Open10();
        rows[4] = "rrrrrrrr.#";
        s = Play.Resume(rows, 0, Form.DOT, Form.DOT, Form.DOT);
        Play.Do(s, "drag left 8 5");
        Assert.Equal("..........", s.BoardRow(5));
        Assert.Equal("13", s.core.score_label.text); // as its mirror #.rrrrrrrr scores

        // Column 4 is busy in every row and row 5 is full but for x 4, so one dot at (4,5)
        // completes a row and a column together; the wall at (3,9) sits beside the column top.
        rows = Play.Open10().Select(r => "....r.....").ToArray();
        rows[4] = "rrrr.rrrrr";
        rows = Play.Set(rows, 3, 9, '#');
        s = Play.Resume(rows, 0, Form.DOT, Form.DOT, Form.DOT);
        Play.Do(s, "drag left 4 5");
        // With walls turned into dots the board is empty, so every piece cell cleared and only
        // walls may remain.
        Assert.Equal(Play.Open10(), Play.Board(s).Select(r => r.Replace('#', '.')).ToArray());
        Assert.Equal("#", s.BoardRow(9).Substring(3, 1));
        Assert.Equal("23", s.core.score_label.text);
    }

    [Fact]
    public void Placing_the_third_piece_deals_three_more_and_the_forms_widen_with_the_score()
    {
        // Left and bottom are already spent, so placing the right dot empties all three slots and
        // a new set is dealt and saved.
        Scene s = Play.Resume(Play.Open10(), 0, Form.NONE, Form.NONE, Form.DOT);
        Play.Do(s, "drag right 5 5");
        Form[] dealt = { s.left.current, s.bottom.current, s.right.current };
        Assert.DoesNotContain(Form.NONE, dealt);
        Assert.Equal(string.Join("^", dealt.Select(f => (int)f)), PlayerPrefs.GetString("FigureReserv"));

        Form[] Deal(int score, int seed)
        {
            // Launch seeds the generator before calling prefs, so this InitState replaces the
            // default seed 1.
            Scene d = Play.Resume(Play.Open10(), score, Form.NONE, Form.NONE, Form.DOT, () => Random.InitState(seed));
            Play.Do(d, "drag right 5 5");
            return new[] { d.left.current, d.bottom.current, d.right.current };
        }
        // Five seeds of three pieces give fifteen forms at score 0 and fifteen at score 450.
        var low = Enumerable.Range(1, 5).SelectMany(seed => Deal(0, seed)).ToList();
        var high = Enumerable.Range(1, 5).SelectMany(seed => Deal(450, seed)).ToList();
        // At score 0 every dealt value is between 1 and 19 (DOT); at 450 at least one is above 19.
        Assert.All(low, f => Assert.InRange((int)f, 1, 19));
        Assert.Contains(high, f => (int)f >= 20);
    }

    [Fact]
    public void Rotate_turns_every_piece_and_spends_one_rotation()
    {
        Scene s = Play.Launch();
        Play.Do(s, "click play");
        var before = new[] { s.left, s.bottom, s.right }.Select(g => g.current).ToArray();
        Play.Do(s, "click rotate");
        // Each piece becomes its form's nextRotateForm, or keeps its form when that is NONE.
        var expected = before.Select(f => FigureVariant.GetFigureAtForm(f).nextRotateForm is var n && n != Form.NONE ? n : f);
        Assert.Equal(expected, new[] { s.left.current, s.bottom.current, s.right.current });
        // One rotate press spends one rotation, 10 to 9, both on screen and in the saved pref.
        Assert.Equal("9", s.core.rotate_score_label.text);
        Assert.Equal(9, PlayerPrefs.GetInt("rotations"));
    }

    [Fact]
    public void Rotate_with_none_left_opens_the_shop_and_unlimited_rotations_are_not_spent()
    {
        // With no rotations, rotate opens the shop, which the first screen line lists among the
        // panels, and leaves the pieces unturned.
        Scene s = Play.Launch(prefs: () => PlayerPrefs.SetInt("rotations", 0));
        Play.Do(s, "click play");
        Form left = s.left.current;
        Play.Do(s, "click rotate");
        Assert.Contains("shop", s.Screen().Split('\n')[0]);
        Assert.Equal(left, s.left.current);

        // A count of 9999 is shown as ∞ and is not lowered by rotating.
        s = Play.Launch(prefs: () => PlayerPrefs.SetInt("rotations", 9999));
        Play.Do(s, "click play");
        Play.Do(s, "click rotate");
        Assert.Equal(9999, s.core.rotation_cnt);
        Assert.Contains("rotations ∞", s.Screen());
    }

    [Fact]
    public void Every_turn_chain_closes_on_its_start_with_the_same_cells()
    {
        // Walks every form from CUBE_2x2 to P_BOTTOM in enum order.
        for (Form f = Form.CUBE_2x2; f <= Form.P_BOTTOM; f++)
        {
            FigureVariantStruct start = FigureVariant.GetFigureAtForm(f);
            Form at = f;
            // Takes count_rotate_variants + 1 turns, so a form with 1 variant must return after 2
            // turns; forms with no next form skip the loop and match trivially. Every step must
            // keep the cell count and variant count of the start.
            for (int i = 0; i <= start.count_rotate_variants && start.nextRotateForm != Form.NONE; i++)
            {
                FigureVariantStruct v = FigureVariant.GetFigureAtForm(at);
                Assert.Equal(start.listFP.Count, v.listFP.Count);
                Assert.Equal(start.count_rotate_variants, v.count_rotate_variants);
                at = v.nextRotateForm;
            }
            Assert.Equal(f, at);
        }
    }

    [Fact]
    public void When_no_piece_fits_the_game_ends_with_scores_leaderboard_ads_and_a_dimmed_board()
    {
        // Diagonal leaves only single free cells, so after the dot at (2,2) neither 2x2 cube fits
        // anywhere; score 20 becomes 21, below the stored best of 30.
        Scene s = Play.Resume(Play.Diagonal(), 20, Form.DOT, Form.CUBE_2x2, Form.CUBE_2x2, () => PlayerPrefs.SetInt("best_score", 30));
        Engine.Log.Clear();
        Assert.Null(s.Drag("left", 2, 2));
        Engine.Run(0.9f);
        Assert.Contains("game over: score 21   best 30", s.Screen());
        // Game over resets both saved game keys to "0", so the next Play starts a new game.
        Assert.Equal(("0", "0"), (PlayerPrefs.GetString("MapReserv"), PlayerPrefs.GetString("FigureReserv")));
        Assert.Contains("board dimmed", s.Screen());
        // The leaderboard gets the best, 30, not the final 21.
        Assert.True(Play.Said("leaderboard: submitted 30"));
        // At 0.9 s the latest ad line hides the banner; the interstitial follows only after
        // another second.
        Assert.Equal("ad: banner hidden", Engine.Log.Last(l => l.StartsWith("ad:")));
        Engine.Run(1);
        Assert.True(Play.Said("ad: interstitial shown"));
    }

    [Fact]
    public void Pieces_that_fit_only_turned_with_no_rotation_left_open_the_rotation_panel_whose_end_ends_the_game()
    {
        // Freeing (0,4) next to Diagonal's free (0,5) makes a vertical pair, so the two-cell
        // horizontal line fits only when turned and, with 0 rotations, the rotation panel opens.
        string[] rows = Play.Set(Play.Diagonal(), 0, 4, '.');
        Scene s = Play.Resume(rows, 0, Form.DOT, Form.LINE_2_HORISONTAL, Form.CUBE_2x2, () => PlayerPrefs.SetInt("rotations", 0));
        Play.Do(s, "drag left 2 2");
        Assert.StartsWith("panels: play, rotation\n", s.Screen());
        Play.Do(s, "click end");
        Assert.StartsWith("panels: play, game over\n", s.Screen());
    }

    [Theory]
    [InlineData(false, 5, "panels: play\n")]
    [InlineData(false, 0, "panels: play, game over\n")]
    [InlineData(true, 5, "panels: play, game over\n")]
    public void Game_over_and_missing_rotations_decisions(bool clearFirst, int rotations, string panels)
    {
        // A dot on row 0 clears it first when row 0 has one free cell; the cubes fit nowhere either way.
        string[] rows = clearFirst ? Play.Set(Play.Diagonal(), 5, 0, 'r') : Play.Set(Play.Diagonal(), 0, 4, '.');
        // When row 0 is cleared the cubes still fit nowhere; otherwise the second piece is the
        // two-cell line when rotations remain, which keeps play going, and a cube when none
        // remain, which ends the game without the rotation panel.
        Form second = clearFirst || rotations == 0 ? Form.CUBE_2x2 : Form.LINE_2_HORISONTAL;
        Scene s = Play.Resume(rows, 0, Form.DOT, second, Form.CUBE_2x2, () => PlayerPrefs.SetInt("rotations", rotations));
        Play.Do(s, clearFirst ? "drag left 0 0" : "drag left 2 2");
        Assert.StartsWith(panels, s.Screen());
        if (clearFirst) Assert.Equal("..........", s.BoardRow(0));
    }

    [Fact]
    public void Retry_deals_a_new_board_and_pieces_with_score_zero()
    {
        // Score 450 plus the dot gives 451 and the game ends, since the cubes fit nowhere.
        Scene s = Play.Resume(Play.Diagonal(), 450, Form.DOT, Form.CUBE_2x2, Form.CUBE_2x2);
        Play.Do(s, "drag left 2 2");
        Assert.Equal("451", s.core.score_label.text);
        Play.Do(s, "click retry");
        string screen = s.Screen();
        Assert.StartsWith("panels: play\n", screen);
        Assert.Equal("0", s.core.score_label.text);
        // The new board matches a fresh one: in rows 3..6, x 0..1 are walls and x 3..6 free, and
        // the bottom row is all walls.
        Assert.All(Enumerable.Range(3, 4), y => Assert.Equal("##....", s.BoardRow(y).Substring(0, 2) + s.BoardRow(y).Substring(3, 4)));
        Assert.Equal("##########", s.BoardRow(0));
        // The new pieces come from the score-0 range even though the previous game reached 451.
        Assert.All(new[] { s.left.current, s.bottom.current, s.right.current }, f => Assert.InRange(f, Form.CUBE_2x2, Form.DOT));
        Assert.DoesNotContain("board dimmed", screen);
    }

    [Fact]
    public void Menu_and_the_back_key_fade_out_the_game_and_the_back_key_quits_from_the_menu()
    {
        // Click returns null when the button exists; after 0.6 s the exit overlay is active and
        // partly opaque, and 2 s later the menu is back with best 3.
        Scene s = Play.Launch(prefs: () => PlayerPrefs.SetInt("best_score", 3));
        Play.Do(s, "click play");
        Assert.Null(s.Click("menu", 0));
        Engine.Run(0.6f);
        Assert.True(s.play.alpha_effect_exit.gameObject.activeSelf);
        Assert.True(s.play.alpha_effect_exit.GetComponent<UnityEngine.UI.Image>().color.a > 0);
        Engine.Run(2);
        Assert.StartsWith("panels: menu\nmenu best 3\n", s.Screen());

        Play.Do(s, "click play");
        // Back in play returns to the menu without quitting; back in the menu asks to quit.
        Play.Do(s, "key back");
        Assert.StartsWith("panels: menu\n", s.Screen());
        Assert.False(Engine.QuitRequested);
        Play.Do(s, "key back");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void A_game_closed_midway_comes_back_as_it_was()
    {
        // Row y = 0 holds walls and several colours and the top row walls; Resume maps each
        // character through Scene.CellChar, so the board prints back unchanged.
        string[] rows = Play.Open10();
        rows[0] = "#gpyblor.#";
        rows[9] = "##......##";
        Scene s = Play.Resume(rows, 5, Form.LINE_3_HORISONTAL, Form.T_TOP, Form.DOT);
        Assert.Equal(rows, Play.Board(s));
        Play.Do(s, "drag left 4 4");
        string[] board = Play.Board(s);
        // Restart resets only the engine, not PlayerPrefs, so the next Play resumes the saved
        // board, pieces and score 8.
        s = Play.Restart();
        Play.Do(s, "click play");
        Assert.Equal(board, Play.Board(s));
        Assert.Equal(new[] { Form.NONE, Form.T_TOP, Form.DOT }, new[] { s.left.current, s.bottom.current, s.right.current });
        Assert.Equal("8", s.core.score_label.text);

        // Above 700 points each resumed piece draws its own colour, green to red, never the walls' grey.
        var colours = Enumerable.Range(1, 8).SelectMany(seed =>
        {
            // Eight seeds at score 800 give 24 resumed piece colours.
            Scene r = Play.Resume(Play.Open10(), 800, Form.DOT, Form.DOT, Form.DOT, () => Random.InitState(seed));
            return new[] { r.left, r.bottom, r.right }.Select(g => g.currentColorNode);
        }).ToList();
        Assert.DoesNotContain(GeneratorMap.ColorNode.GREY, colours);
        Assert.Contains(colours, c => c == GeneratorMap.ColorNode.ORANGE || c == GeneratorMap.ColorNode.RED);
    }

    [Fact]
    public void Shadows_dim_while_a_panel_is_open_and_come_back()
    {
        // The plus button opens the shop; while it is open the shadow parts of a free centre cell
        // drop to alpha 0.2 and return to 1 after close.
        Scene s = Play.Launch();
        Play.Do(s, "click play");
        Play.Do(s, "click plus");
        ShadowNode shadow = s.map.mapNodes[5, 5].GetComponent<ShadowNode>();
        Assert.All(new[] { shadow.bottom_center, shadow.in_top_right_angle, shadow.bottom_right_angle }, r => Assert.Equal(0.2f, r.color.a));
        Play.Do(s, "click close");
        Assert.All(new[] { shadow.bottom_center, shadow.in_top_right_angle, shadow.bottom_right_angle }, r => Assert.Equal(1f, r.color.a));
    }

    [Fact]
    public void Walls_at_the_board_corners_get_their_edges_and_inner_corners()
    {
        // Walls in all four corners and one coloured cell at (5,5); each corner wall must show the
        // same six edge and inner-corner parts and hide the other four.
        string[] rows = Play.Set(Play.Set(Play.Set(Play.Set(Play.Open10(), 0, 0, '#'), 9, 0, '#'), 0, 9, '#'), 9, 9, '#');
        rows = Play.Set(rows, 5, 5, 'r');
        Scene s = Play.Resume(rows, 0, Form.DOT, Form.DOT, Form.DOT);
        foreach (var (x, y) in new[] { (0, 0), (9, 0), (0, 9), (9, 9) })
        {
            ShadowNode n = s.map.mapNodes[x, y].GetComponent<ShadowNode>();
            var on = new[] { n.top_center, n.right_center, n.left_center, n.bottom_center, n.in_top_right_angle, n.in_bottom_left_angle };
            var off = new[] { n.top_left_angle, n.top_right_angle, n.right_top_angle, n.bottom_right_angle };
            Assert.True(on.All(r => r.enabled), "wall " + x + "," + y);
            Assert.True(off.All(r => !r.enabled), "wall " + x + "," + y);
        }
        ShadowNode piece = s.map.mapNodes[5, 5].GetComponent<ShadowNode>();
        // The coloured piece cell gets neither a top edge nor an inner corner.
        Assert.False(piece.top_center.enabled || piece.in_bottom_left_angle.enabled);
    }

    [Fact]
    public void The_score_effect_plays_and_a_second_one_when_the_best_is_reached()
    {
        // Best is 2: the first dot scores 1 and plays one score effect; the second reaches 2,
        // matching the best.
        Scene s = Play.Resume(Play.Open10(), 0, Form.DOT, Form.DOT, Form.DOT, () => PlayerPrefs.SetInt("best_score", 2));
        Assert.Null(s.Drag("left", 1, 1));
        Engine.Run(0.2f);
        Assert.Equal(1, Effects("Score effect"));
        // After 3 s the first effect is gone (effects are destroyed within 1.5 s, as the last test
        // shows), so the count of 2 comes from the second drop alone.
        Engine.Run(3);
        Assert.Null(s.Drag("bottom", 3, 3));
        Engine.Run(0.2f);
        Assert.Equal(2, Effects("Score effect"));
    }

    [Fact]
    public void Interface_helpers_press_fade_scale_place_and_destroy()
    {
        Scene s = Play.Launch();
        // Pressing a ButtonSize scales it to 0.9 and releasing restores 1.
        ButtonSize button = Object.FindObjectsOfType<ButtonSize>().First(b => b.name == "play");
        button.OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
        Assert.Equal(0.9f, button.transform.localScale.x);
        button.OnPointerUp(new UnityEngine.EventSystems.PointerEventData());
        Assert.Equal(1f, button.transform.localScale.y);

        Play.Do(s, "click play");
        // Ten frames after Reset the fade overlay reaches alpha 0.5, checked to two decimals.
        s.play.alpha_effect.Reset();
        for (int i = 0; i < 10; i++) Engine.Frame();
        Assert.Equal(0.5f, s.play.alpha_effect.GetComponent<UnityEngine.UI.Image>().color.a, 2);

        // At 720 px wide the board frame spans 0.96 * 720 = 691.2 px; the finally block puts back
        // 1080x1920 for the checks that follow.
        Screen.SetResolution(720, 1280, true);
        try
        {
            Engine.Frame();
            Assert.Equal(0.96f * 720, PreviewScreenUtil.getObjectBounds(s.boardFrame).width, 1);
        }
        finally { Screen.SetResolution(1080, 1920, true); }

        s.unicorn.transform.position = new Vector3(0, 0, -1);
        // UpperRight with offset (10, 20) places the unicorn at screen point (1080 - 10, 1920 -
        // 20) = (1070, 1900).
        s.unicorn.transform.ScreenPlacement(ScreenPosition.UpperRight, new Vector2(10, 20));
        Assert.Equal(s.camera.ScreenToWorldPoint(new Vector3(1070, 1900, 9)), s.unicorn.transform.position);

        // The score effect exists 0.5 s after a drop and is gone by 1.5 s.
        Assert.Null(s.Drag("left", 4, 4));
        Engine.Run(0.5f);
        Assert.True(Effects("Score effect") > 0);
        Engine.Run(1);
        Assert.Equal(0, Effects("Score effect"));
    }
}
