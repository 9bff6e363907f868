/*
 * A named source that produces account references as routines, either plain or with validation
 * data.
 */
using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.Beast.Accounts;

namespace Dalrovik.Guts.Beast
{
    public interface IAccountProvider
    {
        string Name { get; }
        
        IReturnRoutine<AccountRef> GenerateRef();
        
        IReturnRoutine<AccountRefWithValidation> GenerateRefWithValidation();
    }
}
