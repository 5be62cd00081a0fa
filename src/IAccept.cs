/// <summary>
/// What the ask popup's OK button runs.
/// </summary>
public interface IAccept
{
	void Accept ();
}
