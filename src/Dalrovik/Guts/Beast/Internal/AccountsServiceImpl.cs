/*
 * Implements the accounts service as coroutines over a request worker. Each public method wraps a
 * private iterator in a MethodRoutine. The iterator waits for a new request from the worker, tags
 * it with the operation name, and writes the call through a client built on that request's read
 * and write protocols. It then yields until the worker has processed the request, reads the reply
 * with the matching End_ call, and yields it as a Return. Login first collects account references
 * from the base class before building its request.
 */
using System.Collections;
using System.Collections.Generic;

using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.Beast.Accounts;

namespace Dalrovik.Guts.Beast.Internal
{
  internal class AccountsServiceImpl : AccountsService
  {
    IRequestWorker worker;
    private AccountsServiceImpl(IRequestWorker worker, IEnvironment environ, IList<IAccountProvider> accountProviders)
      : base(accountProviders)
    {
      this.worker = worker;
    }

    /// <summary>
    /// The constructor is private, so instances come only from this factory, typed as the Service
    /// base.
    /// </summary>
    internal static Service Create(IRequestWorker worker, IEnvironment environ, IList<IAccountProvider> accountProviders)
    {
      return new AccountsServiceImpl(worker, environ, accountProviders);
    }

    public override IReturnRoutine<AuthResponse> Login()
    {
      return new MethodRoutine<AuthResponse>(doLogin());
    }

    IEnumerator doLogin()
    {
      // Yielding waits until the account-reference routine finishes; its Return value becomes the
      // login request's account list.
      var auths = GetAccountRefsWithValidation();
      yield return auths;
      var loginRequest = new LoginRequest();
      loginRequest.AccountRefs = auths.Return.Value;

      var requestReq = worker.NewRequest(AccountsService.Id());
      yield return requestReq;
      var request = requestReq.Return.Value;
      request.Tag = "Login";
      var client = new AccountServicePublic.Client(request.ReadProtocol, request.WriteProtocol);
      // The two nulls fill the callback and state arguments of the Begin/End pair; the login
      // request is written onto the request's write protocol here.
      client.Begin_Login(null, null, loginRequest);

      // SplitRoutine steps the submit and flush routines together and completes only when both are
      // done, so End_Login runs after both have finished.
      yield return new SplitRoutine(worker.Submit(request), worker.Flush());
      var response = client.End_Login(null);

      yield return new Return<AuthResponse>(response);
    }

    public override IReturnRoutine<AuthResponse> Authenticate(AuthenticateRequest auth)
    {
      return new MethodRoutine<AuthResponse>(doAuthenticate(auth));
    }

    IEnumerator doAuthenticate(AuthenticateRequest auth)
    {
      var requestReq = worker.NewRequest(AccountsService.Id());
      yield return requestReq;
      var request = requestReq.Return.Value;
      request.Tag = "Authenticate";
      var client = new AccountServicePublic.Client(request.ReadProtocol, request.WriteProtocol);
      client.Begin_Authenticate(null, null, auth);
      // Unlike Login, this waits on Submit alone without a Flush.
      yield return worker.Submit(request);
      var response = client.End_Authenticate(null);
      yield return new Return<AuthResponse>(response);
    }

    public override IReturnRoutine<List<Account>> GetAccounts(List<AccountRef> refs)
    {
      return new MethodRoutine<List<Account>>(doGetAccounts(refs));
    }

    IEnumerator doGetAccounts(List<AccountRef> refs)
    {
      var requestReq = worker.NewRequest(AccountsService.Id());
      yield return requestReq;
      var request = requestReq.Return.Value;
      request.Tag = "GetAccounts";
      var client = new AccountServicePublic.Client(request.ReadProtocol, request.WriteProtocol);
      client.Begin_GetAccounts(null, null, refs);
      yield return worker.Submit(request);
      var response = client.End_GetAccounts(null);
      yield return new Return<List<Account>>(response);
    }
  }
}
