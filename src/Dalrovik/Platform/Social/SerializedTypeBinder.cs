/*
 * Maps short names to types for Json.NET type-name handling, using one static dictionary shared by
 * every binder instance. Types are registered under a chosen name or under their simple Name.
 * MakeJsonSerializerSettings returns settings with TypeNameHandling.Auto that route type lookups
 * through a new binder.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Dalrovik.Platform.Social
{
    public class SerializedTypeBinder : SerializationBinder
    {
        static private Dictionary<string, System.Type> BoundTypes = new Dictionary<string, System.Type>();

        static public void RegisterType( System.Type t )
        {
            RegisterType( t.Name, t );
        }

        static public void RegisterType( string name, System.Type t )
        {
            // Uses indexer assignment, so registering a name twice keeps the later type instead of
            // throwing.
            BoundTypes[name] = t;
        }

        static public JsonSerializerSettings MakeJsonSerializerSettings()
        {
            return new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.Auto,
                Binder = new SerializedTypeBinder()
            };
        }

        /// <summary>
        /// assemblyName is ignored and lookup uses typeName alone. A name that was never registered
        /// throws KeyNotFoundException. For example, "fb" resolves only after
        /// FacebookService.RegisterTypes has run.
        /// </summary>
        public override System.Type BindToType( string assemblyName, string typeName )
        {
            return BoundTypes[typeName];
        }
    }
}
