using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FigureVariantStruct {
	public Vector2 scaleColl2D; // размер BoxCollider2D для места входа на сетку активным элементом
	public GeneratorMap.ColorNode	colorFigure;
	public List<FigurePos> listFP = new List<FigurePos>();
	public FigureGroup.FigureForm nextRotateForm;
	public int count_rotate_variants;
}

public class FigureGroup : MonoBehaviour {

	public enum FigureForm {
		NONE,
		CUBE_2x2,
		CUBE_3x3,
		LINE_2_VERTICAL,
		LINE_3_VERTICAL,
		LINE_4_VERTICAL,
		LINE_5_VERTICAL,
		LINE_2_HORISONTAL,
		LINE_3_HORISONTAL,
		LINE_4_HORISONTAL,
		LINE_5_HORISONTAL,
		ANGLE_3_LEFT,
		ANGLE_3_TOP,
		ANGLE_3_RIGHT,
		ANGLE_3_BOTTOM,
		ANGLE_4_LEFT,
		ANGLE_4_TOP,
		ANGLE_4_RIGHT,
		ANGLE_4_BOTTOM,
		DOT,
		T_LEFT,
		T_TOP,
		T_RIGHT,
		T_BOTTOM,
		Z_LEFT,
		Z_TOP,
		X,
		P_LEFT,
		P_TOP,
		P_RIGHT,
		P_BOTTOM
	}

	private Transform tr;
	private BoxCollider2D coll2D;
	public Image ui_color_panel;

	public List<Transform> listBufferElements = new List<Transform>();
	public List<Transform> listInWorks = new List<Transform>(); 
	public List<Vector3> listInitPosInWorks = new List<Vector3>();
	public List<FigurePos> listCompleteRows = new List<FigurePos>();
	public List<FigurePos> listCompleteColumns = new List<FigurePos>();

	private bool isMouseDown; // было ли нажатие в пределах активного элемента (можно ли двигать фигуру)
	public GeneratorMap.ColorNode currentColorNode = GeneratorMap.ColorNode.GREY; // цвет фигуры
	private bool isMagnite; // позволяет задать логику во время работы с фигурой, когда она стоит уже на поле в виде магнита
	public Vector3 hidePosition; // позиция, в которую прячутся фигуры при удачной установке на сетку
	public Vector3 initPosition; // позиция, в которой выставляется фигура (позиция ниже сетки) 
	private bool isInitFigureMove; // движется ли фигура в начальную позицию или уже стоит в позиции на боту сетки (новый режим поведения)
	public bool isActive; // активна ли фигура, т.е. она поставлена в позицию ниже сетки и не спрятана в линию сбора фигур
	public bool isFigureMouseMove; // фигура двигается за мышью или пальцем?
	public List<FigurePos> listPosFigureElements = new List<FigurePos>(); // список записей меток, конфигурирующих фигуру в виде связанных вершин
	private NodeElement start_element_magnite; // активный элемент, который становится магнитом для фигуры, стоящей на сетке
	public FigureForm current; // текущая фигура
	public FigureForm nextRotateForm; // следующая конфигурация фигуры (для поворота по клику на фигуре)
	public FigureVariantStruct currentFigureStruct; // текущая конфигурация фигуры с точки зрения поворотов
	private Vector3 lastUpFigurePos = Vector3.zero;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		tr = transform;
		coll2D = GetComponent<BoxCollider2D>();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The piece eases toward initPosition by ten percent of the remaining distance per frame
		// (scaled by frame time) and snaps into place once within 0.01. After that the colour
		// panel is shown, starting fully transparent.
		if (isInitFigureMove) {
			// режим задумки - если все формы уже на панельке под сеткой и нужно узнать поведение игры в состоянии фигур (стоят и жду, когда к ним будут действия)
			tr.position = Vector3.Lerp(tr.position, initPosition, Time.deltaTime * 10);

			if (Vector3.Distance(tr.position, initPosition) < 0.01f) {
				// если фигура дошла до начальной позиции
				tr.position = initPosition;
				isInitFigureMove = false;
				if (!ui_color_panel.gameObject.activeSelf) {
					ui_color_panel.gameObject.SetActive(true);
					ui_color_panel.color = new Color(ui_color_panel.color.r, ui_color_panel.color.g, ui_color_panel.color.b, 0);	
				}
			}
		}

		// While the button is held after a press on this piece, it follows the pointer. The first
		// frame without the button counts as the drop.
		if (isMouseDown && Input.GetMouseButton(0)) {
			// если нажатие в пределах фигуры и она движется за мышью или пальцем

			isFigureMouseMove = true;

			ui_color_panel.gameObject.SetActive(false);

			Vector3 pointerPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pointerPos.z = 0;
			if (ui_color_panel.gameObject.activeSelf) ui_color_panel.gameObject.SetActive(false);
			if (!isMagnite) tr.position = pointerPos + new Vector3 (0, 1, 0);

			// The ray starts one unit above the touch point, the same offset the piece is drawn
			// with, and casts 0.5 down against layer 8 only, so the cell under the lifted piece is
			// picked rather than the one under the finger.
			RaycastHit2D hit = Physics2D.Raycast(pointerPos + new Vector3 (0, 1, 0), -Vector2.up, 0.5f, (1 << 8));
			if (hit.collider != null) {
				NodeElement hit_el = hit.collider.GetComponent<NodeElement>();
				if (!hit.collider.CompareTag("Walls") && isFigureMagnite(hit_el)) {
					FigureMagnite(hit_el);
					start_element_magnite = hit_el;
				} else {
					isMagnite = false;
					start_element_magnite = null;
					tr.position = pointerPos + new Vector3 (0, 1, 0);
					for (int i = 0; i < listInWorks.Count; i++) {
						listInWorks[i].localPosition = listInitPosInWorks[i];
					}
				}
			}

		} else if (isMouseDown) {

			isMouseDown = false;
			// Drop on a valid spot: the collider is turned off so the piece cannot be grabbed
			// again during the placement animation. The score grows by one point per cell, and the
			// best score follows it.
			if (isMagnite) {
				coll2D.enabled = false;
				StartCoroutine(ScaleFigureAndHide());
				// The score is added at the drop, before the cells get their colour, which happens
				// after the coroutine delays.
				Core.GetInstance().score += listPosFigureElements.Count;
				if (Core.GetInstance().score >= Core.GetInstance().best_score) Core.GetInstance().best_score = Core.GetInstance().score;
				Core.GetInstance().UpdateGameScoreGUI();
			} else {
				tr.position = lastUpFigurePos;
				ReBuild(1);
				isFigureMouseMove = false;
				if (!ui_color_panel.gameObject.activeSelf) {
    					ui_color_panel.gameObject.SetActive(true);
    					ui_color_panel.color = new Color(ui_color_panel.color.r, ui_color_panel.color.g, ui_color_panel.color.b, 0);	
    				}
			}
		}
	}

	bool isFigureMagnite(NodeElement _start_el) {
		int start_x = _start_el.map_pos_x;
		int start_y = _start_el.map_pos_y;
		foreach (FigurePos el in listPosFigureElements) {
			// Placement rule: every cell of the shape, offset from the hovered board cell, must
			// lie inside the 10×10 board (indices 0..9) and be free. For example, a
			// LINE_5_HORISONTAL with offsets 0..4 on x fits only when the start x is 0..5.
			if (start_x + el.x > 9 || start_x + el.x < 0 || start_y + el.y < 0 || start_y + el.y > 9) {
				return false;
			}
			if (GeneratorMap.GetInstance().mapNodes[start_x  + el.x, start_y  + el.y].isBusy) { 
				return false;
			}
		}
		return true;
	}

	void FigureMagnite(NodeElement _start_el) {
		int start_x = _start_el.map_pos_x;
		int start_y = _start_el.map_pos_y;
		for (int i = 0; i < listPosFigureElements.Count; i++) {
			listInWorks[i].position = GeneratorMap.GetInstance().mapNodes[start_x  + listPosFigureElements[i].x, start_y  + listPosFigureElements[i].y].transform.position;
		}
		isMagnite = true;

	}

	/// <summary>
	/// For each cell, CheckLineOrRowComplete returns 1 for a completed row, 2 for a completed
	/// column and 3 for both. The same cell may be recorded once in each list.
	/// </summary>
	void FigureInitSet(NodeElement _start_el) {
		if (_start_el == null) {
			return;
		}

		int start_x = _start_el.map_pos_x;
		int start_y = _start_el.map_pos_y;
		for (int i = 0; i < listPosFigureElements.Count; i++) {
			int x_act_pos = start_x  + listPosFigureElements[i].x; // считываем текущий X в позиции места входа
			int y_act_pos = start_y  + listPosFigureElements[i].y; // считываем текущий Y в позиции места входа
			GeneratorMap.GetInstance().mapNodes[x_act_pos, y_act_pos].isBusy = true; // ставим флаг для метки (элемента сетке), что она занята
			GeneratorMap.GetInstance().mapNodes[x_act_pos, y_act_pos].ChangeColor(currentColorNode); // анимированно меняем спрайт метки в соответствии с цветом фигуры

			// проверяем, не заполнится ли текущая позиция на сетке (строка / столбец)
			int row_col = GeneratorMap.GetInstance().CheckLineOrRowComplete(x_act_pos, y_act_pos);
			if (row_col == 1) {
				// сохраняем в списки координаты строки
				listCompleteRows.Add(new FigurePos(x_act_pos, y_act_pos));
			} else if (row_col == 2) {
				// сохраняем в списки координаты столбца
				listCompleteColumns.Add(new FigurePos(x_act_pos, y_act_pos));
			} else if (row_col == 3) {
				// сохраняем в списки координаты столбца и строки
				listCompleteRows.Add(new FigurePos(x_act_pos, y_act_pos));
				listCompleteColumns.Add(new FigurePos(x_act_pos, y_act_pos));
			}
		}
		isMagnite = true;
	}

	/// <summary>
	/// The cells are marked busy at once, so that checks made during the animation delays see them
	/// as taken. The colour change and the line checks happen only after the animation, in
	/// FigureInitSet.
	/// </summary>
	IEnumerator ScaleFigureAndHide() {
		isActive = false;
		isFigureMouseMove = false;

		int st_x = start_element_magnite.map_pos_x;
		int st_y = start_element_magnite.map_pos_y;

		for (int i = 0; i < listPosFigureElements.Count; i++) {
			int x_act_pos = st_x + listPosFigureElements[i].x; // считываем текущий X в позиции места входа
			int y_act_pos = st_y + listPosFigureElements[i].y; // считываем текущий Y в позиции места входа
			GeneratorMap.GetInstance().mapNodes[x_act_pos, y_act_pos].isBusy = true;
		}
		
		// Only a nine-element piece (CUBE_3x3) is revealed in diagonal waves, 1, 2, 3, 2 and then
		// 1 elements, with 0.06 s between waves. This assumes listInWorks is ordered row by row.
		if (listInWorks.Count == 9) {
			// новый режим по установке квадрата 3х3 на сетку - с задержкой показаны спрайты по 3 линии (строка / столбец)
			for (int n = 0; n < 5; n++) {
				if (n == 0) {
					listInWorks[0].GetComponent<Animator>().SetTrigger("showTrigger"); // запускаем анимацию элемента	
				} else if (n == 1) {
					listInWorks[1].GetComponent<Animator>().SetTrigger("showTrigger");
					listInWorks[3].GetComponent<Animator>().SetTrigger("showTrigger");
				} else if (n == 2) {
					listInWorks[2].GetComponent<Animator>().SetTrigger("showTrigger");
					listInWorks[4].GetComponent<Animator>().SetTrigger("showTrigger");
					listInWorks[6].GetComponent<Animator>().SetTrigger("showTrigger");
				} else if (n == 3) {
					listInWorks[5].GetComponent<Animator>().SetTrigger("showTrigger");
					listInWorks[7].GetComponent<Animator>().SetTrigger("showTrigger");
				} else if (n == 4) {
					listInWorks[8].GetComponent<Animator>().SetTrigger("showTrigger");
				}
				SoundController.GetInstance().PlaySingle(SoundController.SingleType.FIGURE_PUT);
				yield return new WaitForSeconds(0.06f);
			}
		} else {
			// остальные фигуры анимируем через единую задержку	
			for (int i = 0; i < listInWorks.Count; i++) {
				listInWorks[i].GetComponent<Animator>().SetTrigger("showTrigger"); // запускаем анимацию элемента
				SoundController.GetInstance().PlaySingle(SoundController.SingleType.FIGURE_PUT);
				yield return new WaitForSeconds(0.06f);
			}
		}

		yield return new WaitForSeconds(0.3f);

		// FigureInitSet fills the row and column lists, so they must be read only after this call.
		FigureInitSet(start_element_magnite);

		// Game over is checked only when nothing was cleared. When lines are complete, the board
		// handles the clearing first.
		if (listCompleteRows.Count > 0  || listCompleteColumns.Count > 0) {
			// если строка / столбец заполнились, то они анимируются, а фигура убирается
		    GeneratorMap.GetInstance().RowOrLineComplete(listCompleteRows, listCompleteColumns);
		    ClearFigure();
		} else {
			// если заполнения нет, фигура убирается и проверяется окончание игры
		    this.ClearFigure();
			GeneratorMap.GetInstance().CheckToGameOver();
		}
	}

	/// <summary>
	/// Pressing the piece is ignored while the rotate, game-over or shop panel is open.
	/// lastUpFigurePos stores the spot to return to if the drop fails.
	/// </summary>
	void OnMouseDown() {
		if (Core.GetInstance().Rotate_panel.gameObject.activeSelf || Core.GetInstance().GameOver_panel.gameObject.activeSelf || Core.GetInstance().Shop_panel.gameObject.activeSelf) return;
		isInitFigureMove = false;
		isMouseDown = true;
		lastUpFigurePos = tr.position;
		// Type 2 switches to the large layout: spacing 0.519, scale 0.8 and the full-size sprite,
		// matching the board cells while the piece is dragged.
		ReBuild(2);
		SoundController.instance.PlaySingle(SoundController.SingleType.MENU_CLICK);
	}

	/// <summary>
	/// Инициализирует новую фигуру как активный элемент в игре
	/// </summary>
	/// <param name="_form">_form.</param>
	public void InitFigure(FigureForm _form) {
		// The offsets list from GetFigureAtForm is used by reference, not copied. The Clear calls
		// in ClearForm and ClearFigure act on that same list.
		FigureVariantStruct figure = FigureVariant.GetFigureAtForm(_form);

		current = _form;															// сохраняем переданную фигуру в члене класса
		currentFigureStruct = figure;												// сохраняем полученную структуру в члене класса, чтобы считывать значения при клике на фигуре
		listPosFigureElements = figure.listFP;										// переносим списки координат меток данной фигуры в локальный список класса
		coll2D.enabled = true;														// включаем коллайдер фигуры
		coll2D.size = figure.scaleColl2D;											// задаем размер коллайдера, который будет соответствовать новой фигуре	
		nextRotateForm = figure.nextRotateForm;										// задаем следующую конфигурацию фигуры для поворта по клику на фигуру
		// Build appends to listInWorks without clearing it, so the previous piece must already
		// have been cleared.
		Build();																	// выставляем фигуру на игровую доску
		isInitFigureMove = true;													// активируем анимацию переноса фигуры в нижнее место на панельке
		isActive = true;
		ui_color_panel.color = GeneratorMap.GetInstance().GetColor_FromColorNode(currentColorNode);
	}

	void Build() {
		listInitPosInWorks.Clear();
		foreach (FigurePos item in listPosFigureElements) {
			Transform tr_el = InstanceFigureElement();
			tr_el.localPosition = new Vector3(item.x * (0.26f), item.y * (0.26f), 0);
			tr_el.localScale = new Vector3(1, 1, 1);
			tr_el.GetComponent<SpriteRenderer>().sprite = GeneratorMap.GetInstance().GetSmallSpriteByColor(currentColorNode);
			listInWorks.Add(tr_el);
			listInitPosInWorks.Add(tr_el.localPosition);
		}
	}

	/// <summary>
	/// Type 1 is the small layout (spacing 0.26, scale 1) and any other value is the large one. The
	/// positions are re-recorded, so listInitPosInWorks always matches the current layout.
	/// </summary>
	void ReBuild(int _type) {
		float pos_k = 0.519f;
		float scale_k = 0.8f;
		if (_type == 1) {
			pos_k = 0.26f;
			scale_k = 1.0f;
		}
		listInitPosInWorks.Clear();
		for (int i = 0; i < listPosFigureElements.Count; i++) {
			if (_type == 1) {
				listInWorks[i].GetComponent<SpriteRenderer>().sprite = GeneratorMap.GetInstance().GetSmallSpriteByColor(currentColorNode);	
			} else {
				listInWorks[i].GetComponent<SpriteRenderer>().sprite = GeneratorMap.GetInstance().GetSpriteByColor(currentColorNode);
			}
			listInWorks[i].localPosition = new Vector3(listPosFigureElements[i].x * pos_k , listPosFigureElements[i].y * pos_k, 0);
			listInWorks[i].localScale = new Vector3(scale_k, scale_k, scale_k);
			listInitPosInWorks.Add(listInWorks[i].localPosition);
		}
	}

	/// <summary>
	/// Elements come only from the listBufferElements pool and are returned by
	/// DestroyFigureElement. The pool must hold at least as many elements as the largest shape has
	/// cells.
	/// </summary>
	Transform InstanceFigureElement() {
		Transform tr_element = null;
		if (listBufferElements.Count > 0) {
			tr_element = listBufferElements[0];
			listBufferElements.RemoveAt(0);
		} 

		tr_element.gameObject.SetActive(true);
		return tr_element;
	}

	void DestroyFigureElement(Transform _el) {
		_el.gameObject.SetActive(false);
		listBufferElements.Add(_el);
	}

	/// <summary>
	/// Очищает фигуру, т.е. убираются метки со спрайтами из группы и локальные списки ссылок на объекты и координаты
	/// </summary>
	/// <param name="_isHidePos">If set to <c>true</c> spрятать фигуру в специальную позицию.</param>
	public void ClearForm(bool _isHidePos = false) {
		foreach (Transform item in listInWorks) {
			// Scale is reset to 0.8 before the element goes back to the pool, so a reused element
			// does not keep a previous scale.
			item.localScale = new Vector3(0.8f, 0.8f, 0.8f); 
			DestroyFigureElement(item);
		}
		isMouseDown = false;
		isMagnite = false;
		start_element_magnite = null;
		listInWorks.Clear();
		listPosFigureElements.Clear();

		listCompleteRows.Clear();
		listCompleteColumns.Clear();

		if (_isHidePos) tr.position = hidePosition;
	}

	/// <summary>
	/// Очищает фигуру и перемещает ее в позицию скрытия
	/// </summary>
	public void ClearFigure() {
		foreach (Transform item in listInWorks) {
			item.localScale = new Vector3(0.8f, 0.8f, 0.8f); 
			DestroyFigureElement(item);
		}
		isMouseDown = false;
		isMagnite = false;
		start_element_magnite = null;
		nextRotateForm = FigureForm.NONE;
		current = FigureForm.NONE;
		lastUpFigurePos = Vector3.zero;
		tr.position = hidePosition;
		listInWorks.Clear();
		listPosFigureElements.Clear();

		listCompleteRows.Clear();
		listCompleteColumns.Clear();

		// Each placed piece lowers the candidate count. New pieces are generated only when it
		// reaches exactly zero.
		GeneratorMap.GetInstance().count_figure_candidate --;
		SaveManager.GetInstance().SM_setFigureReserv(false);
		if (GeneratorMap.GetInstance().count_figure_candidate == 0) {
			GeneratorMap.GetInstance().GenerateFigureInGame();
		}
	}

	/// <summary>
	/// Проверка на то, есть ли перемещение фигуры: true - если нет, т.е. возможно перемещать, false - если фигура на сетке, нажата или двигается.
	/// </summary>
	/// <returns><c>true</c>, if check was ised, <c>false</c> otherwise.</returns>
	public bool IsCheck() {
		if (!isMagnite && !isMouseDown && !isFigureMouseMove) { 	// фигура не на месте, не нажимается, не двигается
			return true;
		} 
		return false;
	}

}
