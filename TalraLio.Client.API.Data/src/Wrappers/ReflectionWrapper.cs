/*
 * Each method passes its arguments to the matching System.Reflection call and returns the result
 * as is, so the metadata provider can be given another IReflectionWrapper.
 */
using System;
using System.Reflection;

namespace TalraLio.Client.API.Data.Wrappers
{
    /// <summary>
    /// The reflection calls the entity metadata provider makes, behind <see cref="IReflectionWrapper"/>.
    /// </summary>
    public class ReflectionWrapper : IReflectionWrapper
    {
        public Attribute GetCustomAttribute(Type type, Type attributeType)
        {
            // Null when the type has no such attribute.
            return Attribute.GetCustomAttribute(type, attributeType);
        }

        public PropertyInfo[] GetProperties(Type type, BindingFlags bindingFlags)
        {
            return type.GetProperties(bindingFlags);
        }

        public object[] GetPropertyCustomAttributes(PropertyInfo propertyInfo, bool inherit)
        {
            return propertyInfo.GetCustomAttributes(inherit);
        }
    }
}
