/*
 * Facebook version of Social.Person that adds first and last names from JSON keys "3" and "4",
 * after the base class's "1" and "2". Json.NET fills the private setters through the JsonProperty
 * attributes.
 */
using Dalrovik.Platform.Social;
using Newtonsoft.Json;

namespace Dalrovik.Platform.Facebook
{
    public sealed class Person : Social.Person 
    {
        public Person() : base()
        {
        }

        [JsonProperty("3")]
        public string FirstName { get; private set; }

        [JsonProperty("4")]
        public string LastName { get; private set; }

        public override string ToString() 
        {
            return string.Format ("Facebook.Person - ID: {0} | Alias: {1} | First: {2} | Last: {3}", PersonId, Alias, FirstName, LastName);
        }
    }
}
