/*
 * Draws one item from each of several groups per call. Each group gets its own Randomizer, so the
 * no-repeat check in Get(true) compares each group only with its own previous draw.
 */
using System;
using WelbeVel.Randomise.Api;


namespace WelbeVel.Randomise.Impl
{
	public class MultiRandomizer<T> : IMultiRandomizer<T>
	{
		public MultiRandomizer(IGroup<T>[] collections)
		{
			if (collections == null)
			{
				throw new ArgumentNullException("collections");
			}

			if (collections.Length <= 0)
			{
				throw new ArgumentOutOfRangeException("collections");
			}

			int count = collections.Length;

			_listOfRandomizers = new Randomizer<T>[count];

			for (int i = 0; i < count; i++)
			{
				_listOfRandomizers[i] = new Randomizer<T>(collections[i]);
			}
		}

		/// <summary>
		/// The field initializer runs before the constructor body, so the array built there
		/// replaces this null.
		/// </summary>
		private IRandomizer<T>[] _listOfRandomizers = null;

		public IRandomizer<T>[] ListOfRandomizers
		{
			get { return _listOfRandomizers; }
		}

		public T[] Get()
		{
			return Get(false);
		}

		public T[] Get(bool checkForAllreadyGiven)
		{
			int count = _listOfRandomizers.Length;

			T[] givenItems = new T[count];

			// The result keeps the order of the groups given to the constructor; an empty group
			// throws from its Randomizer.
			for (int i = 0; i < count; i++)
			{
				givenItems[i] = _listOfRandomizers[i].Get(checkForAllreadyGiven);
			}

			return givenItems;
		}
	}
}
