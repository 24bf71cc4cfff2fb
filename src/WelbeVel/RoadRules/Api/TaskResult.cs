namespace WelbeVel.RoadRules.Api
{
    /// <summary>
    /// Outcome of one road-rule check, e.g. passing a traffic light.
    /// </summary>
    public enum TaskResult
    {
        Succes,
        Failed
    }
}
