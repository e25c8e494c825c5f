/*
 * An answer's status code and body.
 */
namespace Dalrotia.Acp
{
    public class Response
    {
        public int Status { get; set; }
        public object Body { get; set; }
        /// <summary>
        /// True only for 200 to 299.
        /// </summary>
        public bool IsSuccess => Status >= 200 && Status < 300;
    }
}
