using System;
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Games;
using Dalrovik.Guts.Beast.Profiles;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// Pages through the games on the server: each page scans up to pageSize profiles that hold a
    /// game ref, then loads those profiles' games in one request.
    ///
    /// Usage: call <see cref="NextPage"/>, wait for it, and call it again for the next page; it
    /// returns null once the last page has been asked for. A page may hold no games.
    /// </summary>
    /// <typeparam name="ROG">The <see cref="ReadOnlyGameBase"/> type to fill.</typeparam>
    public class GamesScanner<ROG>
        : BeastContainer
        where ROG : ReadOnlyGameBase, new()
    {
        int pageSize;
        List<string> objectNames = new List<string>();

        /// <summary>
        /// Set once a scan returns no cursor.
        /// </summary>
        bool finished;
        /// <summary>
        /// Null for the first page; afterwards the cursor the profiles service gave for the next.
        /// </summary>
        byte[] nextPageCursor;

        internal GamesScanner(int pageSize, params string[] objectNames)
        {
            if (pageSize <= 0 || pageSize > profilesConstants.MaxProfilesPerListRequest)
            {
                throw new ArgumentException(string.Format("pageSize must be between 1 and {0}", profilesConstants.MaxProfilesPerListRequest));
            }
            this.pageSize = pageSize;
            this.objectNames.AddRange(objectNames);
        }

        /// <summary>
        /// Gets the next page of games, or null when the scan is over.
        /// </summary>
        public IReturnRoutine<List<ROG>> NextPage()
        {
            if (finished)
            {
                return null;
            }
            var routine = new MethodRoutine<List<ROG>>(doNextPage());
            ServiceViaBeast(routine);
            return routine;
        }

        IEnumerator doNextPage()
        {
            // Only profiles holding a ref to a game ("games"/"g") are scanned.
            var refTemplate = new ServiceObjectRef(GamesService.Id(), gamesConstants.GameServiceObjectReferenceTag, string.Empty);
            var profilesRoutine = Beast.GetService<ProfilesService>().ScanProfiles(pageSize, nextPageCursor, refTemplate);
            yield return profilesRoutine;

            var page = profilesRoutine.Return.Value;
            nextPageCursor = page.NextPageCursor;
            if (nextPageCursor == null)
            {
                finished = true;
            }

            var profileRefs = new List<ProfileRef>();
            foreach (var profile in page.Profiles)
            {
                profileRefs.Add(profile.Ref);
            }

            var games = new List<ROG>();
            if (profileRefs.Count > 0)
            {
                var gamesRoutine = Beast.GetService<GamesService>().GetGamesFromProfiles(Beast.Environment.CurrentCoreClientVersion, profileRefs, objectNames);
                yield return gamesRoutine;
                foreach (var gameData in gamesRoutine.Return.Value)
                {
                    var game = new ROG();
                    GameServiceAdapterHelpers.FillReadOnlyGame(Beast, game, gameData);
                    games.Add(game);
                }
            }

            yield return new Return<List<ROG>>(games);
        }
    }
}
