/*
 * Keeps a websocket open to the first selected equipment and turns its pushed JSON events into
 * app-wide messages. StartListener launches StartListenerAsync, which connects when the shared
 * ConnectionState allows it. It then hands the socket to GetMessageAsync, which joins frames into
 * UTF-8 text, parses each message and routes it through EventTriggers by data.eventType. The
 * frame-rate handler stores the rate and publishes it, and the port-link handler publishes link
 * lists through MvvmLight's Messenger. When the loop ends, the socket is closed and disposed. An
 * unexpected end also sends a COEX sender card offline notice, which ForceDisconnect suppresses
 * through _toClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Common.Log;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Singleton;
using Common.Params;
using Common.Public.Enums;
using Frame.Utilities.Helper;


namespace BRARARIO.ControllerNetworkLayer
{
    public class XxControllerListener
    {
        /// <summary>
        /// Static and rebuilt on every connect, so it holds the last address tried by any instance.
        /// </summary>
        public static Uri serverUri;

        /// <summary>
        /// Used only in EventTriggers, where a deviceKey containing this text passes the filter
        /// whatever its prefix.
        /// </summary>
        private readonly string ip = "127.0.0.1";
        /// <summary>
        /// The websocket port; the host comes from the first selected equipment.
        /// </summary>
        private readonly int port = 19000;
        // `_webSocket` 定义
        private ClientWebSocket _webSocket;

        /// <summary>
        /// Set by ForceDisconnect so that the end of GetMessageAsync logs the close instead of
        /// sending the offline notice. It is reset on each new connect.
        /// </summary>
        private bool _toClose = false;

        /// <summary>
        /// Matched exactly, ordinal and case-sensitive, against data.eventType in EventTriggers.
        /// </summary>
        public const string CURRENT_FRAMERATE_CHANGE = "currentFrameRateChange";
        public const string OUTPUT_PORTLINK_CHANGE = "outputPortLinkChange";


        /// <summary>
        /// Static, so every instance shares one state. An open socket stays Connecting, which keeps
        /// StartListenerAsync from opening a second one.
        /// </summary>
        public static XxControllerConnectionState ConnectionState { get; private set; }
        
        public XxControllerListener() { }
        
        public void StartListener()
        {
            // The outer task from StartNew completes at the first await inside StartListenerAsync.
            // Listening goes on without a handle for the caller, and its failures are logged
            // inside rather than surfaced.
            Task.Factory.StartNew(StartListenerAsync, TaskCreationOptions.DenyChildAttach);
        }

        public async Task StartListenerAsync()
        {
            try
            {
                // Nothing happens without a selected equipment. Of the shared states, only
                // Disconnected, Disconnecting and Unknown lead to a connect.
                if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Any())
                {
                    var reconnectStates = new[]
                    {
                        XxControllerConnectionState.Disconnected, XxControllerConnectionState.Disconnecting,
                        XxControllerConnectionState.Unknown
                    };
                    if (reconnectStates.Contains(ConnectionState))
                    {
                        // logic for handling each of the states
                        int loopCounting = 0;
                        // Waits for a closing listener to finish. The post-increment check is
                        // first true when loopCounting was 21, that is after about 22 one-second
                        // waits. The state is then forced to Disconnected and this call returns
                        // without connecting, so a later StartListener can connect.
                        while (ConnectionState == XxControllerConnectionState.Disconnecting)
                        {
                            await Task.Delay(TimeSpan.FromSeconds(1));
                            //超过20秒报错
                            if(loopCounting++ > 20){
                                LogHelper.WriteLog("StartListenerAsync", "尝试启动websocket监听，产生线程死锁", ErrLevel.Fatal);
                                ConnectionState = XxControllerConnectionState.Disconnected;
                                return;
                            }
                        }
                        
                        // Reset before connecting so that a ForceDisconnect of an earlier
                        // connection does not suppress the offline notice of this one.
                        _toClose = false;
                        // Only the first selected equipment's address is used.
                        string webSocketUrl =
                            $"ws://{NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0].IpAddress}:{port}/api/v1/xcenter/ws";
                        serverUri = new Uri(webSocketUrl);

                        _webSocket = new ClientWebSocket();
                        // A null proxy makes the socket connect directly to the controller.
                        _webSocket.Options.Proxy = null;
                        var noneCancelToken = CancellationToken.None;
                        // Connecting from here on keeps a second start from opening another socket
                        // while this one connects.
                        ConnectionState = XxControllerConnectionState.Connecting;
                        try
                        {
                            await _webSocket.ConnectAsync(serverUri, noneCancelToken);
                        }
                        catch
                        {
                            // A failed connect leaves no socket open and lets the next start try.
                            _webSocket.Dispose();
                            ConnectionState = XxControllerConnectionState.Disconnected;
                            throw;
                        }

                        // Returns only after the connection has ended. GetMessageAsync catches its
                        // own errors and makes every state change from here on.
                        await GetMessageAsync(_webSocket, serverUri, noneCancelToken);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "WebSocket启动监听：",
                    Content = ex.Message,
                    ErrLevel = ErrLevel.Fatal
                });
            }
        }

        public async Task GetMessageAsync(ClientWebSocket webSocket, Uri uri, CancellationToken cancellationToken)
        {
            // One 8 KB buffer is reused for every chunk. Longer messages arrive over several
            // ReceiveAsync calls and are joined below.
            byte[] buffer = new byte[8192];
            try
            {
                ConnectionState = XxControllerConnectionState.Connecting;
                while (webSocket?.State == WebSocketState.Open)
                {
                    // 检测 webSocket 状态以及 SelectedEquipmentList 的状态
                    var currentController = NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList?.FirstOrDefault();
                    var currentMode = currentController?.ConnectionMode;
                    // Checked before each blocking receive. A switch away from MX/CX Ethernet, or
                    // an empty selection that yields null, ends the loop only after the next
                    // message has arrived.
                    if (currentMode != EquipmentConnectionMode.MX_Ethernet &&
                        currentMode != EquipmentConnectionMode.CX_Ethernet)
                    {
                        break;
                    }

                    // 构建消息
                    StringBuilder message = new StringBuilder();
                    WebSocketReceiveResult result;
                    // A new decoder per message, so no partial character carries over from one
                    // message into the next.
                    Decoder decoder = Encoding.UTF8.GetDecoder();
                    do
                    {
                        result = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), cancellationToken);
                        // The decoder keeps a multi-byte UTF-8 character that falls across a chunk
                        // boundary until its last byte arrives.
                        var messageChunk = new char[decoder.GetCharCount(buffer, 0, result.Count)];
                        decoder.GetChars(buffer, 0, result.Count, messageChunk, 0);
                        message.Append(messageChunk);
                    } while (!result.EndOfMessage);

                    // A close frame arrives with zero bytes and EndOfMessage set, giving an empty
                    // string that is skipped. The socket is then no longer Open, and the while
                    // condition ends the loop.
                    string json = message?.ToString();

                    if (!string.IsNullOrEmpty(json))
                    {
                        Console.WriteLine("Received: " + json);
                        //处理json
                        try
                        {
                            JObject jsonValue = JObject.Parse(json);
                            // EventTriggers runs inside this try. An exception from a handler,
                            // such as unreadable bool or number text or a missing key, is logged
                            // and drops only that message.
                            EventTriggers(jsonValue);
                        }
                        catch (Exception ex)
                        {
                            // A message that cannot be read is skipped; the connection stays.
                            LogHelper.WriteLog("XxControllerListener.GetMessageAsync", ex.Message, ErrLevel.Error);
                        }
                    }
                }
            }
            catch (WebSocketException ex)
            {
                Console.WriteLine("WebSocket监听_WebSocketException: " + JsonHelper.ToJson(ex));
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "WebSocket监听_WebSocketException：",
                    Content = JsonHelper.ToJson(ex),
                    ErrLevel = ErrLevel.Fatal
                });
            }
            catch (OperationCanceledException ex)
            {
                Console.WriteLine("WebSocket监听_OperationCanceledException: " + JsonHelper.ToJson(ex));
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "WebSocket监听_OperationCanceledException：",
                    Content = JsonHelper.ToJson(ex),
                    ErrLevel = ErrLevel.Fatal
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine("WebSocket监听_General Exception: " + JsonHelper.ToJson(ex));
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "WebSocket监听_General：",
                    Content = JsonHelper.ToJson(ex),
                    ErrLevel = ErrLevel.Fatal
                });
            }

            // Teardown runs after every exit path: the loop condition, the mode break, or one of
            // the caught exceptions.
            ConnectionState = XxControllerConnectionState.Disconnecting;
            try
            {
                //清理掉websocket的实例
                await webSocket?.CloseAsync(WebSocketCloseStatus.NormalClosure, "Closing", CancellationToken.None);
            }
            catch (Exception)
            {
            }
            webSocket?.Dispose();

            ConnectionState = XxControllerConnectionState.Disconnected;
            // An unexpected end tells Notify.Device.LinkState receivers that the sender card is
            // offline, while a forced end is only logged.
            if (!_toClose)
            {
                CoexSenderCardOfflineChange();
            }
            else
            {
                LogHelper.WriteLog("XxControllerListener.GetMessageAsync", "Force Disconnect", ErrLevel.Fatal);
            }
        }

        public void ForceDisconnect()
        {
            // There is nothing to close before the first connect attempt.
            if (_webSocket == null) return;

            Task.Factory.StartNew(async () =>
            {
                try
                {
                    // Set before CloseAsync so that the receive loop, which ends because of this
                    // close, already sees the forced flag.
                    _toClose = true;
                    await _webSocket?.CloseAsync(WebSocketCloseStatus.NormalClosure, "Force Disconnect",
                        CancellationToken.None);
                }
                catch (Exception)
                {
                    // The close failed and the socket stays open, so a later drop is reported
                    // as offline again.
                    if (_webSocket?.State == WebSocketState.Open)
                    {
                        _toClose = false;
                    }
                }
            });
        }



        //事件触发器
        private void EventTriggers(JObject jObject)
        {
            if (jObject == null)
            {
                return;
            }

            //前置过滤
            //非监听的控制器不执行操作
            var jKey = jObject.GetValue("deviceKey")?.ToString();
            // The index of the first ':', or -1 when deviceKey is absent.
            int separatorPosition = jKey?.IndexOf(":") ?? -1;
            // && binds tighter than || here. A message is dropped when the key is missing or has
            // no ':', or when its prefix differs from the first selected IpAddress and the key
            // also lacks ip. Example: with selected IpAddress A, key "A:1" passes, while "B:1"
            // passes only if it contains ip.
            if (jKey == null || separatorPosition < 0
                             || jKey.Substring(0, separatorPosition) !=
                             NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList?.ElementAtOrDefault(0)
                                 ?.IpAddress
                             && !jKey.Contains(ip))
            {
                return;
            }

            //提取事件类型
            var data = jObject["data"];
            if (data == null)
            {
                return;
            }

            var eventType = data["eventType"]?.ToString();
            // Any other eventType, or none at all, is ignored.
            switch (eventType)
            {
                case CURRENT_FRAMERATE_CHANGE:
                    CurrentFrameRateChange(jObject);
                    break;
                
                case OUTPUT_PORTLINK_CHANGE:
                    OutputPortLinkChange(jObject);
                    break;
            }
        }


        //COEX系列发送卡硬件连线检测离线事件触发器
        private void CoexSenderCardOfflineChange()
        {
            // A single entry with only deviceType and no linkState or port, sent on the same token
            // as OutputPortLinkChange, so receivers of that token see both shapes.
            var linkList = new List<Dictionary<string, string>>()
            {
                new Dictionary<string, string>()
                {
                    {"deviceType", "COEX_SenderCard"}
                }
            };

            Messenger.Default.Send<List<Dictionary<string, string>>>(linkList, "Notify.Device.LinkState");
        }
        
        //更新connector连接状态
        private void OutputPortLinkChange(JObject jObject)
        {
            // Reads data.eventData.portLinkState, a JSON array of string maps.
            var connectionData = jObject["data"]["eventData"]["portLinkState"];
            if (connectionData == null)
            {
                return;
            }

            //将连接状态信息反序列化
            var linkList =
                JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(connectionData.ToString());
            //判空
            if (linkList == null || !linkList.Any())
            {
                return;
            }

            const string linkStateKey = "linkState";
            const string portKey = "port";
            //清除冗余项
            linkList.RemoveAll(ra => !ra.Keys.Contains(linkStateKey));
            //检查是否存在连接
            if (linkList.All(a => bool.Parse(a[linkStateKey])))
            {
                return;
            }

            //检查已选控制器是否存在
            if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList == null ||
                !NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Any())
            {
                return;
            }

            //从已选中的控制器中获取端口集合,过滤掉能匹配上已选控制器端口的连接信息
            var controllerPorts = NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList
                .Select(s => s.OutputId.ToString());
            // Example: selected OutputIds 1 and 2 with entries {port 1, false} and {port 5, true}
            // give "not all true" and an overlap of "1", so both entries are sent. The whole
            // filtered list is sent, including ports that are not selected, and nothing is sent
            // when no selected port appears.
            var intersection = controllerPorts.Intersect(linkList.Select(s => s[portKey]));
            if (intersection == null || !intersection.Any())
            {
                return;
            }

            Messenger.Default.Send<List<Dictionary<string, string>>>(linkList, "Notify.Device.LinkState");
        }

        //current framerate change 事件
        private void CurrentFrameRateChange(JObject jObject)
        {
            // Reads data.eventData.currentFrameRateList.
            var currentFrameList = jObject["data"]["eventData"]["currentFrameRateList"];
            if (currentFrameList == null)
            {
                return;
            }

            LogHelper.WriteLog("XxControllerListener.CurrentFrameRateChange", jObject.ToString(), ErrLevel.debug);

            var list = new List<KeyValuePair<string, string>>();
            GetJsonKeyValue(currentFrameList.ToString(), ref list);

            //针对MARS设备，此时指的是实时输出的帧率列表，取其中的currentFrameRate做为实时帧率进行展示, 其他目前暂未支持/见OLD_MarsEquipManager
            var currentFrameRateKey = "currentFrameRate";
            // The check and the lookup are both case-insensitive and by substring.
            if (list.Count > 0 && list.Exists(r => r.Key.ToLower().Contains(currentFrameRateKey.ToLower())))
            {
                // Takes the first pair in document order whose key contains currentFrameRate,
                // ignoring case. Example: [{"outputId":1,"currentFrameRate":"60"}] flattens to
                // (outputId, 1), (currentFrameRate, 60), so 60 is published. With several outputs,
                // only the first match counts.
                var frameRateStr = list.Find(r => r.Key.ToLower().Contains(currentFrameRateKey.ToLower())).Value;
                // double.Parse uses the current culture, and text it cannot read throws into the
                // catch in GetMessageAsync.
                UpdateFrameRate(double.Parse(frameRateStr));
            }
        }

        /// <summary>
        /// Depth-first flattening: each non-container value is appended under its own key, and
        /// nested objects and arrays recurse. Parent keys are lost and duplicate keys are kept, in
        /// document order.
        /// </summary>
        private static void GetJsonKeyValue(string json, ref List<KeyValuePair<string, string>> strList)
        {
            //去掉最外面的层级（并且是数组类型）; a nested object is taken as an array of that one object
            var jToken = (JToken)JsonConvert.DeserializeObject(json);
            var jArray = jToken as JArray ?? new JArray(jToken);

            //遍历去掉的这个key里面的item对象信息
            foreach (var item in jArray)
            {
                var dic = (JObject)item;
                foreach (var kv in dic)
                {
                    //判断是否是object或者Array类型
                    if (kv.Value.GetType() == typeof(JObject) || kv.Value.GetType() == typeof(JArray))
                    {
                        GetJsonKeyValue(kv.Value.ToString(), ref strList);
                    }
                    else
                    {
                        strList.Add(new KeyValuePair<string, string>(kv.Key, kv.Value.ToString()));
                    }
                }
            }
        }

        public class KeyValue
        {
            public string key { get; set; }
            public string value { get; set; }
        }

        /// <summary>
        /// Stores the rate in the shared ConstValue before publishing it under
        /// MessengerToken.CurrentFrameRate, so later readers of CurrentFrame get the value the
        /// message carried.
        /// </summary>
        private void UpdateFrameRate(double frameRate)
        {
            ConstValue.Instance.CurrentFrame = frameRate;
            Messenger.Default.Send(ConstValue.Instance.CurrentFrame, MessengerToken.CurrentFrameRate);
        }
    }
}
