/*
 * Sets image-quality options on the scan boards of the selected screen, and builds gamma tables at
 * a gamma of 1 for several LED driver chips. The gamma helpers compute a table in a chip-specific
 * calculator or a native routine, copy 512 bytes of it into the red gamma table of the given
 * ScanBoardProperty, and write that table to a temporary gamma file. The sender methods take the
 * port list of LEDDisplayInfoList[_curSelectScreenIndex] and issue requests through _serverProxy,
 * mostly one per sender/port pair. The bool-returning setters block on an AutoResetEvent for each
 * port's reply, while other methods hand their replies to CompleteRequestDealing. The gray-scale
 * image methods split a level into little-endian bytes and write them per colour channel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Nova.LCT.GigabitSystem.Common;
using System.Threading;
using Nova.LCT;
using Nova.Equipment.Protocol.TGProtocol;
using Nova.LCT.Message.Client;
using Nova.LCT.GigabitSystem.Files;
using Nova.LCT.GigabitSystem.LS9929Caculater;

using Nova.Message.Common;
using Nova.LCT.GigabitSystem.LS9935Caculater;
using Nova.LCT.GigabitSystem.LS9926Caculater;
using Nova.LCT.GigabitSystem.LS9930Caculater;
using Nova.LCT.GigabitSystem.Log;


namespace ImagequalityEngine
{
    /// <summary>
    ///     ImagequalityEdit.
    /// </summary>
    public partial class ImagequalityEdit : System.Windows.Forms.Form
    {
        #region 本地变量

        /// <summary>
        /// 恢复配置前备份Gamma表
        /// </summary>
        private void recoveryGamma()
        {
            // Nothing is sent when no screen list is loaded or no screen is selected. The gamma
            // value comes from the configuration previously stored in _lastInfoList, not from the
            // current controls.
            if (LEDDisplayInfoList == null || _curSelectScreenIndex < 0 )
            {
                return;
            }
            // Zero marks that there is nothing to restore. It stays zero when _lastInfoList or its
            // ScanBdProp is missing, and a stored GammaValue of zero also skips the writes.
            byte gammaValue = 0;          
            if (_lastInfoList?.ScanBdProp != null)
            {
                gammaValue = (byte)_lastInfoList?.ScanBdProp.GammaValue;
            }
            if (gammaValue == 0)
            {
                return;
            }

            // The port list holds one entry per sender/port pair. Each pair gets the same gamma
            // value, addressed to all scan boards on that port through the broadcast address.
            List<ScreenPortAddrInfo> portList;
            LEDDisplayInfoList[_curSelectScreenIndex].GetScreenPortAddrInfo(out portList);
            for (int i = 0; i < portList.Count; i++)
            {
                PackageRequestWriteData request = TGProtocolParser.SetGamma(_selectedPortName,
                                                                                            portList[i].SenderIndex,
                                                                                            portList[i].PortIndex,
                                                                                            SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                                                                                            Nova.LCT.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                                                                                            string.Empty,
                                                                                            false,
                                                                                            gammaValue,
                                                                                            null,
                                                                                            null
                                                                         );

                // These requests have no callback and are not awaited. The method returns before
                // any board answers and reports nothing about the outcome.
                _serverProxy.SendRequestWriteData(request);
            }
        }

        /// <summary>
        /// Gamma 值改变为1
        /// </summary>
        private bool Change9929GammaTo1(ref ScanBoardProperty scanBdProp, byte gammaValue, string tempGammaFile)
        {
            try
            {
                // A null or empty file name falls back to ConstValue.TEMP_GAMMA_FILE.
                // Change2053IPCoreGammaTo1 always writes to that same file.
                if (string.IsNullOrEmpty(tempGammaFile))
                {
                    tempGammaFile = ConstValue.TEMP_GAMMA_FILE;
                }
                //9929
                if ((scanBdProp.StandardLedModuleProp.DriverChipType == ChipType.Chip_LS9929))
                {
                    // The calculator works on a clone of the chip data. The computed values reach
                    // scanBdProp only through the copy-back below, so an exception thrown before
                    // that point leaves the LS9929Data object untouched.
                    LS9929SpecialParamterCaculate ParamterCaculater = new LS9929SpecialParamterCaculate();

                    ParamterCaculater.ls9929Data = (LS9929Data)scanBdProp.LS9929Data.Clone();
                    ParamterCaculater.ReadParamaters(false, scanBdProp.StandardLedModuleProp.DecType);
                    ParamterCaculater.Initailize(false);



                    // LS9929 and LS9926 are initialised and then updated with true. LS9935 and
                    // LS9930 skip Initailize and pass false to UpdateParamaters.
                    ParamterCaculater.UpdateParamaters(true);  //RGB相关计算 左、右RGB

                    // The 1.0 passed here is the gamma of 1 named by this method. The top value is
                    // GammaMaxValue scaled by MaxBrightness as a percentage and then truncated.
                    // For example, 4000 at 50 gives (int)(4000 * 0.5) = 2000.
                    ParamterCaculater.GetGamaTable(1.0, (uint)ParamterCaculater.ls9929Data.GammaStartValue, (uint)ParamterCaculater.ls9929Data.GammaShift, (int)(ParamterCaculater.ls9929Data.GammaMaxValue * (ParamterCaculater.ls9929Data.MaxBrightness / 100.0f)));

                    // The results are copied into the existing LS9929Data object held by
                    // scanBdProp rather than replacing that object.
                    ParamterCaculater.ls9929Data.CopyTo(scanBdProp.LS9929Data);
                    // Only the first 512 bytes of GameTable are used, and only the red table is
                    // filled. The same 512 bytes are then written to the temporary gamma file.
                    Array.Copy(ParamterCaculater.ls9929Data.GameTable, 0, scanBdProp.RedGammaTable, 0, 512);

                    GammaFileCreator.WriteGammaTable(tempGammaFile, scanBdProp.RedGammaTable, true);

                    // A true result means the table was computed and the file was written. Any
                    // exception thrown along the way, including one from missing chip data, is
                    // caught and turned into false.
                    return true;
              
                }
                else if ((scanBdProp.StandardLedModuleProp.DriverChipType == ChipType.Chip_LS9935))
                {
                    // The LS9935 path follows the LS9929 sequence of clone, compute, copy back and
                    // write the file, but without the Initailize step.
                    LS9935SpecialParamterCaculate ParamterCaculater = new LS9935SpecialParamterCaculate();

                    ParamterCaculater.ls9935Data = (LS9935Data)scanBdProp.LS9935Data.Clone();
                    ParamterCaculater.ReadParamaters(false, scanBdProp.StandardLedModuleProp.DecType);
                    ParamterCaculater.UpdateParamaters(false);
                    ParamterCaculater.GetGamaTable(1.0, (uint)ParamterCaculater.ls9935Data.GammaStartValue, (uint)ParamterCaculater.ls9935Data.GammaShift, (int)(ParamterCaculater.ls9935Data.GammaMaxValue * (ParamterCaculater.ls9935Data.MaxBrightness / 100.0f)));

                    ParamterCaculater.ls9935Data.CopyTo(scanBdProp.LS9935Data);
                    Array.Copy(ParamterCaculater.ls9935Data.GameTable, 0, scanBdProp.RedGammaTable, 0, 512);

                    GammaFileCreator.WriteGammaTable(tempGammaFile, scanBdProp.RedGammaTable, true);


                    return true;
                   
                }
                //9926
                else if ((scanBdProp.StandardLedModuleProp.DriverChipType == ChipType.Chip_LS9926))
                {
                    // The LS9926 path repeats the LS9929 sequence step for step, using its own
                    // data class.
                    LS9926SpecialParamterCaculate ParamterCaculater = new LS9926SpecialParamterCaculate();

                    ParamterCaculater.ls9926Data = (LS9926Data)scanBdProp.LS9926Data.Clone();
                    ParamterCaculater.ReadParamaters(false, scanBdProp.StandardLedModuleProp.DecType);
                    ParamterCaculater.Initailize(false);



                    ParamterCaculater.UpdateParamaters(true);  //RGB相关计算 左、右RGB

                    ParamterCaculater.GetGamaTable(1.0, (uint)ParamterCaculater.ls9926Data.GammaStartValue, (uint)ParamterCaculater.ls9926Data.GammaShift, (int)(ParamterCaculater.ls9926Data.GammaMaxValue * (ParamterCaculater.ls9926Data.MaxBrightness / 100.0f)));

                    ParamterCaculater.ls9926Data.CopyTo(scanBdProp.LS9926Data);
                    Array.Copy(ParamterCaculater.ls9926Data.GameTable, 0, scanBdProp.RedGammaTable, 0, 512);

                    GammaFileCreator.WriteGammaTable(tempGammaFile, scanBdProp.RedGammaTable, true);


                    return true;
                }
                else if ((scanBdProp.StandardLedModuleProp.DriverChipType == ChipType.Chip_LS9930))
                {
                    // The LS9930 path repeats the LS9935 sequence, using its own data class.
                    LS9930SpecialParamterCaculate ParamterCaculater = new LS9930SpecialParamterCaculate();

                    ParamterCaculater.ls9930Data = (LS9930Data)scanBdProp.LS9930Data.Clone();
                    ParamterCaculater.ReadParamaters(false, scanBdProp.StandardLedModuleProp.DecType);
                    ParamterCaculater.UpdateParamaters(false);
                    ParamterCaculater.GetGamaTable(1.0, (uint)ParamterCaculater.ls9930Data.GammaStartValue, (uint)ParamterCaculater.ls9930Data.GammaShift, (int)(ParamterCaculater.ls9930Data.GammaMaxValue * (ParamterCaculater.ls9930Data.MaxBrightness / 100.0f)));

                    ParamterCaculater.ls9930Data.CopyTo(scanBdProp.LS9930Data);
                    Array.Copy(ParamterCaculater.ls9930Data.GameTable, 0, scanBdProp.RedGammaTable, 0, 512);

                    GammaFileCreator.WriteGammaTable(tempGammaFile, scanBdProp.RedGammaTable, true);

                    return true;                  
                }
                else
                {

                    // Any other driver chip leaves scanBdProp and the gamma file untouched and
                    // returns false.
                    return false;
                }

            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Gamma值改变为1
        /// </summary>
        private bool Change2055GammaTo1(ref ScanBoardProperty scanBdProp, byte gammaValue, string tempGammaFile)
        {


            try
            {
                // This uses the same empty-name fallback as Change9929GammaTo1.
                if (string.IsNullOrEmpty(tempGammaFile))
                {
                    tempGammaFile = ConstValue.TEMP_GAMMA_FILE;
                }
                // A null property, or a chip other than ICND2055, ICN2065 or ICND2076, falls
                // through to the final return false.
                if (scanBdProp != null)
                {
                    //2055 2065 计算gamma
                    if ((scanBdProp.StandardLedModuleProp.DriverChipType == ChipType.Chip_ICND2055 || scanBdProp.StandardLedModuleProp.DriverChipType == ChipType.Chip_ICN2065) || scanBdProp.StandardLedModuleProp.DriverChipType == ChipType.Chip_ICND2076)
                    {
                        // 18-bit mode is cleared on the caller's property before the table is
                        // generated. It stays cleared even when generation then fails.
                        scanBdProp.Enable18BitModel = false;
                        int[] gammaTableInfo;
                        // Generation depends on the form's _isopen22bit flag and uses NORMALFIFO
                        // mode. The resulting int table is turned into bytes by
                        // GammaTableInfo.GetGammaTableValue, and 512 of those bytes are kept.
                        if (GammaFileCreator.Generate2055GammaTable(scanBdProp, out gammaTableInfo, _isopen22bit, HDEnableMode.NORMALFIFO))
                        {
                            Array.Copy(GammaTableInfo.GetGammaTableValue(gammaTableInfo), 0, scanBdProp.RedGammaTable, 0, 512);
                            GammaFileCreator.WriteGammaTable(tempGammaFile, scanBdProp.RedGammaTable, true);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                return false;
            }
            return false;
        }

        /// <summary>
        /// Gamma值改变为1 2050
        /// </summary>
        private unsafe bool Change2053IPCoreGammaTo1(ref ScanBoardProperty scanBdProp)
        {

            try
            {
                //2053
                if ((scanBdProp.StandardLedModuleProp.DriverChipType == ChipType.Chip_ICN2053) || (scanBdProp.StandardLedModuleProp.DriverChipType == ChipType.Chip_ICN2050))
                {
                    int nRefreshRate;
                    int gclkNumPerRef;
                    int nType;
                    // The refresh rate computed here is replaced by one of the two branches below.
                    // Only nType and gclkNumPerRef from this call are used.
                    CommonCaculator.GetGclkInfoByPartNumPerRef(scanBdProp.StandardLedModuleProp.DriverChipType, scanBdProp.SubFields, out nType, out gclkNumPerRef, out nRefreshRate);
                    if (scanBdProp.StandardLedModuleProp.ScanType == ScanType.PWM)
                    {
                        // In PWM scan mode the refresh rate is derived from the GCLK rate. For
                        // example, GCLKRate 12.5 and gclkNumPerRef 1000 give 125 / 12.5 * 1000000 /
                        // 1000 = 10000.
                        nRefreshRate = Convert.ToInt32(125.0f / scanBdProp.GCLKRate * 1000000 / gclkNumPerRef);
                    }
                    else
                    {
                        // Outside PWM scan mode the refresh rate is RefNumPerVs times 60. For
                        // example, 50 gives 3000.
                        nRefreshRate = scanBdProp.RefNumPerVs * 60;
                    }
                    // The 256 ints become exactly 512 bytes after GetGammaTableValue2053, which
                    // matches the 512-byte copy into RedGammaTable below.
                    int[] gammaArray = new int[256];
                    // The fixed statement pins the array so CalibrationGamma can fill it through a
                    // raw pointer without it moving. A negative return from CalibrationGamma is
                    // treated as failure, and no table or file is written.
                    fixed (int* Output = &gammaArray[0])
                    {
                        if (CalibrationGamma(Output, nRefreshRate) < 0)
                        {
                            return false;
                        }
                    }


                    // The packed bytes replace the first 512 bytes of the red gamma table on the
                    // caller's property.
                    Array.Copy(GetGammaTableValue2053(gammaArray), 0, scanBdProp.RedGammaTable, 0, 512);
                    // This helper has no file parameter, so it always writes to
                    // ConstValue.TEMP_GAMMA_FILE.
                    GammaFileCreator.WriteGammaTable(ConstValue.TEMP_GAMMA_FILE, scanBdProp.RedGammaTable, true);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }

            // Chips other than ICN2053 and ICN2050 skip all the work and still return true.
            return true;
        }


        /// <summary>
        /// 获取2053Gamma表的内容 
        /// </summary>
        /// <param name="gammaArray">Gamma数组</param>
        /// <returns>Gamma表的值</returns> 
        public Byte[] GetGammaTableValue2053(Int32[] gammaArray)
        {
            // Each int becomes two bytes, low byte first, so only its lower 16 bits survive. For
            // example, 0x0234 gives 0x34 then 0x02, and 256 entries give 512 bytes.
            Byte[] outputs = new Byte[gammaArray.Length * 2];
            int index = 0;
            for (Int32 i = 0; i < gammaArray.Length; i++)
            {
                outputs[index] = (Byte)(gammaArray[i]);
                index++;
                outputs[index] = (Byte)(gammaArray[i] >> 8);
                index++;
            }
            return outputs;
        }

        /// <summary>
        ///获取精细灰度使能开关状态
        /// </summary>
        private void GetGrayCoefficientEN()
        {
            // The read goes only to the first sender/port pair. Its reply is handled later by
            // CompleteRequestDealing under the tag "GetGrayCoefficientEN", and this method does
            // not wait for it.
            List<ScreenPortAddrInfo> portList;
            LEDDisplayInfoList[_curSelectScreenIndex].GetScreenPortAddrInfo(out portList);
            // An empty port list produces a localized notice through UpdateRecv and sends nothing.
            if (portList.Count < 1)
            {
                UpdateRecv(GetLanguageInfo("ScreenListisNull", "屏体列表为空"));
                return;
            }

            ScreenPortAddrInfo scanAddrInfo = portList[0];

            PackageRequestReadData request = TGProtocolParser.GetGrayCoefficientEN(_selectedPortName,
                                                                                    0xFE,
                                                                                    scanAddrInfo.SenderIndex,
                                                                                    scanAddrInfo.PortIndex,
                                                                                    0,
                                                                                    Nova.LCT.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                                                                                    "GetGrayCoefficientEN",
                                                                                    null,
                                                                                    CompleteRequestDealing
                                                                                    );


            _serverProxy.SendRequestReadData(request);
        }

        private bool SetGrayCoefficientEN(byte val)
        {
            // Every callback created in the loop captures this bRest, so it always holds the
            // outcome of the most recent reply.
            bool bRest = false;
            List<ScreenPortAddrInfo> portList;
            LEDDisplayInfoList[_curSelectScreenIndex].GetScreenPortAddrInfo(out portList);
            if (portList.Count < 1)
            {
                UpdateRecv(GetLanguageInfo("ScreenListisNull", "屏体列表为空"));
                return false;
            }
            // A single AutoResetEvent serves all ports. It resets after each successful WaitOne,
            // so each port in turn waits for its own Set.
            AutoResetEvent waitForReply = new AutoResetEvent(false);
            for (int i = 0; i < portList.Count; i++)
            {

                CompletePackageRequestEventHandler callback = null;
                // The variable is declared as null before the lambda is assigned. A reply counts
                // as success only when packing succeeded, communication was Ok and the ack code is
                // 0.
                callback = (sender, e) =>
                {
                    if (e.Request.PackResult != PackageResults.Success || e.Request.CommResult != Nova.IO.Port.CommResults.Ok || e.Request.AckCode != 0)
                    {
                        bRest = false;
                        SystemLogCtrl.Error(String.Format("#sll >> ImagequalityEdit >> RequestComplete >> 设置精细灰度使能开关状态失败e.Request.PackResult：{0}, e.Request.CommResult:{1}, e.Request.AckCode:{2}",
                                                                e.Request.PackResult,
                                                                e.Request.CommResult,
                                                                e.Request.AckCode));
                    }
                    else
                    {
                        bRest = true;
                    }
                    waitForReply.Set();
                };
                PackageRequestWriteData request = TGProtocolParser.SetGrayCoefficientEN(_selectedPortName,
                                                                    portList[i].SenderIndex,
                                                                    portList[i].PortIndex,
                                                                    SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                                                                    Nova.LCT.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                                                                    string.Empty,
                                                                    val,
                                                                    false,
                                                                    null,
                                                                    callback);
                _serverProxy.SendRequestWriteData(request);
                // A port that gives no reply in 2000 ms fails the setting, as a failure reply does.
                if (!waitForReply.WaitOne(2000, false))
                {
                    SystemLogCtrl.Error(String.Format("#sll >> ImagequlityEngineFunction >>SetScannerRGBColor >> 设置精细灰度使能开关状态超时！"));
                    return false;
                }



                else if (!bRest)
                {
                    return false;
                }
            }
            // This line is reached only after every port has replied successfully, and the port
            // list is known to be non-empty, so bRest is true here.
            return bRest;

        }

        /// <summary>
        /// 设置接收卡自测试模式
        /// </summary>
        /// <param name="val">自测试模式</param>
        /// <returns>true正确，false失败</returns>
        private bool SetSelfTestMode(TestMode val)
        {
            // This follows the same send-and-wait pattern as SetGrayCoefficientEN, with the
            // TestMode value passed unchanged to every port.
            bool bRest = false;
            List<ScreenPortAddrInfo> portList;
            LEDDisplayInfoList[_curSelectScreenIndex].GetScreenPortAddrInfo(out portList);
            if (portList.Count < 1)
            {
                UpdateRecv(GetLanguageInfo("ScreenListisNull", "屏体列表为空"));
                return false;
            }
            SystemLogCtrl.Error(String.Format("#sll >> ImagequalityEditFunction >>SetSelfTestModet>> 开始设置自测试模式！"));
            AutoResetEvent waitForReply = new AutoResetEvent(false);
            // Ports are handled strictly one after another: the next request is sent only after
            // the previous port has replied. Ports set before a failure keep the new mode.
            for (int i = 0; i < portList.Count; i++)
            {

                CompletePackageRequestEventHandler callback = null;
                callback = (sender, e) =>
                {
                    if (e.Request.PackResult != PackageResults.Success || e.Request.CommResult != Nova.IO.Port.CommResults.Ok || e.Request.AckCode != 0)
                    {
                        bRest = false;
                        SystemLogCtrl.Error(String.Format("#sll >> ImagequalityEdit >> RequestComplete >> 设置接收卡自测试模式失败e.Request.PackResult：{0}, e.Request.CommResult:{1}, e.Request.AckCode:{2}",
                                                                e.Request.PackResult,
                                                                e.Request.CommResult,
                                                                e.Request.AckCode));
                    }
                    else
                    {
                        bRest = true;
                    }
                    waitForReply.Set();
                };
                PackageRequestWriteData request = TGProtocolParser.SetSelfTestMode(_selectedPortName,
                                                                    portList[i].SenderIndex,
                                                                    portList[i].PortIndex,
                                                                    SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                                                                    Nova.LCT.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                                                                    string.Empty,
                                                                    false,
                                                                    val,
                                                                    null,
                                                                    callback);
                _serverProxy.SendRequestWriteData(request);
                // A timeout or an explicit failure reply returns false at once.
                if (!waitForReply.WaitOne(2000, false))
                {
                    SystemLogCtrl.Error(String.Format("#sll >> ImagequlityEngineFunction >>SetScannerRGBColor >> 设置自测试模式超时！"));
                    return false;
                }
                else if (!bRest)
                {
                    return false;
                }
            }
            SystemLogCtrl.Error(String.Format("#sll >> ImagequalityEditFunction >>SetSelfTestModet>> 设置自测试模式完成！"));
            // Reaching this line means every port acknowledged, so the result is true.
            return bRest;
        }

        /// <summary>
        /// 设置接收卡自测试画面RGB
        /// </summary>
        /// <param name="val">RGB值</param>
        /// <returns>true正确，false失败</returns>
        private bool SetScannerRGBColor(byte[] val)
        {
            // The same val array is sent to every port. Processing stops at the first port that
            // fails or stays silent, and ports already written keep the new colour.
            bool bRest = false;
            List<ScreenPortAddrInfo> portList;
            LEDDisplayInfoList[_curSelectScreenIndex].GetScreenPortAddrInfo(out portList);
            if (portList.Count < 1)
            {
                UpdateRecv(GetLanguageInfo("ScreenListisNull", "屏体列表为空"));
                return false;
            }
            AutoResetEvent waitForReply = new AutoResetEvent(false);
            for (int i = 0; i < portList.Count; i++)
            {

                CompletePackageRequestEventHandler callback = null;
                callback = (sender, e) =>
                {
                    if (e.Request.PackResult != PackageResults.Success || e.Request.CommResult != Nova.IO.Port.CommResults.Ok || e.Request.AckCode != 0)
                    {
                        bRest = false;
                        SystemLogCtrl.Error(String.Format("#sll >> ImagequalityEdit >> RequestComplete >> 设置接收卡自测试画面RGB失败e.Request.PackResult：{0}, e.Request.CommResult:{1}, e.Request.AckCode:{2}",
                                                                e.Request.PackResult,
                                                                e.Request.CommResult,
                                                                e.Request.AckCode));
                    }
                    else
                    {
                        bRest = true;
                    }
                    waitForReply.Set();

                };
                PackageRequestWriteData request = TGProtocolParser.SetScannerRGBColor(_selectedPortName,
                                                                    portList[i].SenderIndex,
                                                                    portList[i].PortIndex,
                                                                    SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                                                                    Nova.LCT.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                                                                    string.Empty,
                                                                    false,
                                                                    val,
                                                                    null,
                                                                    callback);
                _serverProxy.SendRequestWriteData(request);
                // A silent port ends the method after 2000 ms, so the worst case is a single
                // timeout rather than one per port.
                if (!waitForReply.WaitOne(2000, false))
                {
                    SystemLogCtrl.Error(String.Format("#sll >> ImagequlityEngineFunction >>SetScannerRGBColor >> 自测试画面RGB超时！"));
                    return false;
                }
                else if (!bRest)
                {
                    return false;
                }
            }
            return bRest;
        }

        /// <summary>
        /// 设置亮度读取亮度
        /// </summary>
        private void SetBrightness(ScanBoardGammaBackUpInfo BrightnessInfo)
        {
            // Progress text and the requested global brightness are shown through UpdateRecv
            // before any request is sent.
            string info = string.Empty;
            List<ScreenPortAddrInfo> portList;
            LEDDisplayInfoList[_curSelectScreenIndex].GetScreenPortAddrInfo(out portList);
            if (portList.Count < 1)
            {
                info = GetLanguageInfo("ScreenListisNull", "屏体列表为空");
                UpdateRecv(info);
                return;
            }
            info = GetLanguageInfo("SetLight", "设置亮度：");
            UpdateRecv(info + BrightnessInfo.Brightness.ToString());
            // Each port receives four writes in a fixed order: global, red, green, then blue
            // brightness. A CustomTransform.Delay call sits between consecutive writes.
            for (int i = 0; i < portList.Count; i++)
            {
                CompletePackageRequestEventHandler callback = null;
                // Only the last port's final request, the blue one, carries the
                // CompleteRequestDealing callback. Every earlier request is sent without a
                // callback.
                if (i == portList.Count - 1)
                {
                    callback = new CompletePackageRequestEventHandler(CompleteRequestDealing);
                }

                //全局亮度
                PackageRequestWriteData request = TGProtocolParser.SetGlobalBrightness(_selectedPortName,
                                                                                            portList[i].SenderIndex,
                                                                                            portList[i].PortIndex,
                                                                                            SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                                                                                            Nova.LCT.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                                                                                            "SetBrightness",
                                                                                            false,
                                                                                            BrightnessInfo.Brightness,
                                                                                            null,
                                                                                            null
                                                                         );

                _serverProxy.SendRequestWriteData(request);
                // This pause spaces the writes to the same port and is repeated after the red and
                // green requests.
                CustomTransform.Delay(20, 1);

                //红色亮度
                request = TGProtocolParser.SetRedBrightness(_selectedPortName,
                                                                                portList[i].SenderIndex,
                                                                                 portList[i].PortIndex,
                                                                                 SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                                                                                 Nova.LCT.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                                                                                "SetBrightnessRed",
                                                                                false,
                                                                                BrightnessInfo.RBrightness,
                                                                                null,
                                                                                null);

                _serverProxy.SendRequestWriteData(request);
                CustomTransform.Delay(20, 1);

                //绿色亮度
                request = TGProtocolParser.SetGreenBrightness(_selectedPortName,
                                                                                portList[i].SenderIndex,
                                                                                portList[i].PortIndex,
                                                                                SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                                                                                Nova.LCT.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                                                                                "SetBrightnessGreen",
                                                                                false,
                                                                                BrightnessInfo.GBrightness,
                                                                                null,
                                                                               null);

                _serverProxy.SendRequestWriteData(request);
                CustomTransform.Delay(20, 1);

                //蓝色亮度
                request = TGProtocolParser.SetBlueBrightness(_selectedPortName,
                                                                                portList[i].SenderIndex,
                                                                                portList[i].PortIndex,
                                                                                SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                                                                                Nova.LCT.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                                                                                "SetBrightnessBlue",
                                                                                false,
                                                                                BrightnessInfo.BBrightness,
                                                                                null,
                                                                                callback);

                _serverProxy.SendRequestWriteData(request);

                //等待回应
                if (i == portList.Count - 1)
                {
                    // The method waits up to 20000 ms on the shared auBright event, and only after
                    // the very last request. A timeout is logged but not returned, and the method
                    // ends normally.
                    if (!auBright.WaitOne(20000, false))
                    {
                        SystemLogCtrl.Error(String.Format("#sll >> ImagequlityEngineFunction >>SetBrightness >> 设置亮度超时！"));
                    }
                }
            }
        }

        /// <summary>
        /// 设置校正开关状态
        /// </summary>
        /// <param name="isOpen">使能，开True，关False,不管是开或者关都只进行一次发送请求</param>
        private void SetHWCorrectionSwitchState(bool isOpen)
        {
            // The same isOpen value is sent to every port, once per port, and none of the requests
            // is awaited.
            SystemLogCtrl.Error(String.Format("#sll >> ImagequalityEditFunction >>SetSelfTestModet>> 开始设置校正开关！"));
            List<ScreenPortAddrInfo> portList;
            LEDDisplayInfoList[_curSelectScreenIndex].GetScreenPortAddrInfo(out portList);
            if (portList.Count < 1)
            {
                UpdateRecv(GetLanguageInfo("ScreenListisNull", "屏体列表为空"));
                return;
            }
            for (int i = 0; i < portList.Count; i++)
            {
                CompletePackageRequestEventHandler callback = null;
                // Only the last port's request gets CompleteRequestDealing as its callback, so
                // only its reply reaches that handler.
                if (i == portList.Count - 1)
                {
                    callback = new CompletePackageRequestEventHandler(CompleteRequestDealing);
                }
                // The correction type is fixed at CorrectType._74HC595 whatever the screen or
                // chip.
                PackageRequestWriteData request = TGProtocolParser.SetCorrectionOn(_selectedPortName,
                                                                                            portList[i].SenderIndex,
                                                                                            portList[i].PortIndex,
                                                                                            SystemAddress.SCANBOARD_BROADCAST_ADDRESS,
                                                                                            Nova.LCT.GigabitSystem.Common.CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT,
                                                                                            "SetCorrectionOn",
                                                                                            false,
                                                                                            isOpen,
                                                                                            CorrectType._74HC595,//暂定595
                                                                                            false,
                                                                                            null,
                                                                                            callback
                                                                         );

                _serverProxy.SendRequestWriteData(request);
            }

            SystemLogCtrl.Error(String.Format("#sll >> ImagequalityEditFunction >>SetSelfTestModet>> 设置校正开关完成！"));
        }

        /// <summary>
        /// 设置灰度彩图
        /// </summary>
        /// <param name="color"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        private bool GrayScaleCreateImage(Color color, ushort val)
        {
            // The level is split little-endian. For example, 300 (0x012C) gives 0x2C then 0x01.
            byte[] bytes = new byte[] { (byte)val, (byte)(val >> 8) };
            // The other two channels are zeroed only when the colour differs from _LastGrayColor,
            // so repeated calls with the same colour send just one write. Channels 0, 1 and 2
            // carry red, green and blue.
            if (color != _LastGrayColor)
            {
                if (color == Color.Red)
                {
                    if (!SetGrayScaleState(1, new byte[2] { 0x00, 0x00 }, true) ||
                        !SetGrayScaleState(2, new byte[2] { 0x00, 0x00 }, true))
                    {
                        return false;
                    }
                }
                else if (color == Color.Green)
                {
                    if (!SetGrayScaleState(0, new byte[2] { 0x00, 0x00 }, true) ||
                        !SetGrayScaleState(2, new byte[2] { 0x00, 0x00 }, true))
                    {
                        return false;
                    }
                }
                else if (color == Color.Blue)
                {
                    if (!SetGrayScaleState(0, new byte[2] { 0x00, 0x00 }, true) ||
                        !SetGrayScaleState(1, new byte[2] { 0x00, 0x00 }, true))
                    {
                        return false;
                    }
                }
                // This line is reached only if the zeroing writes succeeded. A colour other than
                // red, green or blue zeroes nothing but is still recorded here.
                _LastGrayColor = color;
            }
            bool re = true;
            if (color == Color.Red)
            {
                // The channel write's result is the method's result.
                re = SetGrayScaleState(0, bytes, true);
            }
            else if (color == Color.Green)
            {
                re = SetGrayScaleState(1, bytes, true);
            }
            else if (color == Color.Blue)
            {
                re = SetGrayScaleState(2, bytes, true);
            }
            // A colour other than red, green or blue writes no channel and returns true.
            return re;
        }


        /// <summary>
        /// 白设置灰度图
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private bool WhiteGrayScaleCreateImage(int val)
        {
            bool re = false;
            // The low 16 bits of val go to all three channels as two little-endian bytes. Because
            // of &&, writing stops at the first channel that fails.
            byte[] bytes = new byte[] { (byte)val, (byte)(val >> 8) };
            if (SetGrayScaleState(0, bytes, true) &&
                SetGrayScaleState(1, bytes, true) &&
                SetGrayScaleState(2, bytes, true))
            {
                re = true;
            }
            else
            {
                re = false;
            }

            // Values above 65535 also send bits 16–23 to each channel through
            // Set22bitGrayScaleState. For example, 70000 (0x11170) writes 0x70 and 0x11, then
            // 0x01. At 65535 or below no high byte is written.
            if (val > 65535 && re)
            {
                byte[] bytesvalhigh = new byte[] { (byte)(val >> 16) };
                if (Set22bitGrayScaleState(0, bytesvalhigh) &&
                    Set22bitGrayScaleState(1, bytesvalhigh) &&
                    Set22bitGrayScaleState(2, bytesvalhigh))
                {
                    re = true;
                }
                else
                {
                    re = false;
                }
            }
            return re;
        }

        #endregion
    }
}
