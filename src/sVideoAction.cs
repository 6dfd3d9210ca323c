/// <summary>A pose of a song: the item id of the pose and the time it starts.</summary>
public class sVideoAction
{
	public float time;
	public int actionID;
}
