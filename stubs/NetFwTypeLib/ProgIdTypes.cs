// Stand-in for COM's ProgID lookup where there is no COM (Mono): finds the stand-in classes of stubs/ by their [ProgId].
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    /// <summary>
    /// Finds the type of a ProgID: COM's where there is COM, else the class here carrying that [ProgId].
    /// </summary>
    public static class ProgIdTypes
    {
        public static Type GetTypeFromProgID(string progId)
        {
            Type type = null;
            try
            {
                type = Type.GetTypeFromProgID(progId);
            }
            catch (NotImplementedException)
            {
                // Mono has no COM.
            }
            return type ?? Assembly.GetExecutingAssembly().GetTypes()
                .FirstOrDefault(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == progId);
        }
    }
}
