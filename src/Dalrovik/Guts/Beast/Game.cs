/*
 * Keeps a game's objects in a string-keyed dictionary and refreshes them asynchronously. Refresh
 * wraps doRefresh in a MethodRoutine, passes it to ServiceViaBeast and returns it so the caller
 * can wait on it. doRefresh asks GamesService for the named objects of this game's Ref, yields
 * until the request ends, then has FillReadOnlyGame write the result into this instance.
 * UpdateObject hands each object to UpdateObjectDefault along with Objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalrovik.Guts.Beast
{
    public class Game<T> : GameBase where T : GameObjectBase, new()
    {
        public Dictionary<string, T> Objects { get; private set; }

        public Game()
        {
            Objects = new Dictionary<string, T>();
        }

        /// <summary>
        /// Refreshes the object.
        /// This does not mean this the object is re-instantiated!
        /// </summary>
        public Platform.Coroutines.IRoutine Refresh(params string[] objectNames)
        {
            // The names are copied into a new list before the routine is built, so later changes
            // to the caller's array do not affect the request.
            var routine = new Platform.Coroutines.MethodRoutine( doRefresh( new List<string>(objectNames) ) );
            ServiceViaBeast( routine );
            return routine;
        }

        IEnumerator doRefresh( List<string> objectNames )
        {
            // Get the updated objects
            var resp = Beast.GetService<GamesService>().GetGame(Beast.Environment.CurrentCoreClientVersion, Ref, objectNames);
            yield return resp;

            GameServiceAdapterHelpers.FillReadOnlyGame( Beast, this, resp.Return.Value );
        }

        public override void UpdateObject(Dalrovik.Guts.Beast.Games.GameObject obj)
        {
            UpdateObjectDefault(Objects, obj);
        }
    }
}
