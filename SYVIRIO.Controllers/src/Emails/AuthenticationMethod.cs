namespace SYVIRIO.Controllers.Emails
{
    /// <summary>
    /// The authentication method for outgoing emails.
    /// </summary>
    public enum AuthenticationMethod
    {
        /// <summary>
        /// How the outgoing mail connection authenticates.
        /// </summary>
        None,
        UseComputerAccountOfSiteServer,
        SpecifyAnAccount,
        Take_the_From_address_account
    }
}
