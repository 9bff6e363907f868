/*
 * Wraps an int stored in PlayerPrefs under a key, loading it when constructed and writing it back
 * only when it changed. Each instance registers in a static list, so ResetAll can wipe PlayerPrefs
 * and reload every default, and SaveAll can write every dirty value and then commit PlayerPrefs to
 * disk.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dortatec
{
	public class SerializableInt
	{
		private static List<SerializableInt> mAllInts = new List<SerializableInt>();
		
		public SerializableInt(string key, int startingValue)
		{
			mKey = key;
			mDefaultValue = startingValue;
			Load();
			
			mAllInts.Add(this);
		}
		
		private void Save()
		{
			if (mDirty)
			{
				// Writes only if the value changed since the last load or save.
				PlayerPrefs.SetInt(mKey, mValue);
				mDirty = false;
			}
		}
	
		private void Load()
		{
			mValue = PlayerPrefs.GetInt(mKey, mDefaultValue);
			mDirty = false;
		}
		
		~SerializableInt()
		{
			Save();
		}
		
		public void Delete()
		{
			PlayerPrefs.DeleteKey(mKey);
			Load();
		}
		
		public static void ResetAll()
		{
			PlayerPrefs.DeleteAll();
			foreach (SerializableInt sint in mAllInts)
			{
				sint.Load();
			}
		}
		
		public static void SaveAll()
		{
			foreach (SerializableInt sint in mAllInts)
			{
				sint.Save();
			}
			PlayerPrefs.Save();
		}
		
		private int mValue;
		private int mDefaultValue;
		
		private string mKey;
		
		private bool mDirty;
		
		public int value
		{	
			get { return mValue; }
			set 
			{ 
				// Setting the same value does not mark it dirty.
				if (mValue != value)
				{
					mValue = value; 
					mDirty = true;
				}
			}
		}
				
		public static int operator+ (SerializableInt sInt, int other) 
		{
			return sInt.value + other;
		}
		
		public static int operator+ (int other, SerializableInt sInt) 
		{
			return sInt.value + other;
		}
		
		public static int operator+ (SerializableInt sInt1, SerializableInt sInt2) 
		{
			return sInt1.value + sInt2.value;
		}
		
		/// <summary>
		/// ++ and -- change the wrapped value in place and return the same instance.
		/// </summary>
		public static SerializableInt operator++(SerializableInt sInt) 
		{
			sInt.value++;
			return sInt;
		}
		
		public static SerializableInt operator--(SerializableInt sInt) 
		{
			sInt.value--;
			return sInt;
		}
		
		public static implicit operator int(SerializableInt sInt) 
		{
			return sInt.value;
		}
	}
}
