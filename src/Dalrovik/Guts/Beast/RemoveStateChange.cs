/*
 * Removes each given key path of a named object through PTree.Remove, in constructor order.
 */
using System;
using System.Collections.Generic;
using Dalrovik.Guts.PTree;
using Dalrovik.Guts.Serialization;

namespace Dalrovik.Guts.Beast
{
    public class RemoveStateChange : BaseStateChange
    {
        public RemoveStateChange(String objName, params String[] paths)
        {
            // The params array is copied into a new list; with zero paths the list is empty and
            // Apply does nothing.
            Remove = new Games.RemoveStateChange(objName, new List<String>(paths));
        }

        public override void Apply(PTree.PTree ptree)
        {
            foreach(string keypath in Remove.KeyPaths)
            {
                ptree.Remove(keypath);
            }
        }
    }
}
