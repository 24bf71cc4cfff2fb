namespace WelbeVel.Randomise.Api
{
    /// <summary>
    /// An indexable set of elements to pick from.
    /// </summary>
    public interface IGroup<T>
    {
        int Count { get; }

        T GetElementByIndex(int index);
    }

    /// <summary>
    /// Picks a random element of one group; with checkForAllreadyGiven it avoids the previous pick.
    /// </summary>
    public interface IRandomizer<T>
    {
        T Get();

        T Get(bool checkForAllreadyGiven);
    }

    /// <summary>
    /// Picks one random element of each of several groups.
    /// </summary>
    public interface IMultiRandomizer<T>
    {
        T[] Get();

        T[] Get(bool checkForAllreadyGiven);
    }
}
