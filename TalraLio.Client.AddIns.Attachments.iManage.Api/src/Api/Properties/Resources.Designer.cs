namespace TalraLio.Client.AddIns.Attachments.iManage.Api.Properties
{
  using System;
  using System.CodeDom.Compiler;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Resources;

  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
  [DebuggerNonUserCode]
  [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Auto created resources")]
  [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1005:Single line comments must begin with single space", Justification = "Auto created resources")]
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names must begin with lower-case letter", Justification = "Auto created resources")]
  internal class Resources
  {
    private static ResourceManager resourceMan;

    private static System.Globalization.CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          ResourceManager temp = new ResourceManager("TalraLio.Client.AddIns.Attachments.iManage.Api.Properties.Resources", typeof(Resources).Assembly);
          resourceMan = temp;
        }

        return resourceMan;
      }
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }

      set
      {
        resourceCulture = value;
      }
    }

    internal static string ConnectionTimeoutError => ResourceManager.GetString("ConnectionTimeoutError", resourceCulture);
  }
}
