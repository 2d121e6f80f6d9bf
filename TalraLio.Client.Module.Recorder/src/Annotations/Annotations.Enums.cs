using System;

namespace TalraLio.Client.Module.Recorder.Annotations
{
    /// <summary>
    /// Condition that an assertion method checks on its argument.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>The argument must be true.</summary>
        IS_TRUE = 0,

        /// <summary>The argument must be false.</summary>
        IS_FALSE = 1,

        /// <summary>The argument must be null.</summary>
        IS_NULL = 2,

        /// <summary>The argument must not be null.</summary>
        IS_NOT_NULL = 3
    }

    /// <summary>
    /// A flags enum in which UpdatedContent includes ModifyExistingContent, so checking that flag
    /// matches both values.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>Method does not use or modify content of the collection.</summary>
        None = 0,

        /// <summary>Method only reads content of the collection but does not modify it.</summary>
        Read = 1,

        /// <summary>Method can change content of the collection but does not add new elements.</summary>
        ModifyExistingContent = 2,

        /// <summary>Method can add new elements to the collection.</summary>
        UpdatedContent = ModifyExistingContent | 4
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default is defined before its parts but is still the value 7, which is Access, Assign
        /// and InstantiatedWithFixedConstructorSignature combined.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>The entity is read or called.</summary>
        Access = 1,

        /// <summary>The entity is written to.</summary>
        Assign = 2,

        /// <summary>The type is created through a constructor with a known signature.</summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>The type is created without a known constructor signature.</summary>
        InstantiatedNoFixedConstructorSignature = 8
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default is the same value as Itself, which is 1.
        /// </summary>
        Default = Itself,
        Itself = 1,

        /// <summary>Members of entity marked with attribute are considered used.</summary>
        Members = 2,

        /// <summary> Inherited entities are considered used. </summary>
        WithMembers = Itself | Members
    }
}
