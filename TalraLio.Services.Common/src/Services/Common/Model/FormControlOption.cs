using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a FormControlOption.
    /// </summary>
    [DataContract]
    public class FormControlOption
    {
        /// <summary>
        /// Gets or sets the guid.
        /// </summary>
        /// <value>
        /// The guid.
        /// </value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the form control id.
        /// </summary>
        /// <value>
        /// The form control id.
        /// </value>
        [DataMember]
        public Guid FormControlId { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        [DataMember]
        public int Order { get; set; }

        /// <summary>
        /// Equalses the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality is by value over all four members, so two options from different loads
            // compare equal when their fields match. A non-option or null always gives false.
            var control = obj as FormControlOption;
            return control != null &&
                   Id == control.Id &&
                   EqualityComparer<Guid?>.Default.Equals(FormControlId, control.FormControlId) &&
                   Value == control.Value &&
                   Order == control.Order;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes exactly the members Equals compares, so equal options land in the same
            // bucket. Changing one method without the other breaks HashSet and Dictionary lookups.
            var hashCode = 589263024;
            // The multiplications wrap silently on overflow, which is intended, since this builds
            // unchecked by default. A null Id or Value hashes to 0 and does not throw.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Id);
            // FormControlId is a non-null Guid boxed as Guid?, so it always hashes the Guid value.
            hashCode = hashCode * -1521134295 + EqualityComparer<Guid?>.Default.GetHashCode(FormControlId);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Value);
            // Order is mutable. Changing it while the option sits in a hash set makes it
            // impossible to find.
            hashCode = hashCode * -1521134295 + Order.GetHashCode();
            return hashCode;
        }
    }
}
