/*
 * Turns user actions and connection events in the main form into analytics records and hands them
 * to the CloudBuryPointManager reporting layer; it also loads or creates the advanced-user
 * password file. HandleShenceData is the entry point: it switches on an operation key, gathers the
 * login card's serial, model and player type from GetCurrentLoginCardInfo and the per-display size
 * and type lists from GetScreenInfo, then builds the record type for that key and reports it under
 * an event name. The GetRegisterScreens helpers turn comma-separated lists from the caller's table
 * into matching comma-separated labels. Both reporting methods work on a background task and read
 * shared form state such as _proxy, _allCommPortLedDisplayDic, _bIsFirstDataCome and _DeviceList.
 * The password methods read PassWord files in a fixed order and store the result in
 * ADVANCED_USER_PW.
 */
using CloudBuryPointManager;
using CloudBuryPointManager.Mode;
using BRARARIO.MarsProxy.Mode;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Files;
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.Message.Client;
using Nova.LCT.Message.UI.Client;
using Nova.Windows.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using Nova.Lct.Framework.Common;

namespace Nova.GigabitController
{
    public partial class FormMain : Form, ILCTFunctionForm
    {
        /// <summary>
        /// Records one analytics event for the operation named by key, with tableData carrying
        /// event-specific fields looked up by fixed string keys such as "file_id_var". A key that
        /// matches no case sends nothing. The method returns at once; building and sending happen
        /// on a background task, so neither results nor failures reach the caller, and tableData is
        /// read later, on that task.
        /// </summary>
        public void HandleShenceData(string key, Hashtable tableData)
        {
            //隐私开关，为true时关闭运营数据打点
            if (Nova.LCT.GigabitSystem.SystemConfig.SystemConfigHelper.PingBossPrivatizationSwitch)
            {
                // With the switch on, nothing is queued, built or logged.
                return;
            }
            // Task.Factory.StartNew runs the body on a thread-pool thread, so the form fields used
            // below are read off the UI thread.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // These three locals are filled once for every key, even for records that do
                    // not use them.
                    string snVar;
                    string modelVar;
                    string playerTypeVar;
                    // For an asynchronous card snVar ends up as AsyncDeviceVersion's RealSN, not
                    // CurCare._sn; with ModuleID 0 modelVar and playerTypeVar are "".
                    GetCurrentLoginCardInfo(out snVar, out modelVar, out playerTypeVar);

                    string widthList;
                    string heightList;
                    string combitionList;
                    // Each list has one entry per display on the current login port,
                    // comma-separated, or is "" when that port has no displays.
                    GetScreenInfo(out widthList, out heightList, out combitionList);
                    switch (key)
                    {
                        // Only reported while _bIsFirstDataCome is true; tableData is not read in
                        // this case.
                        case "启动":
                            if (_bIsFirstDataCome)
                            {
                                // If the proxy is another type, this throws InvalidCastException,
                                // which is logged and no start event is sent.
                                LCTServerMessageProxyAsyncDevice proxyObj = (LCTServerMessageProxyAsyncDevice)_proxy;
                                // Five parallel comma-separated lists, one entry per qualifying
                                // module in each, so positions line up across them.
                                string snList = "";
                                string idList = "";
                                string modelList = "";
                                string playerTypeList = "";
                                string gooSnList = "";
                                // Walks OriginalEquipmentTable rather than EquipmentTable; modules
                                // whose ModuleID is 0 are skipped in every list.
                                foreach (var v in proxyObj.OriginalEquipmentTable)
                                {
                                    if (v.Value.ModuleID != 0)
                                    {
                                        //driverId
                                        idList += string.Format(",{0}", v.Value.ModuleID);
                                        //model
                                        modelList += CustomTransform.GetDeviceTypeLanguage(CustomTransform.ModelIdToNSCarType(v.Value.ModuleID));
                                        modelList += ",";
                                        //playerType
                                        playerTypeVar = HardwareInfo.HardwareInfoList.IsAsynchronous(v.Value.ModuleID) ? "异步" : "同步";
                                        playerTypeList += playerTypeVar;
                                        playerTypeList += ",";
                                        //sn
                                        if ("异步" == playerTypeVar)
                                        {
                                            snList += AsyncDeviceVersion.Instance().getIntSn();
                                        }
                                        else
                                        {
                                            snList += v.Value.FirstSenderSN;
                                        }
                                        snList += ",";
                                        //goodsn
                                        gooSnList += v.Value.FirstSenderSN;
                                        gooSnList += ",";
                                    }
                                }

                                // Trims only when at least one module was added. Example: modules
                                // 5 and 7 with senders A and B give idList ",5,7" → "5,7" and
                                // snList "A,B," → "A,B". With no nonzero modules every list stays
                                // "" and is sent empty.
                                if ("" != snList && "" != modelList)
                                {
                                    // Each of these four lists ends in exactly one comma, so
                                    // dropping the last character removes just that separator.
                                    snList = snList.Substring(0, snList.Length - 1);
                                    modelList = modelList.Substring(0, modelList.Length - 1);
                                    playerTypeList = playerTypeList.Substring(0, playerTypeList.Length - 1);
                                    gooSnList = gooSnList.Substring(0, gooSnList.Length - 1);
                                    idList = idList.Substring(1);
                                }


                                // MAC, OS version and program version come from ShenceDataConfig;
                                // the five lists follow in the constructor's order.
                                LCTStart mode = new LCTStart(ShenceDataConfig.Instance().GetMac(),
                                    ShenceDataConfig.Instance().GetOSVersion(),
                                    ShenceDataConfig.Instance().GetLCTVersion(),
                                    snList,
                                    idList,
                                    gooSnList,
                                    modelList,
                                    playerTypeList);

                                // "lct_start" goes through ShenceDataReport.DataReport, while
                                // other groups below use ShenceCommand.SendMessageBySC.
                                ShenceDataReport.GetInstance().DataReport("lct_start", new List<object>() { mode });
                                // Cleared only after DataReport returns; if anything above throws,
                                // the catch logs it and the flag stays true, so the next start
                                // call tries again.
                                _bIsFirstDataCome = false;
                            }
                            break;
                        // Reported only when file_id_var is present; file_name_var is read
                        // unchecked and passes null if absent, because a Hashtable indexer returns
                        // null for a missing key.
                        case "保存下载":
                            if (tableData.Contains("file_id_var"))
                            {
                                // The demo flag is "是" when _curSystemType is SystemType.Virtual
                                // and "否" otherwise; every record below applies the same rule.
                                LoadProgramsController loadPrograms = new LoadProgramsController(ShenceDataConfig.Instance().GetMac(),
                                    ShenceDataConfig.Instance().GetOSVersion(),
                                    ShenceDataConfig.Instance().GetLCTVersion(),
                                    _curSystemType == SystemType.Virtual ? "是" : "否",
                                    snVar,
                                    CloudServerManager.CurCare._sn,
                                    modelVar,
                                    CloudServerManager.CurCare._moduleID,
                                    playerTypeVar,
                                    key,
                                    1,// 下载的文件数量固定为1
                                    tableData["file_id_var"],
                                    tableData["file_name_var"],
                                    widthList,
                                    heightList,
                                    combitionList);

                                // This and the other file-loading cases share the
                                // "lct_config_file" event name; the record type and key tell them
                                // apart.
                                ShenceDataReport.GetInstance().DataReport("lct_config_file", new List<object>() { loadPrograms });
                            }
                            break;
                        // The plain and "后门" variants share one record type; key is stored in it,
                        // so the two stay distinguishable.
                        case "云端加载":
                        case "后门云端加载":
                            if (tableData.Contains("file_id_var"))
                            {
                                LoadProgramsController2 loadPrograms = new LoadProgramsController2(ShenceDataConfig.Instance().GetMac(),
                                    ShenceDataConfig.Instance().GetOSVersion(),
                                    ShenceDataConfig.Instance().GetLCTVersion(),
                                    _curSystemType == SystemType.Virtual ? "是" : "否",
                                    snVar,
                                    CloudServerManager.CurCare._sn,
                                    modelVar,
                                    playerTypeVar,
                                    key,
                                    tableData["file_id_var"],
                                    tableData["file_name_var"],
                                    widthList,
                                    heightList,
                                    combitionList);

                                // Unlike the "保存下载" record, this one carries no module ID and no
                                // file count.
                                ShenceDataReport.GetInstance().DataReport("lct_config_file", new List<object>() { loadPrograms });
                            }
                            break;
                        case "批量下载":
                        case "后门批量下载":
                            // Gated on file_num_var; file_name_var and value are passed unchecked,
                            // as null when absent.
                            if (tableData.Contains("file_num_var"))
                            {
                                LoadProgramsController3 loadPrograms = new LoadProgramsController3(ShenceDataConfig.Instance().GetMac(),
                                    ShenceDataConfig.Instance().GetOSVersion(),
                                    ShenceDataConfig.Instance().GetLCTVersion(),
                                    _curSystemType == SystemType.Virtual ? "是" : "否",
                                    snVar,
                                    CloudServerManager.CurCare._sn,
                                    modelVar,
                                    playerTypeVar,
                                    key,
                                    tableData["file_num_var"],
                                    tableData["file_name_var"],
                                    tableData["value"],
                                    widthList,
                                    heightList,
                                    combitionList);

                                // Batch downloads report the same event name as single-file loads.
                                ShenceDataReport.GetInstance().DataReport("lct_config_file", new List<object>() { loadPrograms });
                            }
                            break;
                        case "本地加载":
                        case "后门本地加载":
                            // Local loads have no file ID, so only file_name_var is required.
                            if (tableData.Contains("file_name_var"))
                            {
                                LoadProgramsController4 loadPrograms = new LoadProgramsController4(ShenceDataConfig.Instance().GetMac(),
                                    ShenceDataConfig.Instance().GetOSVersion(),
                                    ShenceDataConfig.Instance().GetLCTVersion(),
                                    _curSystemType == SystemType.Virtual ? "是" : "否",
                                    snVar,
                                    CloudServerManager.CurCare._sn,
                                    modelVar,
                                    playerTypeVar,
                                    key,
                                    tableData["file_name_var"],
                                    widthList,
                                    heightList,
                                    combitionList);

                                // Reported under "lct_config_file" like the other load cases.
                                ShenceDataReport.GetInstance().DataReport("lct_config_file", new List<object>() { loadPrograms });
                            }
                            break;
                        // Sent unconditionally and with nothing from tableData, under the
                        // screen-config page-click event.
                        case "接收卡从文件载入":
                            HardwareController controller = new HardwareController(ShenceDataConfig.Instance().GetMac(),
                                    ShenceDataConfig.Instance().GetOSVersion(),
                                    ShenceDataConfig.Instance().GetLCTVersion(),
                                    _curSystemType == SystemType.Virtual ? "是" : "否",
                                    snVar,
                                    CloudServerManager.CurCare._sn,
                                    modelVar,
                                    CloudServerManager.CurCare._moduleID,
                                    playerTypeVar,
                                    key,
                                    widthList,
                                    heightList,
                                    combitionList);

                            // Shares the "lct_screen_config_page_click" event with the
                            // offline-file export below.
                            ShenceDataReport.GetInstance().DataReport("lct_screen_config_page_click", new List<object>() { controller });
                            break;
                        // Here tableData is read with a plain ToString(), so a missing
                        // search_type_var, value or result_var throws NullReferenceException; the
                        // catch logs it and no search record is sent.
                        case "云端配置文件搜索":
                            SeacrhRcfgx mode3 = new SeacrhRcfgx()
                            {
                                MacVar = ShenceDataConfig.Instance().GetMac(),
                                OsVar = ShenceDataConfig.Instance().GetOSVersion(),
                                VersionVar = ShenceDataConfig.Instance().GetLCTVersion(),
                                IsDemoVar = _curSystemType == SystemType.Virtual ? "是" : "否",
                                SnVar = snVar,
                                LctSnVar = CloudServerManager.CurCare._sn,
                                ModelVar = modelVar,
                                ModelId = CloudServerManager.CurCare._moduleID,
                                PlayerTypeVar = playerTypeVar,
                                WidthListVar = widthList,
                                HeightListVar = heightList,
                                CombitionListVar = combitionList,

                                SearchVar = tableData["search_type_var"].ToString(),
                                ValueVar = tableData["value"].ToString(),
                                ResultVar = tableData["result_var"].ToString(),
                            };
                            // Search records have their own event name, "lct_config_search".
                            ShenceDataReport.GetInstance().DataReport("lct_config_search", new List<object>() { mode3 });
                            break;
                        case "云端载入":
                        case "本地载入":
                            // The null-conditional ToString() lets any of the five table fields be
                            // absent; each missing one is stored as null instead of stopping the
                            // report.
                            SCConfigFile mode4 = new SCConfigFile()
                            {
                                MacVar = ShenceDataConfig.Instance().GetMac(),
                                OsVar = ShenceDataConfig.Instance().GetOSVersion(),
                                VersionVar = ShenceDataConfig.Instance().GetLCTVersion(),
                                IsDemoVar = _curSystemType == SystemType.Virtual ? "是" : "否",
                                SnVar = snVar,
                                OperationVar = key,
                                LctSnVar = CloudServerManager.CurCare._sn,
                                ModelVar = modelVar,
                                ModelId = CloudServerManager.CurCare._moduleID,
                                PlayerTypeVar = playerTypeVar,
                                WidthListVar = widthList,
                                HeightListVar = heightList,
                                CombitionListVar = combitionList,

                                FileIdVar = tableData["file_id_var"]?.ToString(),
                                FileNameVar = tableData["file_name_var"]?.ToString(),
                                FileNumVar = tableData["file_num_var"]?.ToString(),
                                ValueVar = tableData["value"]?.ToString(),
                                SearchTypeVar = tableData["search_type_var"]?.ToString()
                            };
                            // Both "云端载入" and "本地载入" go to "lct_config_file", with key stored as
                            // OperationVar.
                            ShenceDataReport.GetInstance().DataReport("lct_config_file", new List<object>() { mode4 });
                            break;
                        // Only file_name_var is required; the rest comes from the login card and
                        // screen lists.
                        case "离线文件导出":
                            if (tableData.Contains("file_name_var"))
                            {
                                ReceiveCardOfflineFilesController controller2 = new ReceiveCardOfflineFilesController(ShenceDataConfig.Instance().GetMac(),
                                    ShenceDataConfig.Instance().GetOSVersion(),
                                    ShenceDataConfig.Instance().GetLCTVersion(),
                                    _curSystemType == SystemType.Virtual ? "是" : "否",
                                    snVar,
                                    CloudServerManager.CurCare._sn,
                                    modelVar,
                                    CloudServerManager.CurCare._moduleID,
                                    playerTypeVar,
                                    key,
                                    tableData["file_name_var"],
                                    widthList,
                                    heightList,
                                    combitionList);

                                ShenceDataReport.GetInstance().DataReport("lct_screen_config_page_click", new List<object>() { controller2 });
                            }
                            break;
                        // Home-page clicks record only the environment fields, demo flag and key,
                        // with no card data, screen lists or tableData fields.
                        case "显示屏配置":
                        case "一键配置":
                        case "屏老板/屏博士":
                        case "亮度":
                        case "校正":
                        case "画面控制":
                        case "监控":
                        case "多功能卡":
                        case "测试工具":
                        case "画质引擎":
                        case "重新连接":
                        case "多屏管理":
                        case "硬件信息":
                        case "预存画面":
                        case "高级颜色配置":
                        case "显示屏效果调节":
                        case "点检":
                        case "多批次调节":
                        case "控制器箱体配置文件导入":
                        case "调节亮暗线":
                        case "灯板ID设置":
                        case "亮点修正":
                        case "液晶清零":
                        case "误码率检测":
                        case "本地备份文件":
                            AfterStartPageController controller3 = new AfterStartPageController(ShenceDataConfig.Instance().GetMac(),
                                    ShenceDataConfig.Instance().GetOSVersion(),
                                    ShenceDataConfig.Instance().GetLCTVersion(),
                                    _curSystemType == SystemType.Virtual ? "是" : "否",
                                    key);

                            // All listed page names share "lct_home_page_click"; the clicked entry
                            // is distinguished only by key.
                            ShenceDataReport.GetInstance().DataReport("lct_home_page_click", new List<object>() { controller3 });
                            break;
                        case "备份绑定":
                            // All five keys must be present or nothing is reported; the values are
                            // passed as the raw table objects.
                            if (tableData.Contains("username_var") && tableData.Contains("screen_name_list_var") && tableData.Contains("file_name_var") && tableData.Contains("result_var") && tableData.Contains("lct_node_var"))
                            {
                                BindController controller4 = new BindController(ShenceDataConfig.Instance().GetMac(),
                                        ShenceDataConfig.Instance().GetOSVersion(),
                                        ShenceDataConfig.Instance().GetLCTVersion(),
                                        _curSystemType == SystemType.Virtual ? "是" : "否",
                                        snVar,
                                        CloudServerManager.CurCare._sn,
                                        modelVar,
                                        CloudServerManager.CurCare._moduleID,
                                        playerTypeVar,
                                        key,
                                        tableData["username_var"],
                                        tableData["screen_name_list_var"],
                                        tableData["file_name_var"],
                                        tableData["result_var"],
                                        widthList,
                                        heightList,
                                        combitionList,
                                        tableData["lct_node_var"]);

                                // All three bind cases report "lct_bind_screen" with different
                                // record types.
                                ShenceDataReport.GetInstance().DataReport("lct_bind_screen", new List<object>() { controller4 });
                            }
                            break;
                        case "注册绑定":
                            // Seven keys are required; in this case the per-screen serials and
                            // labels come from the caller's sn_list and port_list through the
                            // GetRegisterScreens helpers, not from the current login card.
                            if (tableData.Contains("username_var") && tableData.Contains("screen_name_list_var") && tableData.Contains("sn_list") && tableData.Contains("port_list") && tableData.Contains("width_list") && tableData.Contains("hight_list") && tableData.Contains("result_var"))
                            {
                                BindController2 controller5 = new BindController2(ShenceDataConfig.Instance().GetMac(),
                                    ShenceDataConfig.Instance().GetOSVersion(),
                                    ShenceDataConfig.Instance().GetLCTVersion(),
                                    _curSystemType == SystemType.Virtual ? "是" : "否",
                                    tableData["sn_list"],
                                    tableData["sn_list"],
                                    GetRegisterScreensDeviceType(tableData["sn_list"].ToString()),
                                    GetRegisterScreensSnType(tableData["sn_list"].ToString()),
                                    key,
                                    tableData["username_var"],
                                    tableData["screen_name_list_var"],
                                    tableData["result_var"],
                                    tableData["width_list"],
                                    tableData["hight_list"],
                                    GetRegisterScreensType(tableData["port_list"].ToString()));

                                // If a helper throws while building the arguments, the record is
                                // not sent and the catch logs the exception.
                                ShenceDataReport.GetInstance().DataReport("lct_bind_screen", new List<object>() { controller5 });
                            }
                            break;
                        case "延迟备份绑定":
                            // Needs screen_name_list_var, context, username_var and result_var;
                            // the record carries key and the module ID with them but no serial or
                            // screen lists.
                            if (tableData.Contains("screen_name_list_var") && tableData.Contains("context") && tableData.Contains("username_var") && tableData.Contains("result_var"))
                            {
                                BindController3 controller6 = new BindController3(ShenceDataConfig.Instance().GetMac(),
                                    ShenceDataConfig.Instance().GetOSVersion(),
                                    ShenceDataConfig.Instance().GetLCTVersion(),
                                    _curSystemType == SystemType.Virtual ? "是" : "否",
                                    key,
                                    CloudServerManager.CurCare._moduleID,
                                    tableData["username_var"],
                                    tableData["screen_name_list_var"],
                                    tableData["context"],
                                    tableData["result_var"]);

                                ShenceDataReport.GetInstance().DataReport("lct_bind_screen", new List<object>() { controller6 });
                            }
                            break;
                        // These operations go through ShenceCommand.SendMessageBySC under
                        // "operation_LCT" and are tagged with program "LCT" and send type "桌面软件".
                        case "点屏固化成功":
                        case "确认备份":
                        case "取消备份":
                        case "发送":
                        case "发送到硬件":
                        case "发送到接收卡":
                            ShenCeOperationController mode5 = new ShenCeOperationController()
                            {
                                MacVar = ShenceDataConfig.Instance().GetMac(),
                                OsVar = ShenceDataConfig.Instance().GetOSVersion(),
                                VersionVar = ShenceDataConfig.Instance().GetLCTVersion(),
                                OperationVar = key,
                                SnVar = snVar,
                                LctSnVar = CloudServerManager.CurCare._sn,
                                ModelVar = modelVar,
                                PlayerTypeVar = playerTypeVar,
                                IsDemoVar = _curSystemType == SystemType.Virtual ? "是" : "否",
                                ModelId = CloudServerManager.CurCare._moduleID,
                                ProgramVar = "LCT",
                                SendTypeVar = "桌面软件",
                                WidthList = widthList,
                                HeightList = heightList,
                                CombitionList = combitionList
                            };
                            // The record list always has one element here, unlike the
                            // first-connection batch in reportShenCeData.
                            CloudBuryPointManager.Command.ShenceCommand.SendMessageBySC("operation_LCT", (new List<object>() { mode5 }));
                            break;
                        case "云端恢复发送卡":
                        case "云端恢复接收卡":
                        case "云端恢复连屏":
                        case "本地恢复发送卡":
                        case "本地恢复接收卡":
                        case "本地恢复连屏":
                            // Six recovery keys share one record; context, lct_node_var,
                            // file_name_var and result_var are all required and stored as raw
                            // table objects, not strings.
                            if (tableData.Contains("context") && tableData.Contains("lct_node_var") && tableData.Contains("file_name_var") && tableData.Contains("result_var"))
                            {
                                ShenCeLCTRecoveryController controller7 = new ShenCeLCTRecoveryController()
                                {
                                    MacVar = ShenceDataConfig.Instance().GetMac(),
                                    OsVar = ShenceDataConfig.Instance().GetOSVersion(),
                                    VersionVar = ShenceDataConfig.Instance().GetLCTVersion(),
                                    OperationVar = key,
                                    SnVar = snVar,
                                    LctSnVar = CloudServerManager.CurCare._sn,
                                    ModelVar = modelVar,
                                    PlayerTypeVar = playerTypeVar,
                                    ModelIdVar = CloudServerManager.CurCare._moduleID,
                                    IsDemoVar = _curSystemType == SystemType.Virtual ? "是" : "否",
                                    WidthList = widthList,
                                    HeightList = heightList,
                                    CombitionList = combitionList,

                                    ContextVar = tableData["context"],
                                    LctNodeVar = tableData["lct_node_var"],
                                    FileNameVar = tableData["file_name_var"],
                                    ResultVar = tableData["result_var"]
                                };

                                // Recovery events go to "lct_recovery", with the cloud or local
                                // origin and the target kept only in OperationVar.
                                CloudBuryPointManager.Command.ShenceCommand.SendMessageBySC("lct_recovery", (new List<object>() { controller7 }));
                            }
                            break;
                        // Diagnostic and help keys; result and reason are read without a Contains
                        // check, so an absent entry is sent as null.
                        case "全屏黑屏诊断":
                        case "局部黑屏诊断":
                        case "亮度诊断":
                        case "4G问题诊断":
                        case "有线网络诊断":
                        case "点击获取帮助":
                            ShenCeLCTTroubleshootingController controller8 = new ShenCeLCTTroubleshootingController()
                            {
                                MacVar = ShenceDataConfig.Instance().GetMac(),
                                OsVar = ShenceDataConfig.Instance().GetOSVersion(),
                                VersionVar = ShenceDataConfig.Instance().GetLCTVersion(),
                                OperationVar = key,
                                SnVar = snVar,
                                LctSnVar = CloudServerManager.CurCare._sn,
                                ModelVar = modelVar,
                                PlayerTypeVar = playerTypeVar,
                                IsDemoVar = _curSystemType == SystemType.Virtual ? "是" : "否",
                                ModelIdVar = CloudServerManager.CurCare._moduleID,
                                ProgramVar = "LCT",
                                SendTypeVar = "桌面软件",
                                WidthList = widthList,
                                HeightList = heightList,
                                CombitionList = combitionList,

                                ResultVar = tableData["result"],
                                ReasonVar = tableData["reason"]
                            };

                            // Sent under "lct_troubleshooting" with the same program and send-type
                            // tags as the operation records.
                            CloudBuryPointManager.Command.ShenceCommand.SendMessageBySC("lct_troubleshooting", (new List<object>() { controller8 }));
                            break;
                    }
                }
                catch (Exception e)
                {
                    // Every exception in the task body ends here, including cast failures and
                    // missing-field errors; the event is dropped after logging.
                    SystemLogCtrl.Error("Error:" + e.ToString());
                }
            });
        }

        /// <summary>
        /// Returns one "同步" label per comma-separated entry of snList, ignoring the entries'
        /// contents: "a,b,c" gives "同步,同步,同步", "a,,b" still gives three labels because Split keeps
        /// empty entries, and null or "" gives "".
        /// </summary>
        private string GetRegisterScreensDeviceType(string snList)
        {
            string snType = "";

            if (!string.IsNullOrEmpty(snList))
            {
                string[] sns = snList.Split(',');
                foreach (var v in sns)
                {
                    //同步
                    snType += "同步" + ",";
                }
            }

            // Removes the trailing separator; skipped when nothing was added.
            if (!string.IsNullOrEmpty(snType))
            {
                snType = snType.Substring(0, snType.Length - 1);
            }

            return snType;
        }

        /// <summary>
        /// Maps each serial entry to the device-type label of the EquipmentTable module whose
        /// FirstSenderSN equals the entry with its last three characters removed, so "SN1234001"
        /// matches sender "SN1234".
        /// </summary>
        private string GetRegisterScreensSnType(string snList)
        {
            string snType = "";

            if (!string.IsNullOrEmpty(snList))
            {
                // Entries with no matching module add nothing, so the result can hold fewer labels
                // than snList has entries, and positions no longer line up.
                string[] sns = snList.Split(',');
                foreach (var v in sns)
                {
                    // Searches the current EquipmentTable, not the OriginalEquipmentTable used for
                    // the start event.
                    foreach (var k in _proxy.EquipmentTable)
                    {
                        // An entry shorter than three characters makes Substring throw
                        // ArgumentOutOfRangeException, which reaches HandleShenceData's catch;
                        // only the first matching module counts for each entry.
                        if (v.Substring(0, v.Length - 3) == k.Value.FirstSenderSN)
                        {
                            snType += CustomTransform.GetDeviceTypeLanguage(CustomTransform.ModelIdToNSCarType(k.Value.ModuleID)) + ",";
                            break;
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(snType))
            {
                snType = snType.Substring(0, snType.Length - 1);
            }

            return snType;
        }

        /// <summary>
        /// Turns a comma-separated port list into one "标准屏" or "复杂屏" label for each entry whose
        /// port is a key of _allCommPortLedDisplayDic. Adjacent repeats of a port select successive
        /// displays of that port: "COM3,COM3,COM4" reads COM3 index 0, COM3 index 1, COM4 index 0.
        /// A repeat that is not adjacent, as in "A,B,A", starts again at index 0, and unknown ports
        /// add nothing.
        /// </summary>
        private string GetRegisterScreensType(string portList)
        {
            string screenType = "";

            try
            {
                if (!string.IsNullOrEmpty(portList))
                {
                    string[] ports = portList.Split(',');
                    // portConut holds the number of adjacent repeats of the current port minus
                    // one, which makes it the index into that port's display list.
                    int portConut = 0;
                    string portValue = "";
                    foreach (var v in ports)
                    {
                        if (portValue == v)
                        {
                            portConut += 1;
                        }
                        else
                        {
                            portConut = 0;
                            portValue = v;
                        }
                        if (_allCommPortLedDisplayDic.ContainsKey(v))
                        {
                            // If the index runs past that port's display list, the exception goes
                            // to the empty catch, and the string built so far is returned with its
                            // trailing comma still on.
                            LEDDisplyType type = _allCommPortLedDisplayDic[v][portConut].Type;
                            // Only the enum name StandardType maps to "标准屏"; any other
                            // LEDDisplyType value is labeled "复杂屏".
                            screenType += Enum.GetName(typeof(LEDDisplyType), type) == "StandardType" ? "标准屏" : "复杂屏";
                            screenType += ",";
                        }
                    }
                }

                // The trim sits inside the try, so it runs only when the loop finishes without an
                // exception.
                if (!string.IsNullOrEmpty(screenType))
                {
                    screenType = screenType.Substring(0, screenType.Length - 1);
                }
            }
            catch (Exception)
            {
            }

            // "" when portList is null or empty or when no port was found.
            return screenType;
        }

        /// <summary>
        /// 获取当前登录连屏卡信息
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="detailtype"></param>
        /// <param name="type"></param>
        private void GetCurrentLoginCardInfo(out string sn, out string detailtype, out string type)
        {
            // sn starts as the login card's serial; with ModuleID 0, detailtype and type stay ""
            // and sn is kept as is.
            sn = CloudServerManager.CurCare._sn;
            detailtype = "";
            type = "";
            if (CloudServerManager.CurCare._moduleID != 0)
            {
                // The model is the localized device-type label of the card's ModuleID, the same
                // form used in the start event's model list.
                detailtype = CustomTransform.GetDeviceTypeLanguage(CustomTransform.ModelIdToNSCarType(CloudServerManager.CurCare._moduleID));
                //playerType
                type = HardwareInfo.HardwareInfoList.IsAsynchronous(CloudServerManager.CurCare._moduleID) ? "异步" : "同步";
            }

            // For an asynchronous card the serial is replaced by AsyncDeviceVersion's RealSN, so
            // callers get that value rather than CurCare._sn.
            if (type.Equals("异步"))
            {
                sn = AsyncDeviceVersion.Instance().RealSN;
            }
        }
        /// <summary>
        /// 获取单个显示屏宽、高、及其类型信息（同一接口下）
        /// </summary>
        private void GetScreenInfo(out string widthList, out string heightList, out string combitionList)
        {
            // All three lists describe only the displays on CloudServerManager.CurCare._port_name;
            // if that port has no entry in _allCommPortLedDisplayDic all three stay "".
            widthList = "";
            heightList = "";
            combitionList = "";
            string portName = CloudServerManager.CurCare._port_name;

            if (_allCommPortLedDisplayDic.ContainsKey(portName))
            {
                // Example: a 1920×1080 StandardType display followed by a 640×480 display of
                // another type gives "1920,640", "1080,480" and "标准屏,复杂屏" after trimming.
                foreach (var v in _allCommPortLedDisplayDic[portName])
                {
                    widthList += v.GetScreenSize().Width.ToString();
                    widthList += ",";
                    heightList += v.GetScreenSize().Height.ToString();
                    heightList += ",";
                    // Same rule as GetRegisterScreensType: only StandardType counts as "标准屏".
                    combitionList += (Enum.GetName(typeof(LEDDisplyType), v.Type) == "StandardType" ? "标准屏" : "复杂屏");
                    combitionList += ",";
                }
            }

            // The three lists grow together, one entry each per display, so all are trimmed or
            // none.
            if (!string.IsNullOrEmpty(widthList) && !string.IsNullOrEmpty(heightList) && !string.IsNullOrEmpty(combitionList))
            {
                widthList = widthList.Substring(0, widthList.Length - 1);
                heightList = heightList.Substring(0, heightList.Length - 1);
                combitionList = combitionList.Substring(0, combitionList.Length - 1);
            }
        }

        /// <summary>
        /// Sends the install event or first-connection events on a background task; any other
        /// operation value does nothing. This task has no catch, so an exception ends it without
        /// being logged here.
        /// </summary>
        private void reportShenCeData(string operation)
        {
            Task.Factory.StartNew(() =>
            {
                if (operation == "安装")
                {
                    // FirstLaunch comes from the application settings; Convert.ToBoolean returns
                    // false for a null value and throws FormatException for text other than true
                    // or false, in any letter case.
                    string firstLaunchConfig = System.Configuration.ConfigurationManager.AppSettings["FirstLaunch"];
                    SystemLogCtrl.Info(string.Format("jdoe test0 :{0}", firstLaunchConfig));
                    if (Convert.ToBoolean(firstLaunchConfig))
                    {
                        // The setting is written back as "false" before the install record is
                        // sent, which keeps the install event from repeating once that value is
                        // read back.
                        CloudBuryPointManager.Helper.ShenceDataHelper.SetConfigValue("FirstLaunch", "false");
                        // The three empty strings are sent as they are, along with the environment
                        // values and the "LCT" and "桌面软件" tags that other operation_LCT records
                        // also carry.
                        object mode = new LCTInstallOrOpen(ShenceDataConfig.Instance().GetMac(),
                            ShenceDataConfig.Instance().GetOSVersion(),
                            ShenceDataConfig.Instance().GetLCTVersion(),
                            "安装",
                            "", "", "", "LCT", "桌面软件");
                        CloudBuryPointManager.Command.ShenceCommand.SendMessageBySC("operation_LCT", (new List<object>() { mode }));
                    }
                }
                else if (operation == "连屏")
                {
                    // Records for every newly seen synchronous device are collected so that they
                    // can be sent in one batch.
                    List<object> modeList = new List<object>();
                    //同步
                    foreach (var v in _proxy.EquipmentTable.Keys)
                    {
                        var equip = _proxy.EquipmentTable[v];
                        // _DeviceList is form state holding FirstSenderSN values already reported,
                        // so a synchronous sender is reported only once while its serial stays in
                        // that list; asynchronous modules are never reported here.
                        if (!_DeviceList.Contains(equip.FirstSenderSN) && !HardwareInfo.HardwareInfoList.IsAsynchronous(equip.ModuleID))
                        {
                            _DeviceList.Add(equip.FirstSenderSN);
                            // The model here is the NSCardType enum name, not the localized label
                            // from GetDeviceTypeLanguage used by the other events, and
                            // FirstSenderSN fills two of the fields.
                            object mode = new DeviceConnectionController(ShenceDataConfig.Instance().GetMac(),
                                ShenceDataConfig.Instance().GetOSVersion(),
                                ShenceDataConfig.Instance().GetLCTVersion(),
                                 "连屏",
                                 "同步",
                                 equip.FirstSenderSN,
                                 Enum.GetName(typeof(NSCardType), CustomTransform.ModelIdToNSCarType(equip.ModuleID)),
                                 equip.FirstSenderSN,
                                 equip.ModuleID,
                                 "LCT",
                                 "桌面软件",
                            _curSystemType == SystemType.Virtual ? "是" : "否");
                            modeList.Add(mode);
                        }
                    }
                    //首次连屏上传数据
                    if (modeList.Count > 0)
                    {
                        // Nothing is sent when no new synchronous device was found.
                        CloudBuryPointManager.Command.ShenceCommand.SendMessageBySC("operation_LCT", (modeList));
                    }
                }
            });
        }

        /// <summary>
        /// Writes a password file at Resource\PassWord.xml under the startup folder, the same path
        /// GetPassWord tries last, for the AdvanceUser type with a fixed default value.
        /// </summary>
        private void CreateDefaultPasswordFile()
        {
            // string.Format puts the relative path right after Application.StartupPath, so the
            // result is the startup folder followed by \Resource\PassWord.xml.
            string filePath = string.Format(Application.StartupPath + "{0}", @"\Resource\PassWord.xml");
            string passwordType = PasswordLogType.AdvanceUser.ToString();
            PasswordLogFile.CreateDefaultPasswordFile(filePath, passwordType, "DEFAULT_PASSWORD");
        }

        /// <summary>
        /// Loads ADVANCED_USER_PW from the first password file found, in this order: PassWord.xml,
        /// then PassWord.txt in ConstValue.CONFIG_FOLDER, then Resource\PassWord.xml in the startup
        /// folder.
        /// </summary>
        private void GetPassWord()
        {
            string filePath = null;
            string advancedPassWord = null;

            // 1.先读取高级用户密码
            filePath = string.Format(ConstValue.CONFIG_FOLDER + "{0}", "PassWord.xml");
            // Once a file exists it decides the outcome: if reading it fails, the method returns
            // without trying the later files, and ADVANCED_USER_PW keeps its previous value.
            if (File.Exists(filePath))
            {
                // The XML read is filtered by the AdvanceUser type name, matching what
                // CreateDefaultPasswordFile writes.
                if (PasswordLogFile.ReadPasswordFromXMLFile(filePath, PasswordLogType.AdvanceUser.ToString(), out advancedPassWord))
                {
                    ADVANCED_USER_PW = advancedPassWord;
                    return;
                }
                // Returns even when the read fails, so an existing XML file that cannot be read
                // also stops the TXT file and the installed file from being tried.
                return;
            }
            // The TXT file is read without a password-type argument, unlike the XML files.
            filePath = string.Format(ConstValue.CONFIG_FOLDER + "{0}", "PassWord.txt");
            if (File.Exists(filePath))
            {
                if (PasswordLogFile.ReadPasswordFromTxTFile(filePath, out advancedPassWord))
                {
                    ADVANCED_USER_PW = advancedPassWord;
                    return;
                }
                return;
            }

            // 2.先读取安装目录下的高级用户密码
            filePath = string.Format(Application.StartupPath + "{0}", @"\Resource\PassWord.xml");
            // The installed file is read without an existence check; if the read reports failure,
            // ADVANCED_USER_PW is left unchanged.
            if (PasswordLogFile.ReadPasswordFromXMLFile(filePath, PasswordLogType.AdvanceUser.ToString(), out advancedPassWord))
            {
                ADVANCED_USER_PW = advancedPassWord;
            }
        }
    }
}
