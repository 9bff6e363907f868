/*
 * Removes one or more key paths of a named object through PTree.RemoveSafe and stores them in the
 * safe-remove wire struct.
 */
using System;
using System.Collections.Generic;
using Dalrovik.Guts.PTree;
using Dalrovik.Guts.Serialization;

namespace Dalrovik.Guts.Beast
{
    public class RemoveSafeStateChange : BaseStateChange
    {
        public RemoveSafeStateChange(String objName, params String[] paths)
        {
            RemoveSafe = new Games.RemoveSafeStateChange(objName, new List<String>(paths));
        }

        public override void Apply(PTree.PTree ptree)
        {
            // Paths are removed in the order given to the constructor.
            foreach(string keypath in RemoveSafe.KeyPaths)
            {
                ptree.RemoveSafe(keypath);
            }
        }
    }
}
