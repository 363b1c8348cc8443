using System;
using System.IO;
using System.Reflection;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Fixed names and paths of the program.
    /// </summary>
    public static class ConstValue
    {
        /// <summary>
        /// The temporary gamma file the chip library writes, in the user's temp folder.
        /// </summary>
        public static readonly string TEMP_GAMMA_FILE = Path.Combine(Path.GetTempPath(), "TempGamma.dat");

        /// <summary>
        /// The program's settings folder beside it, ending with a separator.
        /// </summary>
        public static readonly string CONFIG_FOLDER = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config") + Path.DirectorySeparatorChar;

        /// <summary>
        /// 程序配置文件
        /// </summary>
        public static readonly string APPLICATION_CONFIG_FILE = CONFIG_FOLDER + "ProgramConfig.xml";

        /// <summary>
        /// 自定义指令文件夹
        /// </summary>
        public static readonly string User_Defined = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "User_Defined");

        public static readonly string _productName = Assembly.GetExecutingAssembly().GetName().Name;

        public static readonly string _productVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }
}
