// Stand-in for the Facebook SDK's entry point: sign-in state only, false unless the host or a test sets it.
public static class FB
{
	public static bool IsLoggedIn { get; set; }
}
