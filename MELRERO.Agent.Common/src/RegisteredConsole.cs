namespace MELRERO.Agent.Common
{
    /// <summary>Represents a console registered for a company.</summary>
    public sealed class RegisteredConsole
    {
    }
}
