/*
 * Settings passed by reference to the native GammaTable call; the struct's field order and types
 * define the layout the native side receives.
 */
namespace Gamma
{
    public struct DataConfig
    {
        public double gamma;
        public int input_source_bit;
        public int data_path_bit_depth;
        public int panel_bit_depth;
        public double lumratio;
        public double lowgray_set;
        public int gamma_max;
        public int low_effect;//屏体高低有效
        public int precision_gray;//精细灰度开关
        public int new_data_path_process;//新数据链路处理开关
    }
}
