/// <summary>
/// File kinds that the pop lists and the file folder are opened with.
/// </summary>
public enum eFileType
{
	NULL,
	MAKEUP,
	SING,
	POSE,
}
