// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
namespace UnityEngine
{
	/// <summary>An image asset shown by UI Images; an opaque handle here.</summary>
	public sealed class Sprite : Object
	{
	}

	/// <summary>A texture; LoadImage keeps the encoded bytes.</summary>
	public class Texture2D : Object
	{
		[System.NonSerialized]
		byte[] m_data;

		/// <summary>Makes an empty texture of the given size.</summary>
		public Texture2D(int width, int height)
		{
		}

		/// <summary>Keeps the PNG or JPG bytes; true.</summary>
		public bool LoadImage(byte[] data)
		{
			m_data = data;
			return true;
		}
	}

	/// <summary>A text file asset.</summary>
	public class TextAsset : Object
	{
		readonly string m_text;

		/// <summary>Makes a text asset holding text (as newer Unity allows).</summary>
		public TextAsset(string text)
		{
			m_text = text ?? "";
		}

		/// <summary>The file's text.</summary>
		public string text
		{
			get { return m_text; }
		}

		/// <summary>The file's text, as Unity's TextAsset.ToString gives it.</summary>
		public override string ToString()
		{
			return m_text;
		}
	}
}
