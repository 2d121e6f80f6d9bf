/*
 * Empty marker attribute that can only be placed on properties.
 */
using System;

namespace TalraLio.Client.API.Model.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreOnSyncUpdateAttribute : Attribute
    {
    }
}
