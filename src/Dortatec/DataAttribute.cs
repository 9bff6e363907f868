/*
 * A property attribute that records a Type, passed in at construction and read back through
 * DataType.
 */
using Dalrovik.Guts;
using System;
using UnityEngine;


namespace Dortatec
{
	public class DataAttribute : PropertyAttribute 
	{
		private Type		m_dataType;
		
		public DataAttribute(Type		dataType)
		{
			m_dataType = dataType;
		}
		
		public Type DataType
		{
			get{return m_dataType;}
		}
	}
}
