using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Reads and writes every property under its own member name, as if the model carried no
    /// JsonProperty or JsonIgnore attributes. Transfer files use this so that they do not depend
    /// on the short names the models give their properties for storage.
    /// </summary>
    public class IgnoreJsonAttributesResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.PropertyName = property.UnderlyingName;
            property.Ignored = false;
            return property;
        }
    }
}
