/// <summary>One row of Resources/t_item.txt.</summary>
public class s_t_item
{
	public int id;
	public string name;
	public string icon;
	public string res;
	/// <summary>
	/// sys.use_item branches on this: types 11 and 19 send value_0 to play_director, and types 15
	/// to 18 change the face.
	/// </summary>
	public int type;
	public int index;
	public int type_ex;
	public int isSexy;
	public string value_0;
}
