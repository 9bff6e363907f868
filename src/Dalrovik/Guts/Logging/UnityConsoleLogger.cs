/*
 * Sends formatted log messages to the Unity console, with each severity going to the matching
 * Debug log call.
 */
using Dalrovik.Guts.Logging;
using UnityEngine;

namespace Dalrovik.Guts.Logging {
  public class UnityConsoleLogger : ILogger {
    public UnityConsoleLogger() {}

    public void Debug(string format, params object[] args) {
      // string.Format throws FormatException if format refers to an argument index that args
      // lacks.
      UnityEngine.Debug.Log(string.Format(format, args));
    }

    public void Warning(string format, params object[] args) {
      UnityEngine.Debug.LogWarning(string.Format(format, args));
    }

    public void Error(string format, params object[] args) {
      UnityEngine.Debug.LogError(string.Format(format, args));
    }
  }
}
