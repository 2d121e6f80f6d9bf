namespace TalraLio.Client.Module.Recorder.Annotations {
  using System;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// Indicates that the value of the marked element could be <c>null</c> sometimes,
  /// so checking for <c>null</c> is required before its usage.
  /// <example><code>
  /// [CanBeNull] Object Test() { return null; }
  /// void UseTest() {
  ///   if (Test() == null) {
  ///     [!] Debug.Print(Test().ToString());
  ///   }
  /// }
  /// </code></example>
  /// </summary>
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Delegate)]
  [Conditional("JETBRAINS_ANNOTATIONS")]
  public sealed class CanBeNullAttribute : Attribute { }

  /// <summary>
  /// Indicates that the value of the marked element could <b>never</b> be <c>null</c>,
  /// so checking for <c>null</c> is redundant.
  /// <example><code>
  /// [NotNull] public Object Test() { return null; }
  /// </code></example>
  /// </summary>
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Delegate)]
  [Conditional("JETBRAINS_ANNOTATIONS")]
  public sealed class NotNullAttribute : Attribute { }

  /// <summary>
  /// Indicates that the marked method builds string by format pattern and (optional) arguments.
  /// Parameter, which contains format string, should be given in constructor. The format string
  /// should be in <see cref="string.Format(string,object[])"/>-like form
  /// <example><code>
  /// [StringFormatMethod("message")]
  /// void ShowError(string message, params object[] args) { /* do something */ }
  /// void Foo() {
  ///   ShowError("Failed: {0}"); // Warning: Non-existing argument in format string
  /// }
  /// </code></example>
  /// </summary>
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Delegate)]
  [Conditional("JETBRAINS_ANNOTATIONS")]
  public sealed class StringFormatMethodAttribute : Attribute {
    /// <param name="formatParameterName">
    /// Specifies which parameter of an annotated method should be treated as format-string.
    /// Use Nameof(parameter) C# operator to get the value.
    /// </param>
    public StringFormatMethodAttribute([NotNull] string formatParameterName) {
      // There is no null check here. The [NotNull] on the parameter is only a hint, so a null
      // argument is stored as is.
      FormatParameterName = formatParameterName;
    }

    /// <summary>
    /// The setter is private and only the constructor assigns it, so the value stays fixed once the
    /// attribute is built.
    /// </summary>
    [NotNull]
    public string FormatParameterName { get; private set; }
  }

  /// <summary>
  /// For a parameter that is expected to be one of the limited set of values.
  /// Specify field names of the containing class as arguments.
  /// </summary>
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property)]
  [Conditional("JETBRAINS_ANNOTATIONS")]
  public sealed class ValueProviderAttribute : Attribute {
    public ValueProviderAttribute([NotNull] string name) {
      // The name is stored without validation, even when it is null or empty.
      Name = name;
    }

    [NotNull]
    public string Name { get; private set; }
  }

  /// <summary>
  /// Like every attribute here, this is marked Conditional, so the compiler drops its usages from
  /// the built assembly unless JETBRAINS_ANNOTATIONS is defined. It only guides analysis of the
  /// source and cannot be found by reflection at runtime.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  [Conditional("JETBRAINS_ANNOTATIONS")]
  public sealed class InvokerParameterNameAttribute : Attribute { }

  /// <summary>
  /// Indicates that the marked symbol should be localized or should not.
  /// <example><code>
  ///[LocalizationRequired(true)]
  ///public class Foo {
  ///  private string str = "my string"; // Warning: Localizable string
  ///}
  ///</code></example>
  /// </summary>
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  [AttributeUsage(AttributeTargets.All)]
  [Conditional("JETBRAINS_ANNOTATIONS")]
  public sealed class LocalizationRequiredAttribute : Attribute {
    /// <summary>
    /// The parameterless form chains to true, so a bare [LocalizationRequired] means the same as
    /// [LocalizationRequired(true)].
    /// </summary>
    public LocalizationRequiredAttribute() : this(true) { }
    public LocalizationRequiredAttribute(bool required) {
      Required = required;
    }

    /// <summary>
    /// This holds whatever the constructor was given, with true as the default through the
    /// parameterless overload.
    /// </summary>
    public bool Required { get; private set; }
  }

  /// <summary>
  /// Indicates that the marked type is meant to be applicable for equality comparison using '==' operator.
  /// </summary>
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
  [Conditional("JETBRAINS_ANNOTATIONS")]
  public sealed class CannotApplyEqualityOperatorAttribute : Attribute { }

  /// <summary>
  /// When applied to a target attribute, specifies a requirement for any type marked
  /// with the target attribute to implement either the specified interface or a subclass
  /// of the specified class.
  /// </summary>
  /// <remarks>
  /// Useful for compile-time diagnostics of improper attribute usages.
  /// </remarks>
  /// <example>
  /// <code>
  /// [BaseTypeRequired(typeof(IComponent)] // Specify requirement
  /// public sealed class ComponentAttribute : Attribute { }
  /// 
  /// [Component]  // ComponentAttribute requires implementing IComponent interface
  /// public sealed class MyComponent : IComponent { }
  /// </code>
  /// </example>
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  [Conditional("JETBRAINS_ANNOTATIONS")]
  public sealed class BaseTypeRequiredAttribute : Attribute {
    public BaseTypeRequiredAttribute([NotNull] Type baseType) {
      // The type is stored without checking it. The requirement it expresses is never enforced at
      // runtime.
      BaseType = baseType;
    }

    [NotNull]
    public Type BaseType { get; private set; }
  }
}
