using System.Collections.Generic;

namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// Table of string keys and values behind a script hashtable; entries keep the order they
	/// were added in, so GetKey and GetValue index them by position.
	/// </summary>
	public class CEnhancedHashtable
	{
		public string name;
		private List<string> keys = new List<string>();
		private Dictionary<string, string> values = new Dictionary<string, string>();

		public CEnhancedHashtable(string name)
		{
			this.name = name;
		}

		public int Count
		{
			get { return keys.Count; }
		}

		/// <summary>
		/// A key that is already there throws, as Hashtable.Add does.
		/// </summary>
		public void Add(string key, string value)
		{
			values.Add(key, value);
			keys.Add(key);
		}

		public void AddOrUpdate(string key, string value)
		{
			if (!values.ContainsKey(key))
			{
				keys.Add(key);
			}
			values[key] = value;
		}

		/// <summary>
		/// A key that is not there throws.
		/// </summary>
		public string Item(string key)
		{
			return values[key];
		}

		public string GetKey(int index)
		{
			return keys[index];
		}

		public string GetValue(int index)
		{
			return values[keys[index]];
		}

		public bool Contains(string key)
		{
			return values.ContainsKey(key);
		}

		/// <summary>
		/// Returns false when the key was not there.
		/// </summary>
		public bool Remove(string key)
		{
			if (!values.Remove(key))
			{
				return false;
			}
			keys.Remove(key);
			return true;
		}

		public void Clear()
		{
			keys.Clear();
			values.Clear();
		}
	}
}
