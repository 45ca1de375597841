namespace Dradenia.Math
{
	// Registered for the scripts by name only (ForTestScript).
	public class _CZ6l
	{
	}

	public class _vGqg
	{
	}
}
