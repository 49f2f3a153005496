using System.Reflection;
using System.Runtime.InteropServices;

// 有关程序集的常规信息通过下列属性集控制。
// Application.ProductName 取自 AssemblyProduct，它是开机自动运行的注册表值名。
[assembly: AssemblyTitle("SNTPTime")]
[assembly: AssemblyDescription("北京时间电脑自动校时器")]
[assembly: AssemblyCompany("Prirevik")]
[assembly: AssemblyProduct("SNTPTime")]
[assembly: AssemblyCopyright("Copyright © Prirevik")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("3.0.0.0")]
[assembly: AssemblyFileVersion("3.0.0.0")]
