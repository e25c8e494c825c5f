namespace MELRERO.Common.Models
{
    /// <summary>
    /// A screen's automatic actions, saved per user as JSON: speak each result, translate as one types.
    /// </summary>
    public class AutoSettings
    {
        public bool AutoPlay { get; set; }
        public bool AutoTranslate { get; set; }
    }
}
