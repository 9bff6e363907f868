/*
 * Read-only view of one test's outcome: state, message, logs, names and id, success flag, duration
 * and stack trace.
 */
#region using

using UnityTest;

#endregion

public interface ITestResult
{
    TestResultState ResultState { get; }
    string Message { get; }
    string Logs { get; }
    bool Executed { get; }
    string Name { get; }
    string FullName { get; }
    string Id { get; }
    bool IsSuccess { get; }
    double Duration { get; }
    string StackTrace { get; }
}
