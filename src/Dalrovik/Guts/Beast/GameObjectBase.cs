using System.IO;
using System.Text;
using System.Collections.Generic;
using Dalrovik.Guts.Beast.Games;

namespace Dalrovik.Guts.Beast
{
    // base class for gameobjects retrieved through the beast SDK
    public abstract class GameObjectBase
    {
        protected GameObjectBase()
        {
        }

        /// <summary>
        /// The name of the game object as specified on the server from which it was fetched
        /// </summary>
        public string Name {get;set;}
        
        /// <summary>
        /// Replaces this wrapper's state with the contents of the server object.
        /// </summary>
        public abstract void UpdateFrom(GameObject obj);
    }
    
    /// <summary>
    /// GameObject for fetching PTree data from the server
    /// </summary>
    public class PTreeGameObject : GameObjectBase
    {
        /// <summary>
        /// Data starts as a new tree, so it is non-null before the first UpdateFrom.
        /// </summary>
        public PTreeGameObject()
        {
            Data = new Dalrovik.Guts.PTree.PTree();
        }
        
        public Dalrovik.Guts.PTree.PTree Data {get;private set;}
        
        public override void UpdateFrom(GameObject obj)
        {
            // The bytes are parsed here only as JSON text, read with Encoding.Default.
            using (var memstream = new MemoryStream(obj.EncodedPTree))
            {
                using (var tr = new StreamReader(memstream, Encoding.Default))
                {
                    Dalrovik.Guts.PTree.PTree tree = Dalrovik.Guts.PTree.PTree.FromJsonStream(tr);
                    // Data is replaced only after parsing returns. If FromJsonStream throws, the
                    // previous tree stays in place.
                    Data = tree;
                }
            }
        }
    }

    /// <summary>
    /// A container for all objects of the type specified in the template argument
    /// </summary>
    /// <typeparam name="T">A GameObject class that wraps the GameObject server type</typeparam>
    public class ReadOnlyGame<T> : ReadOnlyGameBase where T : GameObjectBase, new()
    {
        public ReadOnlyGame()
        {
            // The objects are keyed by name string.
            Objects = new Dictionary<string, T>();
        }

        /// <summary>
        /// Holds the strongly-typed objects
        /// </summary>
        public Dictionary<string, T> Objects {get;private set;}

        public override void UpdateObject(GameObject obj)
        {
            UpdateObjectDefault(Objects, obj);
        }
    }
}
