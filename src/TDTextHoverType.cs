/*
 * Text hover targets, and the kinds of edit a restore entry can describe.
 */
namespace TDDrawUser
{
	public enum TDTextHoverType
	{
		Nothing, Copy, Insert, Restore
	}

	public enum TDTextRestoreType
	{
		Nothing,
		AddChar,
		DeleteChar,
		DeleteEmptyLine,
		DeleteLine,
		NewEmptyLine,
		NewLine,
		SelectRemoveSingle,
		SelectRemoveMulti,
		InsertEnd,
		Insert,
	}
}
