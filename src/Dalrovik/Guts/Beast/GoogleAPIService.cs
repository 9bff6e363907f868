/*
 * Abstract base for a service that looks up a workbook by file id; subclasses implement
 * GetWorkbook as a routine yielding a Workbook.
 */
using System;
using System.Collections.Generic;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.Beast
{
  /// <summary>
  /// Service for retrieving workbooks by their file id.
  /// </summary>
  public abstract class GoogleAPIService : Service
  {
    public class Workbook
    {
      public string Title { get; set; }
      public DateTime LastModified { get; set; }
      public Dictionary<string, string> Sheets { get; set; }
    }

    protected GoogleAPIService() { }

    public static string Id() { return "googleapi"; }

    public static void Install(ServiceRegistry registry) {}

    /// <summary>
    /// Instances report the static Id, so every subclass shares one key.
    /// </summary>
    public string GetId() { return Id(); }
    
    public abstract IReturnRoutine<Workbook> GetWorkbook(string fileId);
    
  }
}
