/*
 * Holds a cached photo's raw image bytes with the person and provider they belong to, and decodes
 * them into a Unity texture on request.
 */
using UnityEngine;

namespace Dalrovik.Platform.Social
{
	internal class Photo
	{
		public string ProviderId { get; internal set; }
		
		public string PersonId { get; internal set; }
		
		public byte[] Data { get; internal set; }
		
		internal Photo(string personId, string providerId, byte[] data)
		{
			ProviderId = providerId;
			PersonId = personId;
			Data = data;
		}
		
		public Texture2D ToTexture()
		{
			// LoadImage replaces the initial 16x16 size with the decoded image's dimensions.
			var texture = new Texture2D(16, 16);
			texture.LoadImage(Data);
			return texture;
		}
		
		public override string ToString()
		{
			return string.Format("Social.Photo - ProviderId: {0} | PersonId: {1} | Raw Data Length: {2}", ProviderId, PersonId, Data.Length);
		}
	}
}
