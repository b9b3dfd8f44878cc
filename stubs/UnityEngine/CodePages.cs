// Stand-in for the code pages Unity's runtime carries (Windows-1252 and others), which .NET registers on demand; ExcelDataReader and NPOI read with them.
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    internal static partial class CodePages
    {
        [ModuleInitializer]
        internal static void Register()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
    }
}
