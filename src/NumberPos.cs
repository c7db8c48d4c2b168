/// <summary>
/// Holds a start and end x value as two floats.
/// </summary>
public class NumberPos
{
	public NumberPos(float xStart,float xEnd)
	{
		this.xStart =xStart;
		this.xEnd =xEnd;
	}
	public float xStart;
	public float xEnd;
}
