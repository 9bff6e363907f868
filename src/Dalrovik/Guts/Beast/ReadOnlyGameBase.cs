using System;
using System.Collections.Generic;
using Dalrovik.Guts.Beast.Games;
using Dalrovik.Guts.Beast.Profiles;

namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// A game as fetched from the server, without a session: what GameServiceAdapterHelpers fills
    /// from a Games.Game. Subclasses keep the game objects in their own typed form.
    /// </summary>
    public abstract class ReadOnlyGameBase : BeastContainer
    {
        public GameRef Ref { get; protected internal set; }

        public ProfileRef ProfileRef { get; protected internal set; }

        public string DisplayName { get; protected internal set; }

        public DateTime LastPlayedUtc { get; protected internal set; }

        /// <summary>
        /// Takes in one game object sent by the server.
        /// </summary>
        public abstract void UpdateObject(GameObject obj);

        /// <summary>
        /// Updates objects[obj.Name] from obj, first adding a new T of that name when there is none,
        /// so an object already handed out is updated in place.
        /// </summary>
        protected void UpdateObjectDefault<T>(Dictionary<string, T> objects, GameObject obj) where T : GameObjectBase, new()
        {
            T target;
            if (!objects.TryGetValue(obj.Name, out target))
            {
                target = new T();
                target.Name = obj.Name;
                objects[obj.Name] = target;
            }
            target.UpdateFrom(obj);
        }
    }
}
