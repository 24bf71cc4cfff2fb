/*
 * Holds a list of items that the randomizers draw from by index, with optional duplicate checks on
 * add and null checks on single items. Items are compared with their own Equals, through the
 * list's default equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelbeVel.Randomise.Api;


namespace WelbeVel.Randomise.Impl
{
	public class Group<T> : IGroup<T>
	{
		private List<T> _list;

		public Group()
		{
			_list = new List<T>();
		}

		/// <summary>
		/// Copies the given elements into a new list, so later changes to the source do not show
		/// here; the items themselves are shared.
		/// </summary>
		public Group(IEnumerable<T> elements)
		{
			_list = new List<T>();
			_list.AddRange(elements);
		}

		public Group(Group<T> collection) : this(collection._list)
		{
		}

		public IEnumerable<T> List
		{
			get { return _list; }
		}

		public int Count
		{
			get { return _list == null ? 0 : _list.Count; }
		}

		public void Clear()
		{
			_list.Clear();
		}

		public T GetElementByIndex(int index)
		{
			// Any index on an empty group is out of range and throws here.
			if (index < 0 || index >= _list.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			if (_list == null || _list.Count <= 0)
			{
				throw new NullReferenceException("_list");
			}

			return _list[index];
		}

		/// <summary>
		/// Returns the stored item equal to obj, which may be a different instance from obj; it
		/// returns default(T) when no item matches and throws when the group is empty.
		/// </summary>
		public T GetElementByObject(T obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			if (_list == null || _list.Count <= 0)
			{
				throw new NullReferenceException("_list");
			}

			foreach (var item in _list)
			{
				if (item.Equals(obj))
				{
					return item;
				}
			}

			return default(T);
		}

		public void Add(T objectToAdd)
		{
			Add(objectToAdd, false);
		}

		public void Add(T objectToAdd, bool checkForDuplicate)
		{
			if (objectToAdd == null)
			{
				throw new ArgumentNullException("objectToAdd");
			}

			if (_list == null)
			{
				throw new NullReferenceException("_list");
			}

			// With the check on, Contains compares with default equality, so an equal item already
			// in the list throws even if it is another instance.
			if (checkForDuplicate && _list.Contains(objectToAdd))
			{
				throw new Exception("This collection allready contains " + objectToAdd);
			}

			_list.Add(objectToAdd);
		}

		public void AddRange(IEnumerable<T> elements)
		{
			if (_list == null)
			{
				throw new NullReferenceException("_list");
			}

			_list.AddRange(elements);
		}

		public void Remove(T objectToRemove)
		{
			if (objectToRemove == null)
			{
				throw new ArgumentNullException("objectToRemove");
			}

			// Removes only the first equal item; a missing item leaves the list unchanged.
			_list.Remove(objectToRemove);
		}
	}
}
