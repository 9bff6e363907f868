/*
 * Gathers account references from every configured IAccountProvider and leaves authentication,
 * login and account lookup to a subclass. GetAccountRefs and GetAccountRefsWithValidation wrap
 * private iterators in MethodRoutine, so a caller waits on one routine and then reads a list with
 * one entry per provider, in provider order. Install registers AccountsServiceImpl.Create as the
 * factory under the "accounts" id, which GetId also returns.
 */
namespace Dalrovik.Guts.Beast
{
    using Dalrovik.Guts.Beast.Accounts;
    using Dalrovik.Guts.Beast.Internal;
    using Dalrovik.Platform.Coroutines;
    using System.Collections;
    using System.Collections.Generic;

    public abstract class AccountsService : Service
    {
        protected AccountsService(IList<IAccountProvider> accountProviders)
        {
            this.AccountProviders = accountProviders;
        }

        /// <summary>
        /// Asks every provider for its ref routine before waiting on any of them, then yields a
        /// single SplitRoutine over all of them, and reads the Return values only after it resumes.
        /// Two providers give a two-element list with the first provider's ref first; with no
        /// providers the result is an empty list.
        /// </summary>
        private IEnumerator doGetRefs()
        {
            List<IReturnRoutine<AccountRef>> requests = new List<IReturnRoutine<AccountRef>>();
            // Holds the same routine objects as requests, typed as object for the SplitRoutine
            // argument; requests keeps the typed view that is used to read the results.
            List<object> workaround = new List<object>();
            foreach (IAccountProvider account in this.AccountProviders)
            {
                IReturnRoutine<AccountRef> gen = account.GenerateRef();
                requests.Add(gen);
                workaround.Add(gen);
            }
            yield return new SplitRoutine(new object[] { workaround });
            List<AccountRef> refs = new List<AccountRef>();
            foreach (IReturnRoutine<AccountRef> request in requests)
            {
                refs.Add(request.Return.Value);
            }
            yield return new Return<List<AccountRef>>(refs);
        }

        /// <summary>
        /// Follows the same sequence as doGetRefs, but calls GenerateRefWithValidation on each
        /// provider.
        /// </summary>
        private IEnumerator doGetRefsWithValidation()
        {
            List<IReturnRoutine<AccountRefWithValidation>> requests = new List<IReturnRoutine<AccountRefWithValidation>>();
            List<object> workaround = new List<object>();
            foreach (IAccountProvider account in this.AccountProviders)
            {
                IReturnRoutine<AccountRefWithValidation> gen = account.GenerateRefWithValidation();
                requests.Add(gen);
                workaround.Add(gen);
            }
            yield return new SplitRoutine(new object[] { workaround });
            List<AccountRefWithValidation> refs = new List<AccountRefWithValidation>();
            foreach (IReturnRoutine<AccountRefWithValidation> request in requests)
            {
                refs.Add(request.Return.Value);
            }
            yield return new Return<List<AccountRefWithValidation>>(refs);
        }

        public abstract IReturnRoutine<AuthResponse> Authenticate(AuthenticateRequest auth);
        public IReturnRoutine<List<AccountRefWithValidation>> GetAccountRefsWithValidation()
        {
            return new MethodRoutine<List<AccountRefWithValidation>>(this.doGetRefsWithValidation());
        }

        public IReturnRoutine<List<AccountRef>> GetAccountRefs()
        {
            return new MethodRoutine<List<AccountRef>>(this.doGetRefs());
        }

        public abstract IReturnRoutine<List<Account>> GetAccounts(List<AccountRef> refs);
        public string GetId()
        {
            return Id();
        }

        public abstract IReturnRoutine<AuthResponse> Login();
        public static string Id()
        {
            return "accounts";
        }

        /// <summary>
        /// The registry gets the factory rather than an instance, so whatever
        /// AccountsServiceImpl.Create returns is what is served under Id().
        /// </summary>
        public static void Install(ServiceRegistry registry)
        {
            registry.InstallService(Id(), new ServiceRegistry.ServiceFactory(AccountsServiceImpl.Create));
        }

        protected IList<IAccountProvider> AccountProviders { get; set; }
    }
}
