/*
 * Builds gamma lookup tables for LED receiver cards by turning board or UI settings into a
 * GammaParameter and handing it to GainGammaTable.GetGammaTable. The public overloads differ in
 * where the settings come from: raw arguments, a ScanBoardProperty, or an online-correction
 * request. Most of them end in GenerateGammaTable_Core after AdjustParams, or the same rule
 * written inline, picks the data-path and panel bit depths. Gamma values arrive scaled by ten and
 * are divided before use, and low-gray grades are mapped to slope ratios by
 * ConvertLowGreyPullGrade. Driver chips flagged IsAutoGamma skip the calculation and take their
 * table from the chip's own configuration through GetGammaTable.
 */
using Nova.LCT.GigabitSystem.Common;
using System;
using System.Reflection;

namespace GammaCoreProcess
{
    public static class GammaDealCore
    {
        /// <summary>
        /// One static log4net logger named after the declaring type, shared by every method to
        /// trace inputs and results.
        /// </summary>
        private static log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// 生成gamma表
        /// </summary>
        /// <param name="gammaArray">返回的gamma表</param>
        /// <param name="gammaParameter">gamma参数</param>
        /// <returns>true：生成成功；false:生成失败</returns>
        public static bool GenerateGammaTable(out int[] gammaArray, Nova.LCT.Common.Gamma.GammaParameter gammaParameter)
        {
            // Uses the caller's GammaParameter as is, skipping the bit-depth, gamma scaling and
            // chip-polarity handling that GenerateGammaTable_Core applies.
            Nova.LCT.Common.Gamma.GainGammaTable gainGammaTable = new Nova.LCT.Common.Gamma.GainGammaTable();
            return gainGammaTable.GetGammaTable(out gammaArray, ref gammaParameter);
        }

        /// <summary>
        /// 生成gamma表
        /// </summary>
        /// <param name="gammaArray">返回的gamma表</param>
        /// <param name="xbit">22bit+开关</param>
        /// <param name="grayDepth">灰度级数</param>
        /// <param name="maxGammaValue">MaxGamma值</param>
        /// <param name="gammaValue">Gamma值</param>
        /// <param name="videoSource">视频源位深</param>
        /// <param name="EffectiveType">芯片高低有效</param>
        /// <param name="lowgray_set">低灰斜率系数</param>
        /// <param name="lumratio">亮度衰减系数</param>
        /// <param name="distrubuted">分布模式</param>
        public static bool GenerateGammaTable(out int[] gammaArray, bool xbit, byte grayDepth, int maxGammaValue,
                                              byte gammaValue, int videoSource, ChipEffectiveType EffectiveType,
                                              int lowgray_set = 2, double lumratio = 1.00f, DistrubutedModel distrubuted = DistrubutedModel.SPI)
        {
            logger.InfoFormat("获取gamma表开始，22bit+开关【{0}】灰度级数【{1}】MaxGamma值【{2}】Gamma值【{3}】视频源位深【{4}】芯片高低有效【{5}】亮度衰减系数【{6}】低灰斜率系数【{7}】"
                                ,xbit,grayDepth,maxGammaValue,gammaValue,videoSource,EffectiveType,lumratio,lowgray_set);
            // Only the APA102 model counts as the mixed-transmission scheme. SPI and any other
            // model give false, which lets the low-effective depth override in the core apply.
            bool sendWay = distrubuted == DistrubutedModel.APA102 ? true : false;  //获取是否时混传协议
            int gammaDataDepth, grayDepth_input;
            AdjustParams(xbit, grayDepth, out gammaDataDepth, out grayDepth_input);
            // APA102 forces a 24-bit data path whatever xbit is, replacing the 18 or 16 set by
            // AdjustParams. grayDepth_input still follows AdjustParams.
            gammaDataDepth = distrubuted == DistrubutedModel.APA102 ? 24 : gammaDataDepth;
            // gammaValue holds ten times the gamma, so 22 becomes 2.2. lowgray_set here is a grade
            // (default 2 gives 0.0625) that is converted to a slope ratio, unlike the
            // ScanBoardProperty overloads, which take the ratio directly.
            bool ret = GenerateGammaTable_Core((float)gammaValue / 10, videoSource, gammaDataDepth, grayDepth_input,
                                        lumratio, ConvertLowGreyPullGrade(lowgray_set), maxGammaValue, xbit, (EffectiveType == ChipEffectiveType.low),sendWay,out gammaArray);
            logger.InfoFormat("获取gamma表结束【{0}】", ret);
            return ret;
        }


        /// <summary>
        /// 生成gamma表
        /// </summary>
        /// <param name="gammaArray">返回的gamma表</param>
        /// <param name="scanBoardProp">扫描板属性</param>
        /// <param name="videoSource">视频源位深</param>
        /// <param name="EffectiveType">芯片高低有效</param>
        /// <param name="lumratio">亮度衰减系数</param>
        /// <param name="lowgray_set">低灰斜率系数</param>
        public static bool GenerateGammaTable(out int[] gammaArray, ScanBoardProperty scanBoardProp, 
                                              int videoSource, ChipEffectiveType EffectiveType, 
                                              double lumratio = 1.00, double lowgray_set = 0.0625)
        {
            logger.InfoFormat("获取gamma表(接收卡)开始，视频源位深【{0}】芯片高低有效【{1}】亮度衰减系数【{2}】低灰斜率系数【{3}】", videoSource, EffectiveType, lumratio, lowgray_set);
            bool sendWay = false;  //获取是否时混传协议
            int gammaDataDepth, grayDepth_input;
            // Same flow as the raw-argument overload, but xbit, gray depth, gamma and max gamma
            // come from the board, the mixed scheme is never used, and lowgray_set is passed on as
            // a ratio with no grade conversion.
            AdjustParams(scanBoardProp.Enable22BitModel, scanBoardProp.GrayDepth, out gammaDataDepth, out grayDepth_input);
            bool ret = GenerateGammaTable_Core((float)scanBoardProp.GammaValue / 10, videoSource, gammaDataDepth, grayDepth_input,
                                        lumratio, lowgray_set, scanBoardProp.MaxGammaValue, scanBoardProp.Enable22BitModel, (EffectiveType == ChipEffectiveType.low),sendWay,out gammaArray);
            logger.InfoFormat("获取gamma表结束【{0}】", ret);
            return ret;
        }

        /// <summary>
        /// 生成gamma表
        /// </summary>
        public static bool GenerateGammaTable(out int[] gammaArray, ScanBoardProperty scanBoardProp,
                                              int videoSource, ChipEffectiveType EffectiveType,float gammaValue, 
                                              double lumratio = 1.00, double lowgray_set = 0.0625)
        {
            logger.InfoFormat("获取gamma表(接收卡2)开始，视频源位深【{0}】芯片高低有效【{1}】亮度衰减系数【{2}】低灰斜率系数【{3}】gamma值【{4}】", videoSource, EffectiveType, lumratio, lowgray_set, gammaValue);
            bool sendWay = false;  //获取是否时混传协议
            int gammaDataDepth, grayDepth_input;
            AdjustParams(scanBoardProp.Enable22BitModel, scanBoardProp.GrayDepth, out gammaDataDepth, out grayDepth_input);
            // The chip polarity given to the core comes from the board's driver chip type, not
            // from the EffectiveType argument, which is only logged here.
            ChipEffectiveType chipEffect = CustomTransform.GetChipEffectiveType(scanBoardProp.StandardLedModuleProp.DriverChipType);
            // gammaValue is a float in tenths (22f gives 2.2) and is used in place of
            // scanBoardProp.GammaValue.
            bool ret = GenerateGammaTable_Core(gammaValue / 10, videoSource, gammaDataDepth, grayDepth_input,
                                        lumratio, lowgray_set, scanBoardProp.MaxGammaValue, scanBoardProp.Enable22BitModel, (chipEffect == ChipEffectiveType.low),sendWay,out gammaArray);
            logger.InfoFormat("获取gamma表结束【{0}】", ret);
            return ret;
        }

        /// <summary>
        /// 计算周期的灰度最大值
        /// </summary>
        public static byte GetGrayScaleByGclkNumPerRef(int maxGammaValue)
        {
            // Returns the n for which maxGammaValue lies in [2^(n-1), 2^n), limited to 11 through
            // 16. For example, 5000 falls in 4096..8191 and gives 13. Anything below 2048,
            // including zero or negatives, gives 11, and 65536 itself gives 16. Values above 65536
            // match no branch and keep the initial 12.
            int gammaMaxValue = maxGammaValue;
            byte grayScale = 12;
            if (gammaMaxValue < 2048)//2048
            {
                grayScale = 11;
            }
            else if (gammaMaxValue >= 2048 && gammaMaxValue < 4096)  //4096=2的12次方
            {
                grayScale = 12;
            }
            else if (gammaMaxValue >= 4096 && gammaMaxValue < 8192)   //8192=2的13次方
            {
                grayScale = 13;
            }
            else if (gammaMaxValue >= 8192 && gammaMaxValue < 16384)  //16384=2的14次方
            {
                grayScale = 14;
            }
            else if (gammaMaxValue >= 16384 && gammaMaxValue < 32768)   //32768=2的15次方
            {
                grayScale = 15;
            }
            else if (gammaMaxValue >= 32768 && gammaMaxValue <= 65536)   //65536=2的16次方
            {
                grayScale = 16;
            }
            logger.InfoFormat("gamma最大值【{0}】判断灰度级数【{1}】", maxGammaValue, grayScale);
            return grayScale;
        }


        /// <summary>
        /// 调整参数
        /// </summary>
        /// <param name="xbit">Xbit开关</param>
        /// <param name="grayDepth">界面设置的灰度深度</param>
        /// <param name="gammaDataDepth">为gamma的位深度赋值</param>
        /// <param name="grayDepth_input">为计算gamma表的灰度深度赋值</param>
        private static void AdjustParams(bool xbit, byte grayDepth ,out int gammaDataDepth, out int grayDepth_input)
        {
            // With xbit on, both depths are 18 and the UI gray depth is ignored. With xbit off,
            // the data path is 16 bits and the panel depth is the UI value, so grayDepth 14 gives
            // (16, 14). The receiver-card methods below repeat this rule inline.
            gammaDataDepth = xbit ? 18 : 16;            //gamma的位深度：xbit+开，18比特；xbit+关，16比特
            grayDepth_input = xbit ? 18 : grayDepth;
        }

        /// <summary>
        /// gamma生成核心函数
        /// </summary>
        /// <param name="gammaValue">gamma值</param>
        /// <param name="videoSoureBit">视频源位深</param>
        /// <param name="gammaDepth">gamma位深</param>
        /// <param name="grayDepth">灰度深度</param>
        /// <param name="lumratio">亮度衰减系数</param>
        /// <param name="lowgray_set">低灰斜率系数</param>
        /// <param name="gammaMaxValue">gamma最大值</param>
        /// <param name="xbit">22bit+开关</param>
        /// <param name="low_effect">芯片高低有效</param>
        /// <param name="sendWay">是否是混传方案</param>
        /// <param name="gammaArray">gamma数据存储地址</param>
        private static bool GenerateGammaTable_Core(double gammaValue, int videoSoureBit, int gammaDepth, int grayDepth,
                                                    double lumratio, double lowgray_set, int gammaMaxValue, bool xbit, bool low_effect,
                                                    bool sendWay,out int[] gammaArray)
        {
            //因为20A屏芯子发送是16bit，但是需要18bit分布，所以当不是混传，并且是低有效的时候，需要做此修改
            if (!sendWay && !xbit && low_effect)
            {
                // Example: with xbit off, a non-APA102 model, a low-effective chip and gray depth
                // 14, the data path becomes 14 bits instead of 16. APA102 tables and
                // high-effective chips keep the depth they came with.
                gammaDepth = grayDepth;
            }

            //调用生成gamma表函数，生成gamma表
            Nova.LCT.Common.Gamma.GainGammaTable gainGammaTable = new Nova.LCT.Common.Gamma.GainGammaTable();
            // Fields are filled one to one from the arguments. The three bool flags are stored as
            // 1 or 0 ints in GammaParameter.
            Nova.LCT.Common.Gamma.GammaParameter gammaParameter = new Nova.LCT.Common.Gamma.GammaParameter();
            gammaParameter.gamma = gammaValue;
            gammaParameter.input_source_bit = videoSoureBit;
            gammaParameter.data_path_bit_depth = gammaDepth;
            gammaParameter.panel_bit_depth = grayDepth;
            gammaParameter.lumratio = lumratio;
            gammaParameter.lowgray_set = lowgray_set;
            gammaParameter.gamma_max = gammaMaxValue;
            gammaParameter.low_effect = low_effect == true ? 1 : 0;
            gammaParameter.precision_gray = xbit == true ? 1 : 0;
            gammaParameter.new_data_path_process = sendWay == true ? 1 : 0;
            logger.InfoFormat("Gamma生成时的入参:"+gammaParameter.ToString());
            // The generator assigns gammaArray, and its bool result is the only success signal
            // passed back to the public callers.
            bool ret = gainGammaTable.GetGammaTable(out gammaArray, ref gammaParameter);

            logger.InfoFormat("Gamma表生成结果【{0}】数据【{1}】：", ret, gammaParameter.PrintGammaTable(gammaArray));

            return ret;
        }


        #region 关于接收卡相关的gamma表计算

        #region 计算gamma表
        /// <summary>
        /// 生成gamma表
        /// </summary>
        /// <param name="gammaArray">返回的gamma表</param>
        /// <param name="scanBoardProp">扫描板属性</param>        
        public static bool GenerateGammaTable(out int[] gammaArray, ScanBoardProperty scanBoardProp)
        {
            logger.InfoFormat("获取gamma表(接收卡3)开始");

            // Gamma comes from the board in tenths, the video source is fixed at 8 bits and
            // brightness attenuation at 1. The depths follow the same rule as AdjustParams.
            ChipEffectiveType EffectiveType = CustomTransform.GetChipEffectiveType(scanBoardProp.StandardLedModuleProp.DriverChipType);
            float gammaValue = (float)scanBoardProp.GammaValue / 10;

            int gammaDataDepth = scanBoardProp.Enable22BitModel ? 18 : 16;
            int grayDepth = scanBoardProp.Enable22BitModel ? 18 : scanBoardProp.GrayDepth;
            bool ret;
            // Chips whose info has IsAutoGamma skip the calculation: their table is read from the
            // chip configuration and success is reported as true without checking the result. An
            // unknown chip type, which gives null info, falls through to the unified calculation.
            Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData.ChipInfoBase chipinfo = Nova.LCT.GigabitSystem.ChipMaker.ChipDataMaker.GetChipInfo(scanBoardProp.StandardLedModuleProp.DriverChipType);
            //判断是否是特殊芯片
            if (chipinfo != null && chipinfo.IsAutoGamma)
            {
                logger.InfoFormat("获取gamma表(接收卡3)特殊芯片gamma【{0}】", chipinfo.ChipName);
                gammaArray = GetGammaTable(scanBoardProp);
                ret = true;
            }
            else  //统一芯片
            {
                logger.InfoFormat("获取gamma表(接收卡3)统一gamma");
                // scanBoardProp.LowGray is a grade, converted to a slope ratio before it reaches
                // the core.
                ret = GenerateGammaTable_Core(gammaValue, 8, gammaDataDepth, grayDepth,
                                          1, ConvertLowGreyPullGrade(scanBoardProp.LowGray), scanBoardProp.MaxGammaValue, scanBoardProp.Enable22BitModel, (EffectiveType == ChipEffectiveType.low),false,out gammaArray);
            }
            logger.InfoFormat("获取gamma表(接收卡3)结束【{0}】", ret);
            return ret;
        }
        #endregion

        #region 联机校正时重新计算gamma表
        /// <summary>
        /// 联机校正重新计算gamma表
        /// </summary>
        public static bool GetGammaTableForNCP(int adjgammaValue, out int[] gammaArray, ScanBoardProperty scanBoardProp)
        {
            logger.InfoFormat("获取gamma表(NCP)开始");

            ChipEffectiveType EffectiveType = CustomTransform.GetChipEffectiveType(scanBoardProp.StandardLedModuleProp.DriverChipType);
            // adjgammaValue replaces the board's stored gamma only on the unified path. For
            // example, 10 gives gamma 1.0.
            float gammaValue = (float)adjgammaValue / 10;

            int gammaDataDepth = scanBoardProp.Enable22BitModel ? 18 : 16;
            int grayDepth = scanBoardProp.Enable22BitModel ? 18 : scanBoardProp.GrayDepth;
            bool ret;
            Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData.ChipInfoBase chipinfo = Nova.LCT.GigabitSystem.ChipMaker.ChipDataMaker.GetChipInfo(scanBoardProp.StandardLedModuleProp.DriverChipType);
            //判断是否是特殊芯片
            if (chipinfo != null && chipinfo.IsAutoGamma)
            {
                // Auto-gamma chips ignore adjgammaValue. The board's GammaValue is overwritten
                // with 10, which is gamma 1.0 under the divide-by-ten convention, before
                // scanBoardProp is handed to GetGammaTable.
                scanBoardProp.GammaValue = 10;  //先写死为1
                logger.InfoFormat("获取gamma表(NCP)特殊芯片gamma【{0}】", chipinfo.ChipName);
                gammaArray = GetGammaTable(scanBoardProp);
                ret = true;
            }
            else  //统一芯片
            {
                logger.InfoFormat("获取gamma表(NCP)统一gamma");
                ret = GenerateGammaTable_Core(gammaValue, 8, gammaDataDepth, grayDepth,
                                          1, ConvertLowGreyPullGrade(scanBoardProp.LowGray), scanBoardProp.MaxGammaValue, scanBoardProp.Enable22BitModel, (EffectiveType == ChipEffectiveType.low), false, out gammaArray);
            }
            logger.InfoFormat("获取gamma表(NCP)结束【{0}】", ret);
            return ret;
        }
        #endregion

        #region 联机校正时把gamma固定为1
        /// <summary>
        /// 联机校正时把gamma固定为1
        /// 需要将gamma写到接收卡，需要计算
        /// 并且，将计算的写成速度文件
        /// </summary>
        /// <param name="gamma">gamma值</param>
        /// <param name="gammaTable">gamma表，返回的值，存到速度文件里</param>
        /// <param name="scanBoardProp">扫描板属性，用于获取其他的gamma计算条件</param>
        public static bool ChangeGammaTo1(int gamma, out byte[] gammaTable, ref ScanBoardProperty scanBoardProp)
        {
            logger.InfoFormat("获取gamma表(联机校正gamma修改为1)开始");

            ChipEffectiveType EffectiveType = CustomTransform.GetChipEffectiveType(scanBoardProp.StandardLedModuleProp.DriverChipType);
            float gammaValue = (float)gamma / 10;

            int gammaDataDepth = scanBoardProp.Enable22BitModel ? 18 : 16;
            int grayDepth = scanBoardProp.Enable22BitModel ? 18 : scanBoardProp.GrayDepth;
            bool ret;

            // The unified table is always computed first, even for auto-gamma chips, using the
            // passed gamma rather than the board's.
            ret = GenerateGammaTable_Core(gammaValue, 8, gammaDataDepth, grayDepth,
                                          1, ConvertLowGreyPullGrade(scanBoardProp.LowGray), scanBoardProp.MaxGammaValue, scanBoardProp.Enable22BitModel, (EffectiveType == ChipEffectiveType.low), false, out int[] gammaArray);
            logger.InfoFormat("获取gamma表(联机校正gamma修改为1),统一gamma返回【{0}】", ret);

            //需要把得到的gamma表转换成byte数据，用于写速度文件
            if (ret && gammaArray != null && gammaArray.Length > 0)
            {
                // The int table is packed into bytes for the speed file, and the first 512 bytes
                // are then copied into the board's RedGammaTable, so both arrays must hold at
                // least 512 bytes or Array.Copy throws.
                gammaTable =Nova.LCT.GigabitSystem.Common.GammaTableInfo.GetGammaTableValue(gammaArray);
                //同时修改接收卡属性
                Array.Copy(gammaTable, 0, scanBoardProp.RedGammaTable, 0, 512);
            }
            else
            {
                gammaTable = null;
            }
            // For auto-gamma chips the unified bytes are discarded: GammaValue is set to 10 and
            // the chip's own table replaces both gammaTable and RedGammaTable, even when the
            // unified calculation failed. The returned bool still reflects only the unified
            // calculation.
            Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData.ChipInfoBase chipinfo = Nova.LCT.GigabitSystem.ChipMaker.ChipDataMaker.GetChipInfo(scanBoardProp.StandardLedModuleProp.DriverChipType);
            //将gamma值修改为10后，判断是否是特殊芯片，是特殊芯片重新计算gamma值
            if (chipinfo != null && chipinfo.IsAutoGamma)
            {
                logger.InfoFormat("获取gamma表(联机校正gamma修改为1),特殊芯片gamma重算【{0}】", chipinfo.ChipName);
                scanBoardProp.GammaValue = 10;  //先写死为1
                gammaTable =Nova.LCT.GigabitSystem.Common.GammaTableInfo.GetGammaTableValue( GetGammaTable(scanBoardProp));
                //同时修改接收卡属性
                Array.Copy(gammaTable, 0, scanBoardProp.RedGammaTable, 0, 512);
            }
            logger.InfoFormat("获取gamma表(联机校正gamma修改为1)结束【{0}】", ret);
            return ret;
        }
        #endregion

        #region 联机校正发18bit gamma
        /// <summary>
        /// 联机校正的时候，发18bit的gamma
        /// </summary>
        public static bool OnlineCorrectSend18bit(out int[] gammaArray, ScanBoardProperty scanBoardProp,bool isSupport18bit)
        {
            logger.InfoFormat("获取gamma表(联机校正18bitgamma)开始");
            ChipEffectiveType EffectiveType = CustomTransform.GetChipEffectiveType(scanBoardProp.StandardLedModuleProp.DriverChipType);
            float gammaValue = (float)scanBoardProp.GammaValue / 10;

            // isSupport18bit takes the place of the board's Enable22BitModel for both depths and
            // the precision flag, so an 18-bit table can be sent during online correction whatever
            // the board setting.
            int gammaDataDepth = isSupport18bit ? 18 : 16;
            int grayDepth = isSupport18bit ? 18 : scanBoardProp.GrayDepth;
            bool ret;

            Nova.LCT.GigabitSystem.ChipDataClass.ChipCommonData.ChipInfoBase chipinfo = Nova.LCT.GigabitSystem.ChipMaker.ChipDataMaker.GetChipInfo(scanBoardProp.StandardLedModuleProp.DriverChipType);
            //判断是否是特殊芯片
            if (chipinfo != null && chipinfo.IsAutoGamma)
            {
                logger.InfoFormat("获取gamma表(联机校正18bitgamma)特殊芯片【{0}】", chipinfo.ChipName);
                // Auto-gamma chips return their chip table unchanged, so the 18-bit request has no
                // effect on them.
                gammaArray = GetGammaTable(scanBoardProp);
                ret = true;
            }
            else  //统一芯片
            {
                logger.InfoFormat("获取gamma表(联机校正18bitgamma)统一gamma");
                ret = GenerateGammaTable_Core(gammaValue, 8, gammaDataDepth, grayDepth,
                                          1, ConvertLowGreyPullGrade(scanBoardProp.LowGray), scanBoardProp.MaxGammaValue, isSupport18bit, (EffectiveType == ChipEffectiveType.low), false, out gammaArray);
            }
            logger.InfoFormat("获取gamma表(联机校正18bitgamma)结束【{0}】", ret);
            return ret;
        }
        #endregion
        #endregion

        #region 辅助方法

        /// <summary>
        /// 转换低灰拉伸档位
        /// </summary>
        private static double ConvertLowGreyPullGrade(int grade)
        {
            // Maps grades 0 to 6 to 0, 1/32, 1/16, 1/8, 1/4, 1/2 and 1, each step from grade 1
            // onward doubling the ratio. Any other grade, negative or above 6, falls back to
            // 0.0625, the same as grade 2.
            double ratio = 0.0625;
            if (grade == 0)
            {
                ratio = 0;
            }
            else if (grade == 1)
            {
                ratio = 0.03125;
            }
            else if (grade == 2)
            {
                ratio = 0.0625;
            }
            else if (grade == 3)
            {
                ratio = 0.125;
            }
            else if (grade == 4)
            {
                ratio = 0.25;
            }
            else if (grade == 5)
            {
                ratio = 0.5;
            }
            else if (grade == 6)
            {
                ratio = 1;
            }
            logger.InfoFormat("低灰斜率系数转换,档位【{0}】系数【{1}】", grade, ratio);
            return ratio;
        }

        /// <summary>
        /// 获取特殊芯片gamma表
        /// </summary>
        private static int[] GetGammaTable(ScanBoardProperty scanBoardProp)
        {
            // Looks up the chip's scanner configuration by driver chip type and the board's chip
            // library version, has it produce its gamma table with the temporary gamma file
            // constant, then converts that result to an int array. ichip is used without a null
            // check, so this needs the lookup to return an instance for the chips the callers have
            // already found to be IsAutoGamma.
            Nova.LCT.GigabitSystem.ChipDataClass.ChipInterface.IChipScannerConfigData ichip = Nova.LCT.GigabitSystem.ChipMaker.ChipDataMaker.GetChipScannerConfigDataBase(scanBoardProp.StandardLedModuleProp.DriverChipType, scanBoardProp.ConfigFileVersion.ChipLibVersion);
            return Nova.LCT.GigabitSystem.Common.GammaTableInfo.GetGammaIntArray(ichip.GetGammaTableCreateFile(false, false, Nova.LCT.GigabitSystem.Common.ConstValue.TEMP_GAMMA_FILE, scanBoardProp));
        }

        #endregion
    }
}
