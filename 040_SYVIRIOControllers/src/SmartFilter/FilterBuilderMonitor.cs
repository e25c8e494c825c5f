namespace SYVIRIO.Controllers.SmartFilter
{
    /// <summary>
    /// Specifies if a filter is being created for the first time, or being edited after it's been created
    /// </summary>
    public enum FilterBuilderMode { New, Edit };

    /// <summary>
    /// Specifies why a filter is being created.
    /// </summary>
    public enum FilterCategory { Custom, Default, RecommendedProducts, RecommendedUpdates, AutomationSchedulerCve, Report, Untyped, Standard = Default, UserCreated = Custom, CustomCompositeFilter = Custom, BRLocal = Default };
}
