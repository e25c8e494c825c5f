namespace MELRERO.Common.Models
{
    /// <summary>
    /// Keys and addresses of the accounts and CRM servers. The keys are not in the code: they stay placeholders,
    /// as elsewhere in the screens.
    /// </summary>
    public class AppConstants
    {
        public static string AppKey = "YOUR_APP_KEY";
        public static string AppKey_NewDB = "YOUR_APP_KEY";
        public static string Apikey_infusionsoft = "YOUR_API_KEY";
        public static string infusionsoft_apiUrl = "https://app.infusionsoft.example:443/api/xmlrpc";
    }
}
