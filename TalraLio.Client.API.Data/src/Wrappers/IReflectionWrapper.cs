/*
 * Three reflection lookups behind an interface: a type's custom attribute, its properties filtered
 * by binding flags, and a property's custom attributes.
 */
using System;
using System.Reflection;

namespace TalraLio.Client.API.Data.Wrappers
{
    public interface IReflectionWrapper
    {
        Attribute GetCustomAttribute(Type type, Type attributeType);
        PropertyInfo[] GetProperties(Type type, BindingFlags bindingFlags);
        object[] GetPropertyCustomAttributes(PropertyInfo propertyInfo, bool inherit);
    }
}
