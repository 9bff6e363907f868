using System;
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace Dortatec
{
    /// <summary>
    /// Pairs a client Version with user data kept as raw JSON text (Newtonsoft JRaw), without
    /// parsing it.
    /// </summary>
    public class StoredUserdata
    {
        public Version ClientVersion
        {
            get;
            set;
        }

        public JRaw Userdata
        {
            get;
            set;
        }
    }
}
