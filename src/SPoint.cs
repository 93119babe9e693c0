/**
 * Клетка поля: координаты и цвет цветка.
 **/
public struct SPoint {
	public int x;
	public int y;
	public char type;
}
