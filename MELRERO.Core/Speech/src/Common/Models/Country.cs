namespace MELRERO.Common.Models
{
    /// <summary>
    /// A country of the interpreting phone's list, with its dialling code (e.g. "+44").
    /// </summary>
    public class Country
    {
        public string Name { get; set; }
        public string SmallImageURI { get; set; }
        public string code { get; set; }
    }
}
