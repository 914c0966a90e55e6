/// <summary>
/// Counters shared by the scripts; Tank counts the frames that tanks and items run.
/// </summary>
public class Control
{
	public static int Tank;
}
