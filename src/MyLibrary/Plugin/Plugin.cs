/*
 * Extension that turns a JSON string into a T by matching property names with
 * JavaScriptSerializer.
 */
using System.Web.Script.Serialization;

namespace MyLibrary.Plugin
{
    public static class Plugin
    {
        /// <summary>Reads JSON into a T.</summary>
        public static T GetDeserializeData<T>(this string json)
        {
            return new JavaScriptSerializer().Deserialize<T>(json);
        }
    }
}
