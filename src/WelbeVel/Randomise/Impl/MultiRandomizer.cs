using System;
using WelbeVel.Randomise.Api;


namespace WelbeVel.Randomise.Impl
{
	/// <summary>
	/// Holds one Randomizer per group, in the same order as the array passed in.
	/// </summary>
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

			int counter = collections.Length;

			_listOfRandomizers = new Randomizer<T>[counter];

			for (int i = 0; i < counter; i++)
			{
				IGroup<T> currentCollection = collections[i];
				Randomizer<T> rnd = new Randomizer<T>(currentCollection);
				_listOfRandomizers[i] = rnd;
			}
		}

		private IRandomizer<T>[] _listOfRandomizers = null;

		public IRandomizer<T>[] ListOfRandomizers
		{
			get { return _listOfRandomizers; }
		}

		public T[] Get()
		{
			return Get(false);
		}

		/// <summary>
		/// Returns one pick per group: slot i always comes from group i, so the result length
		/// equals the group count.
		/// </summary>
		public T[] Get(bool checkForAllreadyGiven)
		{
			int counter = _listOfRandomizers.Length;

			T[] givenItems = new T[counter];

			for (int i = 0; i < counter; i++)
			{
				T currentGiven = _listOfRandomizers[i].Get(checkForAllreadyGiven);
				givenItems[i] = currentGiven;
			}

			return givenItems;
		}
	}
}
