namespace MELRERO.Licensing.Lea
{
    using MELRERO.Licensing.Common;

    /// <summary>
    ///   Encapsulation for an activation key.
    /// </summary>
    /// <remarks>Instances of this type are immutable</remarks>
    public sealed class LeaActivationKey : ActivationKey
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="LeaActivationKey"/> class.
        /// </summary>
        /// <param name="activationKey">
        ///   The activation key in string format.
        /// </param>
        public LeaActivationKey(string activationKey)
            : base(activationKey)
        {
        }
    }
}
