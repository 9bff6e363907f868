/*
 * Game Center version of Social.Person that adds no fields. Only its ToString label differs.
 */
using System;
using Dalrovik.Platform.Social;
using Newtonsoft.Json;
using UnityEngine;

namespace Dalrovik.Platform.GameCenter
{
    public sealed class Person : Social.Person
    {
        public Person() : base()
        {
        }

        public override string ToString() 
        {
            return String.Format ("GameCenter.Person - PersonId: {0} | Alias: {1}", PersonId, Alias);
        }
    }
}
