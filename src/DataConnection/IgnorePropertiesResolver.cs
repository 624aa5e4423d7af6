using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;
using System.Reflection;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Leaves out of the JSON the properties with the given names. A name is matched against the
    /// serialized name, so "pWR" drops the property written as "pWR".
    /// </summary>
    public class IgnorePropertiesResolver : DefaultContractResolver
    {
        private readonly HashSet<string> _ignoreProperties;

        public IgnorePropertiesResolver(params string[] propertyNamesToIgnore)
        {
            _ignoreProperties = new HashSet<string>(propertyNamesToIgnore);
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            if (_ignoreProperties.Contains(property.PropertyName))
            {
                property.ShouldSerialize = _ => false;
            }
            return property;
        }
    }
}
