namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// A state change that is its own wire struct (the subclass fills one field of
    /// Games.StateChange) and that can also be applied to a local copy of the object's tree.
    /// </summary>
    public abstract class BaseStateChange : Games.StateChange
    {
        /// <summary>
        /// Makes the same change to ptree that the server makes to the stored object.
        /// </summary>
        public abstract void Apply(Dalrovik.Guts.PTree.PTree ptree);
    }
}
