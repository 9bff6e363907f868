using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Internal;
using Dalrovik.Guts.Beast.Profiles;
using Thrift.Transport;

namespace Dalrovik.Guts.Beast
{
  /// <summary>
  /// Game developer facing adapter class for all activities pertaining to the <see cref="GoogleAPIService"/>.
  /// </summary>
  public class GoogleAPIAdapter : BeastContainer 
  {
    public GoogleAPIAdapter(Beast beast) { Beast = beast; }

    /// <summary>
    /// Looks up the registered GoogleAPIService and passes its routine to ServiceViaBeast. It then
    /// returns that same routine, which yields the workbook for fileId.
    /// </summary>
    public IReturnRoutine<GoogleAPIService.Workbook> GetWorkbook(string fileId)
    {
      var result = Beast.GetService<GoogleAPIService>().GetWorkbook(fileId);
      ServiceViaBeast(result);
      return result;
    }
    
  }
}
