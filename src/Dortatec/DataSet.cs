/*
 * A Data entry that holds a list of further Data entries, exposed through Items.
 */
using System.Collections.Generic;

namespace Dortatec
{
	public class DataSet : Data 
	{
		public List<Data> items = new List<Data>();
		
		public List<Data> Items
		{
			get { return items; }
		}
	}
}
