/*
 * Applies a PTree PopFront at a key path of a named object; the name and path are carried in the
 * pop wire struct shared with the back variant.
 */
using System;
using Dalrovik.Guts.PTree;
using Dalrovik.Guts.Serialization;

namespace Dalrovik.Guts.Beast
{
    public class PopFrontStateChange : BaseStateChange
    {
        public PopFrontStateChange(String objName, String path)
        {
            PopFront = new Games.PopStateChange(objName, path);
        }

        public override void Apply(PTree.PTree ptree)
        {
            ptree.PopFront(PopFront.KeyPath);
        }
    }
}
