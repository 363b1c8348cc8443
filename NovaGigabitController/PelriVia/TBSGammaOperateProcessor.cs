/*
 * Computes gamma lookup tables for receiving cards, encodes them as byte blocks and writes them
 * through the server proxy to the configured senders and ports, first to a redundant sender port
 * where one is listed. Run drives the sequence. GetGammaTable fills gammaTable through
 * GetGammaArr, GetAddress fills dicAddr for the current distribution mode, FormateVonversion
 * encodes each table into sendTable under its address, and SendGammaToScann pushes the gamma
 * maximum and then every block. Each step reads what the previous one filled, so the order
 * matters. The public fields distrubuted and gray must be set before Run.
 */
using Nova.LCT.GigabitSystem.Common;
using Nova.Lct.Framework.Common;
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using Nova.Lct.Framework.Common.Config;
using Nova.Lct.Framework.Common.Other;
using Nova.Equipment.Protocol;
using Nova.Equipment.Protocol.TGProtocol;
using Nova.LCT.Message.Client;
using Nova.Message.Common;
using Nova.IO.Port;
using Gamma;
using Nova.Lct.Framework.Common.Log;

namespace PelriVia
{
    public class TBSGammaOperateProcessor : BaseWorkThreadProcessor
    {
        /// <summary>
        /// Maps a port name to the sender and port indices reached through it. When non-null it
        /// selects the per-port path in SendGammaToScann, and it is the list GetVideoSourceFormat
        /// polls.
        /// </summary>
        Dictionary<string, List<ScreenPortAddrInfo>> _curAllScreenPortAddrDic;
        /// <summary>
        /// 单元板坐标列表
        /// </summary>
        private List<ScanBoardPosition> _scanBoardPositionList = null;

        /// <summary>
        /// 灰度值
        /// </summary>
        public int[] gray;
        /// <summary>
        /// 拼接模式
        /// </summary>
        public DistrubutedModel distrubuted;
        /// <summary>
        /// Maps each video source to a list of single-entry dictionaries whose key is true for a
        /// table computed with precision on. Type8Bit and Type10Bit hold two entries (on, then off)
        /// and HDR10Bit holds one (on).
        /// </summary>
        Dictionary<GammaSource, List<Dictionary<bool, int[]>>> gammaTable = new Dictionary<GammaSource, List<Dictionary<bool, int[]>>>();
        /// <summary>
        /// 冗余发送信息
        /// </summary>
        private Dictionary<string, Dictionary<string, SenderRedundancyInfo>> _redundancyInfoDicDic;

        /// <summary>
        /// Maps keys of the form mode-source-precision-index, such as "SPI-Type8Bit-1-0", to
        /// receiving-card register addresses. GetAddress fills it, and FormateVonversion and
        /// SystemGammaInt read it.
        /// </summary>
        Dictionary<string, int> dicAddr = new Dictionary<string, int>();
        /// <summary>
        /// Maps a register address to its encoded bytes and is filled by FormateVonversion.
        /// Dictionary.Add throws on a repeated key, so every table must land on a distinct address.
        /// </summary>
        Dictionary<int, byte[]> sendTable = new Dictionary<int, byte[]>();
        /// <summary>
        /// Holds every raw table in the order GetGammaArr produced it; only SystemGammaInt reads
        /// it, to write the text dump.
        /// </summary>
        List<int[]> listG = new List<int[]>();

        /// <summary>
        /// 视频源样式
        /// </summary>
        public GammaSource gammaType;

        /// <summary>
        /// 服务代理对象
        /// </summary>
        private ILCTServerBaseProxy _serverProxy = null;

        /// <summary>
        /// gamma_max feeds the table calculation and is also sent on its own as two bytes.
        /// gamma_max and lowgray_set are saved as settings after a successful send.
        /// </summary>
        GammaParameter _gammaParameters;
        /// <summary>
        /// Stores the given references without copying their contents; scanBoardPositionList
        /// matters only when the screen port dictionary is null.
        /// </summary>
        public TBSGammaOperateProcessor(Dictionary<string, List<ScreenPortAddrInfo>> _curAllScreenPortAddrDic, ILCTServerBaseProxy _serverProxy, GammaParameter gammaParameters, Dictionary<string, Dictionary<string, SenderRedundancyInfo>> redundancyInfoDicDic, List<ScanBoardPosition> scanBoardPositionList=null)
        {
            this._curAllScreenPortAddrDic = _curAllScreenPortAddrDic;
            this._serverProxy = _serverProxy;
            this._gammaParameters = gammaParameters;
            this._redundancyInfoDicDic = redundancyInfoDicDic;
            this._scanBoardPositionList = scanBoardPositionList;
            GammaLog.LogInfo($"{nameof(TBSGammaOperateProcessor)}>>初始化完成");
        }
        /// <summary>
        /// Communication port used for every send on the scan-board position path; that path is
        /// skipped while this is null.
        /// </summary>
        public string SelectedPortName;
        protected override void Run()
        {
            try
            {
                // The result starts as success and is overwritten by the first failing stage, so a
                // failed table calculation skips address lookup, encoding and sending entirely.
                _resultData = new ResultData();
                _resultData.ReplyPackageResult = ReplyPackageResult.RequestSucceed;
                _resultData.ResultMsg = "SendGammaTableSucceed" + ReplyPackageResult.RequestSucceed.ToString();
                GammaLog.LogInfo($"{nameof(GetGammaTable)}>>开始获取Gamma表");
                if (!GetGammaTable())
                {
                    GammaLog.LogInfo($"{nameof(GetGammaTable)}>>获取Gamma表失败");

                    _resultData.ReplyPackageResult = ReplyPackageResult.SimplyCommandSendFailed;
                    _resultData.ResultMsg = "SendGammaTable" + ReplyPackageResult.SimplyCommandSendFailed.ToString();
                }
                else
                {
                    // GetAddress must run before FormateVonversion, because encoding looks each
                    // table's key up in dicAddr and a missing key gives address 0.
                    GetAddress();
                    GammaLog.LogInfo($"{nameof(GetAddress)}>>获取发送地址完成");
                    FormateVonversion();
                    GammaLog.LogInfo($"{nameof(FormateVonversion)}>>Gamma表格式转换完成");
                    // A false here means one send failed; tables written to earlier ports or
                    // addresses before that failure stay written.
                    if (!SendGammaToScann())
                    {
                        GammaLog.LogInfo($"{nameof(SendGammaToScann)}>>发送Gamma表失败");
                        _resultData.ReplyPackageResult = ReplyPackageResult.SimplyCommandSendFailed;
                        _resultData.ResultMsg = "SendGammaTable" + ReplyPackageResult.SimplyCommandSendFailed.ToString();
                    }
                    else
                    {
                        //保存系统Gamma启动设置
                        GammaConfig.SetSetting("gamma_max", _gammaParameters.gamma_max.ToString());
                        GammaConfig.SetSetting("lowgray_set", _gammaParameters.lowgray_set.ToString());

                        // This dump runs after the sends. An exception here, for example when the
                        // log folder does not exist, still reaches the catch and reports failure
                        // even though the tables were already written.
                        SystemGammaInt();
                    }
                }
                // On every path without an exception the callback receives this processor and the
                // final result exactly once here.
                _resultFunc(this, _resultData);
            }
            catch (Exception ex)
            {
                GammaLog.LogInfo($"{nameof(TBSGammaOperateProcessor)} >> Run >>" + ex.Message);
                // Any exception, including one from a dump file or from a repeated sendTable
                // address, replaces the result with a failure before the callback runs.
                _resultData = new ResultData();
                _resultData.ReplyPackageResult = ReplyPackageResult.SimplyCommandSendFailed;
                _resultData.ResultMsg = "SendGammaTableSucceed" + ReplyPackageResult.SimplyCommandSendFailed.ToString();
                _resultFunc(this, _resultData);
            }
        }

        private void SystemGammaInt()
        {
            // Writes each raw table in listG as text, 32 values per line, under an address picked
            // from dicAddr by position. The k-th table gets the value of the k-th entry in
            // enumeration order, and the file is overwritten on each call.
            StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\LctLog\SendIntGammaTable.txt", false);

            int m = 0;
            int k = 0;
            foreach (var item in listG)
            {
                int n = 0;
                // Walks dicAddr up to position k and writes that entry's address. Once k passes
                // the number of entries, the remaining tables are written with no address line.
                foreach (var i in dicAddr)
                {
                    if (n == k)
                    {
                        sw.Write("地址：" + i.Value.ToString());
                        sw.Write("\n");
                        k++;
                        n++;
                        break;
                    }
                    n++;
                }

                foreach (int i in item)
                {
                    sw.Write(i.ToString() + "\t");
                    // m is never reset between tables, so line breaks fall after every 32 values
                    // counted across all tables, not at the start of each table.
                    m++;
                    if (m >= 32)
                    {
                        m = 0;
                        sw.Write("\n");
                    }
                }
                sw.Write("\n");
                sw.Write("》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》");
                sw.Write("\n");
            }
            sw.Close();
            sw.Dispose();
        }
        private void SystemGammaByte(Dictionary<int, byte[]> send)
        {
            // Writes the encoded blocks, before tripling, as decimal bytes under their register
            // addresses. As in SystemGammaInt, the byte counter runs on across blocks and the file
            // is overwritten.
            StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\LctLog\SendByteGammaTable.txt", false);
            int m = 0;
            foreach (KeyValuePair<int, byte[]> item in send)
            {
                sw.Write("地址：" + item.Key.ToString());
                sw.Write("\n");
                foreach (byte i in item.Value)
                {
                    sw.Write(i.ToString() + "   ");
                    m++;
                    if (m >= 32)
                    {
                        m = 0;
                        sw.Write("\n");
                    }
                }
                sw.Write("\n");
                sw.Write("》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》》");
                sw.Write("\n");
            }
            sw.Close();
            sw.Dispose();
        }
        /// <summary>
        /// 计算Gamma表
        /// </summary>
        /// <returns></returns>
        private bool GetGammaTable()
        {
            // Precision-on tables use gray[1] and precision-off tables gray[0], so gray must hold
            // at least two values. On the first failed calculation the method returns false, and
            // gammaTable keeps only the sources finished before it.
            var keyValuePair = new List<Dictionary<bool, int[]>>();
            gammaTable.Clear();
            if (distrubuted == DistrubutedModel.SPI)
            {
                // SPI mode uses 18-bit data with precision on and 16-bit with it off.
                keyValuePair.Add(GetGammaArr(out bool issucceed, _gammaParameters, 8, 1, 18, gray[1]));

                if (!issucceed)
                {
                    return false;
                }
                keyValuePair.Add(GetGammaArr(out bool issucceed1, _gammaParameters, 8, 0, 16, gray[0]));
                if (!issucceed1)
                {
                    return false;
                }
                gammaTable.Add(GammaSource.Type8Bit, keyValuePair);

                keyValuePair = new List<Dictionary<bool, int[]>>();
                keyValuePair.Add(GetGammaArr(out bool issucceed2, _gammaParameters, 10, 1, 18, gray[1]));

                if (!issucceed2)
                {
                    return false;
                }
                keyValuePair.Add(GetGammaArr(out bool issucceed3, _gammaParameters, 10, 0, 16, gray[0]));
                if (!issucceed3)
                {
                    return false;
                }
                gammaTable.Add(GammaSource.Type10Bit, keyValuePair);

                keyValuePair = new List<Dictionary<bool, int[]>>();
                // HDR10Bit gets only a precision-on table, built with the same arguments as the
                // first Type10Bit table. FormateVonversion relies on this when it forces precision
                // 1 into the HDR key.
                keyValuePair.Add(GetGammaArr(out bool issucceed4, _gammaParameters, 10, 1, 18, gray[1]));
                if (!issucceed4)
                {
                    return false;
                }
                gammaTable.Add(GammaSource.HDR10Bit, keyValuePair);
            }
            else
            {
                // Modes other than SPI use 24-bit data for every table.
                keyValuePair.Add(GetGammaArr(out bool issucceed, _gammaParameters, 8, 1, 24, gray[1]));

                if (!issucceed)
                {
                    return false;
                }
                keyValuePair.Add(GetGammaArr(out bool issucceed1, _gammaParameters, 8, 0, 24, gray[0]));
                if (!issucceed1)
                {
                    return false;
                }
                gammaTable.Add(GammaSource.Type8Bit, keyValuePair);

                keyValuePair = new List<Dictionary<bool, int[]>>();
                keyValuePair.Add(GetGammaArr(out bool issucceed2, _gammaParameters, 10, 1, 24, gray[1]));

                if (!issucceed2)
                {
                    return false;
                }
                keyValuePair.Add(GetGammaArr(out bool issucceed3, _gammaParameters, 10, 0, 24, gray[0]));
                if (!issucceed3)
                {
                    return false;
                }
                gammaTable.Add(GammaSource.Type10Bit, keyValuePair);

                keyValuePair = new List<Dictionary<bool, int[]>>();
                keyValuePair.Add(GetGammaArr(out bool issucceed4, _gammaParameters, 10, 1, 24, gray[1]));
                if (!issucceed4)
                {
                    return false;
                }
                gammaTable.Add(GammaSource.HDR10Bit, keyValuePair);
            }

            return true;
        }
        /// <summary>
        /// 发送Gamma表
        /// </summary>
        public bool SendGammaToScann()
        {
            // gamma_max goes out as two bytes, low byte first, and bits above 16 are dropped. For
            // 5000 (0x1388) the bytes are 0x88 then 0x13.
            byte[] maxValueData = new byte[2];
            maxValueData[0] = (byte)_gammaParameters.gamma_max;
            maxValueData[1] = (byte)(_gammaParameters.gamma_max >> 8);
            Dictionary<int, byte[]> keyValuePairs = new Dictionary<int, byte[]>();
            foreach (var item in sendTable)
            {
                // Each encoded block is sent as three identical copies back to back, so a 512-byte
                // block becomes 1536 bytes.
                byte[] tripled = new byte[item.Value.Length * 3];
                Array.Copy(item.Value, tripled, item.Value.Length);
                Array.Copy(item.Value, 0, tripled, item.Value.Length, item.Value.Length);
                Array.Copy(item.Value, 0, tripled, item.Value.Length * 2, item.Value.Length);
                keyValuePairs.Add(item.Key, tripled);
            }

            // The dump records sendTable before tripling, so the sizes it shows are a third of
            // what is sent.
            SystemGammaByte(sendTable);
            GammaLog.LogInfo($"{nameof(SendGammaToScann)}>>开始往对应地址上发Gamma值");
            // The screen port dictionary takes precedence: when it is non-null, the position list
            // and SelectedPortName are ignored. When neither path is available the method returns
            // false without sending anything.
            if (_curAllScreenPortAddrDic != null)
            {
                foreach (string portName in _curAllScreenPortAddrDic.Keys)
                {
                    for (int i = 0; i < _curAllScreenPortAddrDic[portName].Count; i++)
                    {
                        GammaLog.LogInfo($"{nameof(SendGammaToScann)}>>网口名称》》》》》》》{portName}");
                        //冗余端口发送
                        if (_redundancyInfoDicDic.ContainsKey(portName))
                        {
                            GammaLog.LogInfo($"{nameof(SendGammaToScann)}>>开始发冗余网口》》》{portName}");

                            // The redundancy entry is found by port name and then by
                            // "SenderIndex-PortIndex-" with the trailing dash, e.g. "0-3-". A
                            // match sends the maximum and all tables through the slave sender and
                            // port to the broadcast scan-board address.
                            string key = $"{_curAllScreenPortAddrDic[portName][i].SenderIndex}-{_curAllScreenPortAddrDic[portName][i].PortIndex}-";
                            if (_redundancyInfoDicDic[portName].ContainsKey(key))
                            {
                                if (!CommonSendCommand((int)AddressMapping.ScannerGammaMaxAddr, "SendGammaTable", maxValueData, portName, _redundancyInfoDicDic[portName][key].SlaveSenderIndex, _redundancyInfoDicDic[portName][key].SlavePortIndex, SystemAddress.SCANBOARD_BROADCAST_ADDRESS))
                                {
                                    GammaLog.LogInfo($"CommonSendCommand>>主设备网口发送失败：");
                                    GammaLog.LogInfo($"CommonSendCommand>>网口：{portName}" +
                                                      $"发送卡序号：{ _curAllScreenPortAddrDic[portName][i].SenderIndex}" +
                                                      $"接收卡序号：{SystemAddress.SCANBOARD_BROADCAST_ADDRESS}" +
                                                      $"接收卡地址：{(int)AddressMapping.ScannerGammaMaxAddr}");
                                    return false;
                                }
                                foreach (var item in keyValuePairs)
                                {
                               
                                    if (!CommonSendCommand(item.Key, "SendGammaTable", item.Value, portName, _redundancyInfoDicDic[portName][key].SlaveSenderIndex, _redundancyInfoDicDic[portName][key].SlavePortIndex, SystemAddress.SCANBOARD_BROADCAST_ADDRESS))
                                    {
                                        GammaLog.LogInfo($"CommonSendCommand>>冗余网口发送失败：");
                                        GammaLog.LogInfo($"CommonSendCommand>>网口：{portName}" +
                                                          $"发送卡序号：{ _redundancyInfoDicDic[portName][key].SlaveSenderIndex}" +
                                                          $"接收卡序号：{SystemAddress.SCANBOARD_BROADCAST_ADDRESS}" +
                                                          $"接收卡地址：{item.Key}");
                                        return false;
                                    }
                                }
                            }
                            GammaLog.LogInfo($"{nameof(SendGammaToScann)}>>冗余网口发送完成》》》{portName}");

                        }
                        // The main sender and port always receive the maximum first and then every
                        // table, whether or not a redundant copy was sent. Any single failure
                        // returns false at once, leaving later ports and addresses unsent.
                        GammaLog.LogInfo($"{nameof(SendGammaToScann)}>>开始往主设备发Gamma表》》》{portName}");

                        if (!CommonSendCommand((int)AddressMapping.ScannerGammaMaxAddr, "SendGammaTable", maxValueData, portName, _curAllScreenPortAddrDic[portName][i].SenderIndex, _curAllScreenPortAddrDic[portName][i].PortIndex, SystemAddress.SCANBOARD_BROADCAST_ADDRESS))
                        {
                            GammaLog.LogInfo($"CommonSendCommand>>主设备网口发送失败：");
                            GammaLog.LogInfo($"CommonSendCommand>>网口：{portName}" +
                                              $"发送卡序号：{ _curAllScreenPortAddrDic[portName][i].SenderIndex}" +
                                              $"接收卡序号：{SystemAddress.SCANBOARD_BROADCAST_ADDRESS}" +
                                              $"接收卡地址：{(int)AddressMapping.ScannerGammaMaxAddr}");
                            return false;
                        }
                        foreach (var item in keyValuePairs)
                        {                        
                            if (!CommonSendCommand(item.Key, "SendGammaTable", item.Value, portName, _curAllScreenPortAddrDic[portName][i].SenderIndex, _curAllScreenPortAddrDic[portName][i].PortIndex, SystemAddress.SCANBOARD_BROADCAST_ADDRESS))
                            {
                                GammaLog.LogInfo($"CommonSendCommand>>主设备网口发送失败：");
                                GammaLog.LogInfo($"CommonSendCommand>>网口：{portName}" +
                                                  $"发送卡序号：{ _curAllScreenPortAddrDic[portName][i].SenderIndex}" +
                                                  $"接收卡序号：{SystemAddress.SCANBOARD_BROADCAST_ADDRESS}" +
                                                  $"接收卡地址：{item.Key}");
                                return false;
                            }
                        }
                        GammaLog.LogInfo($"{nameof(SendGammaToScann)}>>主设备发Gamma表完成》》》{portName}");
                    }
                }
            }
            else if (_scanBoardPositionList != null && this.SelectedPortName != null)
            {
                for (int i = 0; i < _scanBoardPositionList.Count; i++)
                {
                    // A sender index of -1 or 255 becomes 255; any other value is cast to a byte
                    // as it is.
                    byte sendCard = (byte)((_scanBoardPositionList[i].SenderIndex == -1 || _scanBoardPositionList[i].SenderIndex == 255) ? 255 : _scanBoardPositionList[i].SenderIndex);
                    byte portIndex = (byte)((_scanBoardPositionList[i].SenderIndex == -1 || _scanBoardPositionList[i].SenderIndex == 255 || _scanBoardPositionList[i].PortIndex == -1 || _scanBoardPositionList[i].PortIndex == 255) ? 255 : _scanBoardPositionList[i].PortIndex);
                    // A wildcard widens every level below it. The port becomes 255 when the sender
                    // or port is -1 or 255, and the scan board becomes broadcast when any of the
                    // three is a wildcard. For SenderIndex 2, PortIndex -1 and ScanBdIndex 5, the
                    // send goes to sender 2, port 255, broadcast scan board.
                    ushort scanBoardIndex = (ushort)((_scanBoardPositionList[i].SenderIndex == -1 || _scanBoardPositionList[i].PortIndex == -1 || _scanBoardPositionList[i].ScanBdIndex == -1 || _scanBoardPositionList[i].SenderIndex == 255 || _scanBoardPositionList[i].PortIndex == 255 || _scanBoardPositionList[i].ScanBdIndex == SystemAddress.SCANBOARD_BROADCAST_ADDRESS) ? SystemAddress.SCANBOARD_BROADCAST_ADDRESS : _scanBoardPositionList[i].ScanBdIndex);

                    // Only the tag differs from the table sends; the maximum is still written
                    // before the tables for each position.
                    if (!CommonSendCommand((int)AddressMapping.ScannerGammaMaxAddr, "SendGammaMax", maxValueData, SelectedPortName, sendCard, portIndex, scanBoardIndex))
                    {
                        GammaLog.LogInfo($"CommonSendCommand>>GammaMax下发失败！");
                        GammaLog.LogInfo($"CommonSendCommand>>通讯口：{SelectedPortName}" +
                                            $"发送卡序号：{sendCard}" +
                                            $"网口序号：{portIndex}" +
                                            $"接收卡序号：{scanBoardIndex}" +
                                            $"接收卡地址：{(int)AddressMapping.ScannerGammaMaxAddr}");
                        return false;
                    }

                    foreach (var item in keyValuePairs)
                    {
                        if (!CommonSendCommand(item.Key, "SendGammaTable", item.Value, SelectedPortName, sendCard, portIndex, scanBoardIndex))
                        {
                            GammaLog.LogInfo($"CommonSendCommand>>gamma表下发失败！");
                            GammaLog.LogInfo($"CommonSendCommand>>通讯口：{SelectedPortName}" +
                                                $"发送卡序号：{sendCard}" +
                                                $"网口序号：{portIndex}" +
                                                $"接收卡序号：{scanBoardIndex}" +
                                                $"接收卡地址：{item.Key}");
                            return false;
                        }
                    }
                }
            }
            else return false;
            return true;
        }

        public void FormateVonversion()
        {
            // Encodes every table in gammaTable into sendTable under the address dicAddr gives for
            // its key: 2 bytes per value for SPI Type8Bit and 4 bytes otherwise. Entries are
            // added, never replaced, so each run needs an empty sendTable and distinct addresses.
            int bytesPerValue = 0;

            string str = "";

            foreach (var item in gammaTable)
            {
                if (distrubuted == DistrubutedModel.SPI)
                {
                    if (item.Key == GammaSource.Type8Bit)
                    {
                        // In SPI mode, 8-bit tables use 2 bytes per value; all other tables use 4.
                        bytesPerValue = 2;

                        int[] data = new int[] { };
                        var valuePairs = item.Value;
                        int count = 0;
                        int address = 0;
                        foreach (var valuePair in valuePairs)
                        {
                            count = 0;
                            address = 0;
                            // Each dictionary holds one key, so using ContainsKey(true) as the key
                            // always fetches its only table: true for a precision-on table, false
                            // otherwise.
                            valuePair.TryGetValue(valuePair.ContainsKey(true), out data);

                            // count++ puts index 0 into this key and leaves count at 1 for the
                            // second key below.
                            str = ($"{distrubuted.ToString()}-{item.Key.ToString()}-{(valuePair.ContainsKey(true) ? 1 : 0)}-{(count++).ToString()}");
                            dicAddr.TryGetValue(str, out address);
                            sendTable.Add(address, GammaT(data, bytesPerValue));

                            // A precision-on SPI 8-bit table is split across two addresses: the
                            // low 16 bits at index 0 and the bits from 16 upward at index 1. For
                            // the 18-bit value 0x2ABCD, the first block gets CD AB and the second
                            // 02 00.
                            if (valuePair.ContainsKey(true))
                            {
                                str = ($"{distrubuted.ToString()}-{ item.Key.ToString()}-{ (valuePair.ContainsKey(true) ? 1 : 0) }-{count.ToString()}");
                                dicAddr.TryGetValue(str, out address);
                                sendTable.Add(address, GammaT(data, bytesPerValue, 1));
                            }
                        }
                    }
                    else
                    {
                        bytesPerValue = 4;//解析数据时数据区长度

                        int[] data = new int[] { };
                        var valuePairs = item.Value;
                        int address = 0;

                        foreach (var valuePair in valuePairs)
                        {
                            address = 0;
                            valuePair.TryGetValue(valuePair.ContainsKey(true), out data);
                            str = ($"{distrubuted.ToString()}-{item.Key.ToString()}-{(valuePair.ContainsKey(true) ? 1 : 0)}-0");
                            // HDR10Bit always uses precision 1 in its key, matching the single
                            // precision-on table GetGammaTable builds for it.
                            if (item.Key == GammaSource.HDR10Bit)
                            {
                                str = ($"{distrubuted.ToString()}-{ item.Key.ToString()}-{ 1}-0");
                            }
                            dicAddr.TryGetValue(str, out address);
                            // Values are left-aligned in a 32-bit word and then written low byte
                            // first: an 18-bit table shifts by 14 and a 16-bit one by 16. The
                            // 18-bit value 0x3FFFF becomes 0xFFFFC000 and is written 00 C0 FF FF.
                            sendTable.Add(address, (valuePair.ContainsKey(true) ? GammaT(data, bytesPerValue, 0, 18) : GammaT(data, bytesPerValue, 0, 16)));
                        }
                    }
                }
                else
                {
                    bytesPerValue = 4;//解析数据时数据区长度

                    int[] data = new int[] { };
                    var valuePairs = item.Value;
                    int address = 0;
                    foreach (var valuePair in valuePairs)
                    {
                        address = 0;
                        valuePair.TryGetValue(valuePair.ContainsKey(true), out data);
                        string s = ($"{distrubuted.ToString()}-{item.Key.ToString()}-{(valuePair.ContainsKey(true) ? 1 : 0)}-0");
                        if (item.Key == GammaSource.HDR10Bit)
                        {
                            s = ($"{distrubuted.ToString()}-{item.Key.ToString()}-{1}-0");
                        }
                        dicAddr.TryGetValue(s, out address);
                        // Outside SPI every table is 24-bit and is shifted left by 8, so 0x123456
                        // is written 00 56 34 12.
                        sendTable.Add(address, GammaT(data, bytesPerValue, 0, 24));
                    }
                }
            }
        }

        /// <summary>
        /// 转换格式
        /// </summary>
        public byte[] GammaT(int[] arr, int len, int sign = 0, int bitDepth = 0)
        {
            // Emits len bytes per value, low byte first. Each value is first shifted left by 32
            // minus bitDepth (no shift when bitDepth is 0), then right by 16 when sign is 1.
            // Higher bytes are dropped, so the output is always arr.Length times len bytes, and
            // the right shifts on the signed int copy bit 31.
            byte[] bytes = new byte[arr.Length * len];
            int k = 0;
            foreach (var item in arr)
            {
                int m = item;
                int i = bitDepth == 0 ? 0 : 32 - bitDepth;
                m <<= i;
                m >>= sign == 1 ? (1 << 4) : 0;
                for (int j = 0; j < len; j++)
                {
                    bytes[k++] = (byte)m;
                    m >>= 8;
                }
            }
            return bytes;
        }
        //CalGclkNumPerRef
        public byte GetGrayScaleByGclkNumPerRef(int maxGammaValue)
        {
            // Returns the bit count of the range holding the value: below 2048 gives 11, and each
            // doubling adds one up to 16 for 32768 through 65536. A value above 65536 falls
            // through to the initial 12; 5000 lies in [4096, 8192) and gives 13.
            int clkVal = maxGammaValue;

            byte GrayScale = 12;
            if (clkVal < 2048)
            {
                GrayScale = 11;
            }
            else if (clkVal >= 2048 && clkVal < 4096)
            {
                GrayScale = 12;
            }
            else if (clkVal >= 4096 && clkVal < 8192)
            {
                GrayScale = 13;
            }
            else if (clkVal >= 8192 && clkVal < 16384)
            {
                GrayScale = 14;
            }
            else if (clkVal >= 16384 && clkVal < 32768)
            {
                GrayScale = 15;
            }
            else if (clkVal >= 32768 && clkVal <= 65536)
            {
                GrayScale = 16;
            }

            return GrayScale;
        }
        /// <summary>
        /// 计算Gamma表
        /// </summary>
        /// <param name="issucceed">是否成功</param>
        /// <param name="gammaParameters">Gamma参数集合</param>
        /// <param name="videoSource">视频模式</param>
        /// <param name="Is22BitOpen">是否开启22Bit</param>
        /// <param name="gammaDataDepth">Gamma表比特深度</param>
        /// <param name="grayDepth">灰阶值</param>
        /// <returns></returns>
        public Dictionary<bool, int[]> GetGammaArr(out bool issucceed, GammaParameter gammaParameters, int videoSource, int Is22BitOpen, int gammaDataDepth, int grayDepth)
        {
            // SPI sets new_data_path_process to 0 and every other mode sets it to 1; the value is
            // passed on to the calculation and also gates the depth override below.
            int new_data_path_process = distrubuted == DistrubutedModel.SPI ? 0 : 1;
            // In SPI mode with precision and low_effect both off, the caller's depths are ignored
            // and both come from gamma_max; for example, 5000 gives 13.
            if (new_data_path_process == 0 && (Is22BitOpen == 0) && (gammaParameters.low_effect == 0))
            {
                grayDepth = GetGrayScaleByGclkNumPerRef(gammaParameters.gamma_max);

                gammaDataDepth = grayDepth;
            }

            issucceed = true;
            GainGammaTable gainGammaTable = new GainGammaTable();
            DataConfig dataConfig = new DataConfig();
            dataConfig.gamma = gammaParameters.gammaValue;//Gamma值(1.8, 2.2, 2.4)

            dataConfig.input_source_bit = videoSource;

            dataConfig.data_path_bit_depth = gammaDataDepth;//数据通路比特深度(用于Gamma编解码比特深度), 范围[8, 24]

            dataConfig.panel_bit_depth = grayDepth;//点屏比特深度
            dataConfig.lumratio = gammaParameters.lumratio;
            dataConfig.lowgray_set = gammaParameters.lowgray_set;
            dataConfig.gamma_max = gammaParameters.gamma_max;
            dataConfig.precision_gray = Is22BitOpen;//是否开启22Bit

            // The flag is inverted on the way in: a low_effect of 0 in the parameters is passed as
            // 1, and any other value is passed as 0.
            dataConfig.low_effect = gammaParameters.low_effect == 0 ? 1 : 0;

            dataConfig.new_data_path_process = new_data_path_process;

            // issucceed ends true only when GainGammaTable.GetGammaTable returns true, since it is
            // compared against issucceed, which is true at this point.
            issucceed = gainGammaTable.GetGammaTable(out int[] table, dataConfig) == issucceed ? issucceed : false;

            // The table is recorded in listG even when the calculation failed, so the dump order
            // follows call order, not success.
            listG.Add(table);
            var keyValuePairs = new Dictionary<bool, int[]>();
            // The single key is the precision flag, which FormateVonversion reads back to choose
            // the address and the bit width.
            keyValuePairs.Add(dataConfig.precision_gray == 1, table);
            return keyValuePairs;
        }
        /// <summary>
        /// 计算地址
        /// </summary>
        public void GetAddress()
        {
            // Cleared on each call, so it holds only the addresses of the current mode. Modes
            // other than SPI and APA102 leave it empty, and every lookup then gives address 0.
            dicAddr.Clear();
            if (distrubuted == DistrubutedModel.SPI)
            {
                // SPI 8-bit precision-on has a second key, at index 1, because FormateVonversion
                // splits those values into two 16-bit halves; all other keys use index 0.
                dicAddr.Add($"{distrubuted.ToString()}-{GammaSource.Type8Bit.ToString()}-1-{0.ToString()}", (int)AddressMapping.Scanner8BitVideoSource18BitGammaAddr);
                dicAddr.Add($"{distrubuted.ToString()}-{GammaSource.Type8Bit.ToString()}-1-{1.ToString()}", (int)AddressMapping.Scanner8BitVideoSource18BitGammaExpAddr);
                dicAddr.Add($"{distrubuted.ToString()}-{GammaSource.Type8Bit.ToString()}-0-{0.ToString()}", (int)AddressMapping.Scanner8BitVideoSource16BitGammaAddr);
                dicAddr.Add($"{distrubuted.ToString()}-{GammaSource.Type10Bit.ToString()}-1-{0.ToString()}", (int)AddressMapping.Scanner10BitVideoSource22BitOpen18Or24BitGammaAddr);
                dicAddr.Add($"{distrubuted.ToString()}-{GammaSource.Type10Bit.ToString()}-0-{0.ToString()}", (int)AddressMapping.Scanner10BitVideoSource16BitOr24BitGammaAddr);
                dicAddr.Add($"{distrubuted.ToString()}-{GammaSource.HDR10Bit.ToString()}-1-{0.ToString()}", (int)AddressMapping.Scanner10BitHDRVideoSource18Or24BitGammaAddr);
            }
            else if (distrubuted == DistrubutedModel.APA102)
            {
                // APA102 has no index-1 key, because outside SPI every table is one block of 4
                // bytes per value.
                dicAddr.Add($"{distrubuted.ToString()}-{GammaSource.Type8Bit.ToString()}-1-{0.ToString()}", (int)AddressMapping.Scanner8BitVideoSource22BitOpen24BitGammaAddr);
                dicAddr.Add($"{distrubuted.ToString()}-{GammaSource.Type8Bit.ToString()}-0-{0.ToString()}", (int)AddressMapping.Scanner8BitVideoSource24BitGammaAddr);
                dicAddr.Add($"{distrubuted.ToString()}-{GammaSource.Type10Bit.ToString()}-1-{0.ToString()}", (int)AddressMapping.Scanner10BitVideoSource22BitOpen18Or24BitGammaAddr);
                dicAddr.Add($"{distrubuted.ToString()}-{GammaSource.Type10Bit.ToString()}-0-{0.ToString()}", (int)AddressMapping.Scanner10BitVideoSource16BitOr24BitGammaAddr);
                dicAddr.Add($"{distrubuted.ToString()}-{GammaSource.HDR10Bit.ToString()}-1-{0.ToString()}", (int)AddressMapping.Scanner10BitHDRVideoSource18Or24BitGammaAddr);
            }
        }
        /// <summary>
        /// 读取发送卡的视频源类型，当视频源不确定时终止所有计算。
        /// </summary>
        public bool GetVideoSourceFormat()
        {
            // Polls each sender and port in dictionary order and stops at the first non-empty
            // reply. If none replies it returns false and gammaType keeps its old value; a null
            // port dictionary throws in the foreach.
            byte[] data = new byte[] { };
            foreach (string portName in _curAllScreenPortAddrDic.Keys)
            {
                for (int index = 0; index < _curAllScreenPortAddrDic[portName].Count; index++)
                {
                    data = GetSannerData(1, (int)AddressMapping.ScannerVideoSourceFormatAddr, portName, _curAllScreenPortAddrDic[portName][index].SenderIndex, _curAllScreenPortAddrDic[portName][index].PortIndex, 0);
                    if (data != null && data.Length != 0)
                    {
                        // The low nibble selects the source type; bit 4 is the HDR flag.
                        byte bigType = (byte)(data[0] & 0x0F);
                        byte hdrType = (byte)(data[0] & 0xF0);
                        // A low nibble equal to Type8Bit or Type10Bit maps to that source, with
                        // Type10Bit becoming HDR10Bit when bit 4 is set. Any other nibble maps to
                        // Type12Bit, and the method then returns false.
                        this.gammaType = bigType == (byte)GammaSource.Type8Bit ? GammaSource.Type8Bit : bigType == (byte)GammaSource.Type10Bit  ? ((hdrType & 0x10) == 0 ? GammaSource.Type10Bit : GammaSource.HDR10Bit) : GammaSource.Type12Bit;
                        return gammaType != GammaSource.Type12Bit;
                    }
                }
            }
            return false;
        }

        public bool CommonSendCommand(int addr, string strTag, byte[] data, string _portName, byte senderAddr, byte portAddr, ushort scanBoardAddr)
        {
            bool bRes = false;
            // Turns the asynchronous proxy request into a blocking call. The event is set either
            // by the completion callback or at once when the proxy refuses the request, and the
            // calling thread waits for one of them.
            AutoResetEvent locker = new AutoResetEvent(false);

            // Splits the 32-bit register address into two 16-bit halves; 0x00120034 becomes high
            // 0x0012 and low 0x0034.
            ushort DestAddrHigh = (ushort)((addr & 0xFFFF0000) >> 16);
            ushort DestAddrLow = (ushort)(addr & 0x0000FFFF);

            PackageRequestWriteData request = new PackageRequestWriteData(_portName, 0xFE, senderAddr, 1, portAddr, scanBoardAddr, DestAddrHigh, DestAddrLow, 0, CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT, strTag, false, data, data.Length, null, delegate (object sender, CompletePackageRequestEventArgs readResult)
            {
                // Success needs all three: a successful package result, a successful communication
                // result and an acknowledgement code of 0.
                bRes = readResult.Request.PackResult == PackageResults.Success && readResult.Request.CommResult == CommResults.Success && readResult.Request.AckCode == 0;
                locker.Set();
            });

            if (!_serverProxy.SendRequestWriteData(request))
            {
                bRes = false;
                locker.Set(); //发送失败直接撤销后续流程
            }
            locker.WaitOne();
            locker.Dispose();
            return bRes;

        }
        public byte[] GetSannerData(int len, int addr, string _portName, byte senderAddr, byte portAddr, ushort scanBoardAddr)
        {
            // Returns the reply of CommonReceiveCommand unchanged; GetVideoSourceFormat treats
            // null or an empty array as no reply from that port.
            return PD.ApplicationService.Instance().CommonReceiveCommand(SoftwareSystemType.LCT, DataType.Integer, _portName, DeviceTypes.SCREEN_VIDEO_SENDER, senderAddr, portAddr, scanBoardAddr, addr, CommandTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT, "GetSannerFunctionList", len, "", 0);
        }
    }
}
