// Stand-in for Unity Test Tools' result state that src/ITestResult.cs names; not the vendor's code.

namespace UnityTest
{
	/// <summary>
	/// Outcome of one test: not decided yet, not run (and why), passed, or failed (and how).
	/// </summary>
	public enum TestResultState
	{
		Inconclusive,
		NotRunnable,
		Skipped,
		Ignored,
		Success,
		Failure,
		Error,
		Cancelled
	}
}
