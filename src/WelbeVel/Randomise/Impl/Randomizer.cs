/*
 * Picks random items from a group by index and can steer away from the index returned by the
 * previous call. Each instance keeps its own generator and remembers its last index, which
 * Get(true) compares new draws against.
 */
using System;
using System.Linq;
using WelbeVel.Randomise.Api;


namespace WelbeVel.Randomise.Impl
{
	public class Randomizer<T> : IRandomizer<T>
	{
		private const int MIN = 0;
		private const int SEARCH_DEPTH = 10;

		private IGroup<T> _collection;

		public Randomizer(IGroup<T> collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			// Seeds come from one shared generator, so randomizers made within the same clock tick
			// still draw independently.
			int seed = _seeds.Next();
			_random = new Random(seed);
			_collection = collection;
		}

		private Random _random;
		private static readonly Random _seeds = new Random();

		public IGroup<T> Collection
		{
			get { return _collection; }
		}

		/// <summary>
		/// Starts at 0, so the first Get(true) also steers away from index 0.
		/// </summary>
		private int _lastIndex;
		public int LastIndex { get { return _lastIndex; } }

		public T Get()
		{
			return Get(false);
		}

		public T Get(bool checkForAllreadyGiven)
		{
			if (_collection == null)
			{
				throw new NullReferenceException("_collection");
			}

			if (_collection.Count <= 0)
			{
				throw new IndexOutOfRangeException("_collection.Count");
			}

			bool searchNewInt = true;
			int count = _collection.Count;
			int index = _random.Next(count);
			int safetyCounter = 0;

			// Redraws while the index equals the last one, for at most eleven passes; the last
			// redraw goes unchecked, so a one-item group still returns its only item.
			if (checkForAllreadyGiven)
			{
				do
				{
					if (index == _lastIndex)
					{
						searchNewInt = true;
						index = _random.Next(count);
					}
					else
					{
						searchNewInt = false;
					}

					safetyCounter++;

					if (safetyCounter > SEARCH_DEPTH)
					{
						searchNewInt = false;
					}
				} while (searchNewInt);
			}

			// Stored whether or not the check ran, so Get() also moves the point that Get(true)
			// avoids.
			_lastIndex = index;

			return _collection.GetElementByIndex(index);
		}
	}
}
