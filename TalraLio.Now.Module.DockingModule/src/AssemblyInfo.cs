using System.Runtime.InteropServices;
using TalraLio.NetCommon;


[assembly: ComVisible(false)]

[assembly: AssemblyBuildNumberType("NET_VANILLA")]
