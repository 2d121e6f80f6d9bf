using System.Diagnostics.CodeAnalysis;
using TalraLio.NetCommon;

[assembly: AssemblyBuildNumberType("57495B291A82CF00A9972B008C8D9FC8E004A1E6")]
