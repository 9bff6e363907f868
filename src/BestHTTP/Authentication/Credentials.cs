using System;

namespace BestHTTP.Authentication
{
    /// <summary>
	/// Stores user credentials. Currently no proxy authorization supported only for requests.
	/// </summary>
	public sealed class Credentials
	{
		/// <summary>
		/// With no type given, the type is set to AuthenticationTypes.Unknown.
		/// </summary>
		public Credentials(string userName, string password) : this(AuthenticationTypes.Unknown, userName, password)
		{
		}

        /// <summary>
        /// All values are set only here and cannot change afterwards.
        /// </summary>
        public Credentials(AuthenticationTypes type, string userName, string password)
		{
            this.Type = type;
			this.UserName = userName;
			this.Password = password;
		}

		/// <summary>
		/// Type of the authentication. For example NTLM.
		/// </summary>
		public AuthenticationTypes Type { get; private set; }

		/// <summary>
		/// UserName that the server will used to authenticate the user.
		/// </summary>
		public string UserName { get; private set; }

		/// <summary>
		/// Password that the server will user to authenticate the user.
		/// </summary>
		public string Password { get; private set; }
	}
}
