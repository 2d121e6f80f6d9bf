/*
 * Marker attribute with no members that can be put once on a class and is not inherited by
 * subclasses.
 */
namespace TalraLio.Client.Forms.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class SingleInstanceOnlyAttribute : Attribute
    {
        
    }
}
