namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
    /// <summary>
    ///     A job that hands back a result of type <typeparamref name="TE"/>
    /// </summary>
    public interface IJobObjectResult<TE> : IJobObject
    {
        TE Result { get; set; }
    }
}
