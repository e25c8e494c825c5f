namespace MELRERO.Common.Models
{
    /// <summary>
    /// A language the screens offer: Name is its recognizer code (e.g. "en_US"), Title what the lists show.
    /// </summary>
    public class Language
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string ImageURI { get; set; }
        public string SmallImageURI { get; set; }
    }
}
