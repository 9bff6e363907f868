/*
 * Google Play Games version of Social.Person that adds no fields. Only its ToString label differs.
 */
using System;
using Dalrovik.Platform.Social;

namespace Dalrovik.Platform.GoogleGame
{
    public sealed class Person : Social.Person
    {
        public Person() : base()
        {
        }

        public override string ToString() 
        {
            return String.Format ("GoogleGame.Person - PersonId: {0} | Alias: {1}", PersonId, Alias);
        }
    }
}
