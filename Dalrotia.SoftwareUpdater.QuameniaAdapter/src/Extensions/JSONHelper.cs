/*
 * Extension methods that turn any object into a JSON string using JavaScriptSerializer, with an
 * overload that replaces the serializer's recursion limit with a depth the caller gives.
 */
using System.Web.Script.Serialization;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Extensions
{
    public static class JSONHelper
    {
        public static string ToJSON(this object obj)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(obj);
        }

        public static string ToJSON(this object obj, int recursionDepth)
        {
            var ToSerialised = new JavaScriptSerializer { RecursionLimit = recursionDepth };
            return ToSerialised.Serialize(obj);
        }
    }
}
