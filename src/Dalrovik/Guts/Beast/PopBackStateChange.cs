/*
 * Applies a PTree PopBack at a key path of a named object; the name and path are carried in the
 * pop wire struct shared with the front variant.
 */
using System;
using Dalrovik.Guts.PTree;
using Dalrovik.Guts.Serialization;

namespace Dalrovik.Guts.Beast
{
    public class PopBackStateChange : BaseStateChange
    {
        public PopBackStateChange(String objName, String path)
        {
            PopBack = new Games.PopStateChange(objName, path);
        }

        public override void Apply(PTree.PTree ptree)
        {
            ptree.PopBack(PopBack.KeyPath);
        }
    }
}
