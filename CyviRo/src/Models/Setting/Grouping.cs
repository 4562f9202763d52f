/*
 * Builds an ObservableCollection tagged with a Key, copying the given items in order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CyviRo.Models.Setting
{
	public class Grouping<K, T> : ObservableCollection<T>
	{
		public K Key { get; private set; }
		public IEnumerable<T> DanhBas { get; private set; }
		public Grouping(K key, IEnumerable<T> items)
		{
			Key = key;
			foreach (var item in items)
			{
				this.Items.Add(item);
			}
			// DanhBas refers to the same inner list as Items, not a copy, so later changes to the
			// collection show through it.
			DanhBas = this.Items;
		}
	}
}
