/*
 * Obtains a gamma lookup table from a native library and logs a sample run. RunTest fills a
 * DataConfig with fixed values, writes each input to TestLog, calls GetGammaTable, and logs either
 * the table at sixteen values per line or a failure line. GetGammaTable sizes the output array
 * from the input source bit width, passes it with the config to GammaTable and treats a return of
 * 0 as success.
 */
using System;

using System.Text;

using System.Runtime.InteropServices;

using Gamma.Log;

namespace Gamma
{
    public class GainGammaTable
    {
        /// <summary>
        /// A failure to load the library or find an entry point surfaces as an exception at the
        /// first call, which GetGammaTable catches.
        /// </summary>
        [DllImport("GammaOpt0201_DLL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int GammaTable(int[] data_output, ref DataConfig config_seted);

        [DllImport("GammaOpt0201_DLL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int GetModelDLLVersion();

        public void RunTest()
        {
            int[] table;
            DataConfig config = new DataConfig();
            config.gamma = 2.8;
            config.input_source_bit = 8;
            config.data_path_bit_depth = 18;
            config.panel_bit_depth = 13;
            config.lumratio = 1.0;
            config.lowgray_set = 0.0625;
            // Evaluates to 6656.
            config.gamma_max = 13 * 512;
            config.precision_gray = 0;
            config.low_effect = 1;
            config.new_data_path_process = 0;

            TestLog.LogText("输入gamma值: " + config.gamma.ToString());
            TestLog.LogText("输入源位宽: " + config.input_source_bit.ToString());
            TestLog.LogText("接收卡位宽: " + config.data_path_bit_depth.ToString());
            TestLog.LogText("屏体位宽: " + config.panel_bit_depth.ToString());
            TestLog.LogText("亮度衰减系数: " + config.lumratio.ToString());
            TestLog.LogText("拉杆设置低灰斜率系数: " + config.lowgray_set.ToString());
            TestLog.LogText("gamma_max: " + config.gamma_max.ToString());
            TestLog.LogText("精细灰度开关(1——开，0——关): " + config.precision_gray.ToString());
            TestLog.LogText("屏体高低有效开关(1——低有效，0——高有效): " + config.low_effect.ToString());
            TestLog.LogText("新数据链路处理开关(1——新链路，0——旧链路): " + config.new_data_path_process.ToString());
            bool result = GetGammaTable(out table, config);
            if (result == true)
            {
                TestLog.LogText("gammaTable获取成功！");
                TestLog.LogText("Gamma表长度: " + table.Length.ToString());
                TestLog.LogText("Gamma表: ");
                TestLog.LogText(IntArrayToString(table, 16));
            }
            else
            {
                TestLog.LogText("gammaTable获取失败！");
            }
        }

        public bool GetGammaTable(out int[] gammaTable, DataConfig dataConfig)
        {
            bool re = true;
            gammaTable = null;
            try
            {
                // One entry per input level: an input_source_bit of 8 gives 1 << 8 = 256 entries,
                // and this array is what the native call receives to hold the table.
                gammaTable = new int[1 << dataConfig.input_source_bit];
                int version = GetModelDLLVersion();
                int result = GammaTable(gammaTable, ref dataConfig);
                if (result == 0)
                {
                    re = true;
                }
                else
                {
                    // Any nonzero result clears the out array, so callers see null on every
                    // failure path.
                    gammaTable = null;
                    re = false;
                }
                return re;
            }
            catch (Exception ex)
            {
                // Exceptions here go to the general Log folder, not TestLog.
                Log.Log.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Joins values with spaces and breaks the line after every length-th value. With 256
        /// values and length 16 this gives 16 lines of 16 values and no trailing separator.
        /// </summary>
        public static string IntArrayToString(int[] data, int length)
        {
            int index = 0;
            StringBuilder builder = new StringBuilder();
            // The loop stops one short so the last value can be appended below without a following
            // space or newline; data must therefore be non-empty.
            while (index < data.Length - 1)
            {
                builder.Append(Convert.ToString(data[index++]));
                if (index % length == 0)
                {
                    builder.Append('\n');
                }
                else
                {
                    builder.Append(' ');
                }
            }
            builder.Append(Convert.ToString(data[data.Length - 1]));
            return builder.ToString();
        }
    }
}
