/*
 * Declares the profiles service contract: a fixed "profiles" id, an install hook that registers
 * the concrete implementation's factory under that id, and abstract operations. Each operation
 * returns an IReturnRoutine that yields its result, rather than returning the result directly.
 */
using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Guts.Beast.Profiles;
using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Internal;
using System.Collections.Generic;

namespace Dalrovik.Guts.Beast {

  public abstract class ProfilesService : Service {
    protected ProfilesService() {}

    //-------------------------
    // Service executables
    public static string Id() { return "profiles"; }
    /// <summary>
    /// Delegates to the static Id so that an instance reports the same id it was installed under.
    /// </summary>
    public string GetId() { return Id(); }

    public static void Install(ServiceRegistry registry) {
      // Hands the registry the factory ProfilesServiceImpl.Create rather than an instance, under
      // the same id that GetId reports.
      registry.InstallService(Id(), ProfilesServiceImpl.Create);
    }


    //-------------------------
    // Service API
    public abstract IReturnRoutine<SessionResponse> Authenticate(List<AccountRefLoggedIn> auth, ProfileRef profile, string authToken);
    public abstract IReturnRoutine<List<Profile>> GetLinkedProfiles(List<AccountRef> accountRefs);
    public abstract IReturnRoutine<SessionResponse> NewProfile(List<AccountRefLoggedIn> auth, NewProfileRequest request);
    public abstract IReturnRoutine<SessionResponse> StartProfile(List<AccountRefLoggedIn> auth, StartProfileRequest request);
    public abstract IReturnRoutine<ListProfilesResponse> ScanProfiles(int limit, byte[] pageCursor, ServiceObjectRef refTemplate);

  }

}
