/// <summary>
/// Mutable pair of integer x and y coordinates set through the constructor.
/// </summary>
public class FigurePos
{
	public int x;
	public int y;

	public FigurePos(int _x, int _y)
	{
		x = _x;
		y = _y;
	}
}
