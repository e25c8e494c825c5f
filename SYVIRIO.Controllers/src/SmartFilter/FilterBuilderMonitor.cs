namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// Specifies if a filter is being created for the first time, or being edited after it's been created
    /// </summary>
    public enum FilterBuilderMode { New, Edit };

    /// <summary>
    /// Specifies why a filter is being created.
    /// </summary>
    public enum FilterCategory { Custom, Default, RecommendedProducts, RecommendedUpdates, AutomationSchedulerCve, Report, Untyped, Standard = Default, UserCreated = Custom, CustomCompositeFilter = Custom, BRLocal = Default,
        // The schedulers' names: a filter with no category of its own is the user's (NoFilter, SUMCategory: made in the
        // console's update view); Automatic is the one that the CVE scheduler makes for each of its tasks.
        NoFilter = Custom, SUMCategory = Custom, Automatic = AutomationSchedulerCve };
}
