/*
 * Tests the SelvoDor bell path, in which SelvoDorBellManager and JXDBellBusinessManager drive an
 * AxBZQ_JXD_WIFI control whose outgoing calls are read back from control.Sent as strings such as
 * "SetPacket(101,欢迎)". Each test makes a control, adds a handler to the static message_callback
 * that collects return_state reports, and joins a business manager to the control. Dispose undoes
 * all of this and sets the manufacturer back to MelbeTo. Tests that go through
 * ZENRARENBellDeviceManager switch the manufacturer to SelvoDor and attach the singleton
 * SelvoDorBellManager to the control through reflection. Much of the work runs off the test
 * thread, so results are waited for with WaitForCall, WaitUntil and WaitUntilAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AxBZQ_JXD_WIFILib;
using BribeRo.DelegateModel;
using BribeRo.Model.SelvoDor;
using BribeRo.SelvoDorDevice;
using BribeRo.StaticVariables;
using Xunit;

namespace BribeRo.Tests
{
    public class SelvoDorManagerTests : BellTestBase
    {
        /// <summary>
        /// Reports from message_callback; every add and read locks the list because reports can
        /// arrive while a test is reading them.
        /// </summary>
        private readonly List<return_state> reports = new List<return_state>();
        /// <summary>
        /// Held in a field so Dispose removes the same delegate instance from the static event.
        /// </summary>
        private readonly JXDBellBusinessManager.MESSAGE_CALLBACK_IF8Config onReport;
        private readonly AxBZQ_JXD_WIFI control;
        /// <summary>
        /// Business manager joined to this test's control; Dispose stops it.
        /// </summary>
        private readonly JXDBellBusinessManager manager;

        public SelvoDorManagerTests()
        {
            // Made here, after the base class has kept the control from installing the WinForms context.
            control = new AxBZQ_JXD_WIFI();
            onReport = r => { lock (reports) reports.Add(r); };
            JXDBellBusinessManager.message_callback += onReport;
            manager = Join(control);
        }

        public override void Dispose()
        {
            JXDBellBusinessManager.message_callback -= onReport;
            // Stops the manager's worker before the singleton is detached and the manufacturer is
            // reset.
            manager.Stop();
            // Clears the singleton's control, so sends through ZENRARENBellDeviceManager fail
            // until JoinInstance runs again; the first SelvoDor text test relies on that.
            InstanceField("axOCX").SetValue(SelvoDorBellManager.Instance, null);
            // The manufacturer is static and several tests switch it to SelvoDor, so it is put
            // back for the tests that follow.
            ZENRARENBellDeviceManager.m_BellDeviceManufacturer = ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo;
            base.Dispose();
        }

        /// <summary>
        /// Copies the list under the lock so callers can enumerate it while new reports arrive.
        /// </summary>
        private return_state[] Reports()
        {
            lock (reports) return reports.ToArray();
        }

        /// <summary>
        /// Looks up a non-public instance field of SelvoDorBellManager; GetField returns null for
        /// an unknown name, and the SetValue or GetValue calls on it would then throw.
        /// </summary>
        private static FieldInfo InstanceField(string name)
        {
            return typeof(SelvoDorBellManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Joins SelvoDorBellManager to the control as InitJXDBellDevice does, without the WPF host
        /// that does not run here: the control, its two event handlers, and the business manager.
        /// </summary>
        private static void JoinInstance(AxBZQ_JXD_WIFI control)
        {
            SelvoDorBellManager instance = SelvoDorBellManager.Instance;
            InstanceField("axOCX").SetValue(instance, control);
            MethodInfo onData = typeof(SelvoDorBellManager).GetMethod("OnDataArrivalLs", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo onError = typeof(SelvoDorBellManager).GetMethod("OnErrorMsgEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            // Delegate.CreateDelegate binds the private handlers to the singleton, so data and
            // error events from the control reach it.
            control.dataarrival += (_DBZQ_JXD_WIFIEvents_dataarrivalEventHandler)Delegate.CreateDelegate(typeof(_DBZQ_JXD_WIFIEvents_dataarrivalEventHandler), instance, onData);
            control.errormessage += (_DBZQ_JXD_WIFIEvents_errormessageEventHandler)Delegate.CreateDelegate(typeof(_DBZQ_JXD_WIFIEvents_errormessageEventHandler), instance, onError);
            // The singleton's own business manager is joined too, so its sends reach this control.
            Join(control, (JXDBellBusinessManager)InstanceField("jxdBellBusinessMng").GetValue(instance));
        }

        /// <summary>
        /// Two devices on one IP with numbers 1 and 2 on port 6000, for runs that need devices to
        /// work on.
        /// </summary>
        private static Equs TwoDevices()
        {
            Equs equs = new Equs();
            equs.EquList.Add(new Equ { DeviceIP = "127.0.0.1", m_nEquNo = 1, m_nEquPort = 6000 });
            equs.EquList.Add(new Equ { DeviceIP = "127.0.0.1", m_nEquNo = 2, m_nEquPort = 6000 });
            return equs;
        }

        [Fact]
        public void SelvoDorTextNeedsTheControlAndAPlainTextIsSentInBothModes()
        {
            ZENRARENBellDeviceManager.m_BellDeviceManufacturer = ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_SelvoDor;

            // The singleton has no control yet, since Dispose cleared it, so both sends return
            // false.
            Assert.False(ZENRARENBellDeviceManager.SendTextMsg("127.0.0.1", 1, "<NO_AUDIO>"));
            Assert.False(ZENRARENBellDeviceManager.SendSoundMsg("127.0.0.1", 1, "close"));

            JoinInstance(control);
            ZENRARENBellDeviceManager.SetJXDBellMsgMode(true);
            Assert.True(ZENRARENBellDeviceManager.SendTextMsg("101", 1, "请到前台"));
            // In mode true the text goes through SetPacket to room 101 with the no-audio tag in
            // front of it.
            Assert.Equal("SetPacket(101,<No_Audio_Text>请到前台)", WaitForCall(control, "SetPacket("));
            ZENRARENBellDeviceManager.SetJXDBellMsgMode(false);
            Assert.True(ZENRARENBellDeviceManager.SendTextMsg("101", 1, "请到前台"));
            // In mode false the same text goes through senddata with the screen-show prefix, port
            // 6000 and device 1.
            Assert.Contains("senddata(CallPhone_ScreenShow=-6000-Device_PhoneCode=1;ISWINDOWTEXT:<No_Audio_Text>请到前台)", control.Sent);
        }

        [Fact]
        public async Task SelvoDorUpdateChecksTheSettingsAndDownloadsTheFlaggedOnesToEveryBell()
        {
            ZENRARENBellDeviceManager.m_BellDeviceManufacturer = ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_SelvoDor;
            ZENRARENBellDeviceManager.CurrentBellPort = 6000;
            PublicVariables.BellVsrsion = 1;
            JoinInstance(control);
            Equs equs = TwoDevices();
            // Six download flags are set, so the start report's task total of 12 is six tasks for
            // each of the two devices.
            equs.TaskList.bIF8DLParam = equs.TaskList.bIF8DLMoShiSub = equs.TaskList.bIF8DLShangPinSub = equs.TaskList.bIF8DLJiShiType = equs.TaskList.bIF8DLRoomName = equs.TaskList.bIF8DLService = true;
            List<MainGroup> groups = new List<MainGroup> { new MainGroup { ID = "1", Name = "足浴", SubGroups = new List<Group> { new Group { ID = "11", Name = "60分钟" } } } };
            equs.Config.IF8DlMoshis = equs.Config.IF8DlShangPins = equs.Config.IF8DlJiShiType = equs.Config.IF8DlRoomName = groups;
            equs.Config.Groups = new[] { new Group { ID = "5", Name = "加水" } };
            equs.IF8Config.Welcome = "欢迎";

            // No device, then a missing settings part: each is reported and nothing is sent.
            ZENRARENBellDeviceManager.UpdateInfoToDevice(new Equs());
            ZENRARENBellDeviceManager.UpdateInfoToDevice(equs);
            return_state[] states = Reports();
            // The empty Equs is reported as IF8Info, and the missing IF8DlService as IF8DLService;
            // both are DataWrong and nothing is sent.
            Assert.Equal(new[] { Config_Command_Type.IF8Info, Config_Command_Type.IF8DLService }, states.Select(s => s.Config_Command).ToArray());
            Assert.All(states, s => Assert.Equal(return_Type.DataWrong, s.Reply_Code));
            Assert.Contains("<IF8DlService>", states[1].Reply_Info);

            // The update alone downloads, and again while the worker it started still runs.
            equs.Config.IF8DlService = new List<MainGroup>();
            Assert.True(ZENRARENBellDeviceManager.UpdateInfoToDevice(equs));
            await WaitUntilAsync(() => Reports().Count(r => r.Reply_Code == return_Type.EndConfig) == 1);
            // The second update downloads again while the worker from the first is still running,
            // so every count below is two per device.
            Assert.True(ZENRARENBellDeviceManager.UpdateInfoToDevice(equs));
            await WaitUntilAsync(() => Reports().Count(r => r.Reply_Code == return_Type.EndConfig) == 2);

            Assert.Contains(Reports(), r => r.Reply_Info.EndsWith("门口机业务处理线程已经启动"));
            Assert.Contains(Reports(), r => r.Reply_Code == return_Type.StartConfig && r.Reply_Info.EndsWith("设备数量：2，任务总数：12"));
            // 4 IF8DLParam successes is two devices times two updates.
            Assert.Equal(4, Reports().Count(r => r.Config_Command == Config_Command_Type.IF8DLParam && r.Reply_Code == return_Type.Success));
            Assert.All(equs.EquList, e => Assert.Equal(6000u, e.m_nEquPort));
            // Parameters, mode and goods sub-groups, service groups and room names, for each device, once per update.
            foreach (string no in new[] { "01", "02" })
            {
                Assert.Equal(2, control.Sent.Count(s => s.StartsWith("updatedata(0,6000:" + no) && s.Contains("%欢迎:01:00:00:100:0:")));
                Assert.Equal(2, control.Sent.Count(s => s.StartsWith("updatedata(1,6000:" + no) && s.Contains("11|60分钟|")));
                Assert.Equal(2, control.Sent.Count(s => s.StartsWith("updatedata(4,6000:" + no) && s.Contains("11|60分钟|")));
                // Service groups go to each device through EquSend, addressed as IP|number, and
                // carry the Config.Groups entry 5|加水.
                Assert.Equal(2, control.Sent.Count(s => s.StartsWith("EquSend(5,127.0.0.1|" + no.TrimStart('0') + "|") && s.Contains("5|加水|")));
                Assert.Equal(2, control.Sent.Count(s => s.StartsWith("updatedata(2,6000:" + no + ":00:1*足浴%")));
            }
            // Set once the downloads have run to their end.
            Assert.True(PublicVariables.HasDownloadCompleted);
        }

        [Fact]
        public void ARunEndedEarlyStillEndsAndAStoppedWorkerStartsAgain()
        {
            // A null device list makes Start return false.
            Assert.False(manager.Start(new Equs { EquList = null }, control));

            // A download that fails ends its run.
            Equs equs = TwoDevices();
            equs.TaskList.bIF8DLJiShiType = true;
            equs.Config.IF8DlJiShiType = new List<MainGroup>();
            // With JiShiType flagged and Groups null, the download fails, yet the run still ends:
            // IsDownloadIngData clears and HasDownloadCompleted is set.
            equs.Config.Groups = null;
            Assert.True(manager.Start(equs, control));
            WaitUntil(() => !PublicVariables.IsDownloadIngData);
            Assert.True(PublicVariables.HasDownloadCompleted);

            // An empty mode list ends the run before any download.
            equs = TwoDevices();
            equs.TaskList.bIF8DLMoShiSub = true;
            equs.Config.IF8DlMoshis = new List<MainGroup>();
            // Stop comes before each new Start, and Start still succeeds, so a stopped worker can
            // start again.
            manager.Stop();
            Assert.True(manager.Start(equs, control));
            WaitUntil(() => Reports().Any(r => r.Reply_Code == return_Type.EndConfig));
            Assert.False(PublicVariables.IsDownloadIngData);

            // A stop ends the next run before its first download; the worker then starts again.
            equs.TaskList.bIF8DLParam = true;
            manager.Stop();
            Assert.True(manager.Start(equs, control));
            // A stop right after Start ends the run before any updatedata call, yet an EndConfig
            // report is still written, bringing the count to 2.
            manager.Stop();
            WaitUntil(() => Reports().Count(r => r.Reply_Code == return_Type.EndConfig) == 2);
            Assert.True(PublicVariables.HasDownloadCompleted);
            Assert.False(PublicVariables.IsDownloadIngData);
            Assert.DoesNotContain(control.Sent, s => s.StartsWith("updatedata("));
            // None of this test's runs report the started business thread.
            Assert.DoesNotContain(Reports(), r => r.Reply_Info.EndsWith("门口机业务处理线程已经启动"));
        }

        [Fact]
        public void SelvoDorDeviceStateFollowsItsLastHeartbeatAndAPanelEventGetsItsMainScreen()
        {
            ZENRARENBellDeviceManager.m_BellDeviceManufacturer = ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_SelvoDor;
            JoinInstance(control);
            AxBZQ_JXD_WIFIEventMulticaster events = new AxBZQ_JXD_WIFIEventMulticaster(control);
            Dictionary<string, DateTime> online = SelvoDorBellManager.Instance.OnlineDevicesDic;
            // Device 201 is ten minutes stale, then the error event naming 201 refreshes it; 202
            // stays two minutes old and 203 four minutes old.
            online["201"] = DateTime.Now.AddMinutes(-10);
            events.errormessage("CallPhone_TCP_Send(-201-1-0)", 28);
            online["202"] = DateTime.Now.AddMinutes(-2);
            online["203"] = DateTime.Now.AddMinutes(-4);

            // An address missing from the dictionary, 200, still reports true; 201 (refreshed) and
            // 202 (two minutes) are true, and 203 (four minutes) is false.
            Assert.True(ZENRARENBellDeviceManager.UpdateBellDeviceState("200", 200));
            Assert.True(ZENRARENBellDeviceManager.UpdateBellDeviceState("201", 201));
            Assert.True(ZENRARENBellDeviceManager.UpdateBellDeviceState("202", 202));
            Assert.False(ZENRARENBellDeviceManager.UpdateBellDeviceState("203", 203));

            // A panel named by its IP address is reached through SetIP.
            events.errormessage("EventClassNumber:1;EventType:2;CallPhone_SelfCode:105;CallPhone_IP:127.0.0.5;", 70);
            // The panel event with self code 105 ends in SetRoomLight for 105.
            WaitForCall(control, "SetRoomLight(105,");
            Assert.Contains("SetIP(127.0.0.5)", control.Sent);
        }

        [Fact]
        public void PublicSendsReachTheControl()
        {
            // Each send is waited for before the next one, so the exact call list below is fixed.
            manager.SendJXDMessage("101", "欢迎");
            WaitForCall(control, "SetPacket(");
            manager.SendDataToJXDDevice("101", 3, "数据");
            WaitForCall(control, "SetData(");
            manager.RestBellDeviceMsg("102");
            WaitForCall(control, "SetRoomLight(102,");
            manager.SendMsgToBellDevice("6000", "103", control, "请稍候", "", "");
            WaitForCall(control, "SetContext(");
            manager.SendMainScreenMsgToBellDevice("6000", "104", control, "主屏", "播报", "");
            WaitForCall(control, "SetSpeech(");
            manager.SendBellLightStripDevice("6000", "105", control, 2);
            WaitForCall(control, "SetRoomAlarm(");
            manager.SendKeyboardMsg("6000", "106", control, 1);
            WaitForCall(control, "SetRoomLight(106,");

            // Each per-room send sets the port through SetComPort first. A plain message clears
            // the room lights and then sets the text. A main-screen send sets both texts, then the
            // lights and the speech. The light strip and keyboard sends set their own light
            // values.
            Assert.Equal(new[]
            {
                "SetPacket(101,欢迎)", "SetData(101,3,数据)", "SetRoomLight(102,0,0,0,0,0)",
                "SetComPort(6000)", "SetRoomLight(103,0,0,0,0,0)", "SetContext(请稍候)",
                "SetComPort(6000)", "SetContext(主屏)", "SetContext(播报)", "SetRoomLight(104,1,0,3,0,90)", "SetSpeech(播报)",
                "SetComPort(6000)", "SetRoomLight(105,1,0,0,0,3600)", "SetRoomAlarm(0,0,100)",
                "SetComPort(6000)", "SetRoomLight(106,0,3,0,0,10)"
            }, control.Sent);

            // Sends made together each reach their own room with their own text; a room that is
            // not a number ends its main-screen send quietly.
            int before = control.Sent.Count;
            manager.SendMainScreenMsgToBellDevice("6000", "A1", control, "甲", "", "");
            manager.SendMsgToBellDevice("6000", "107", control, "乙", "", "");
            manager.SendMsgToBellDevice("6000", "108", control, "丙", "", "");
            WaitUntil(() => control.Sent.Skip(before).Count(s => s.StartsWith("SetContext(")) == 3);
            List<string> sent = control.Sent.Skip(before).ToList();
            Assert.Contains("SetRoomLight(107,0,0,0,0,0)", sent);
            Assert.Contains("SetRoomLight(108,0,0,0,0,0)", sent);
            // The three sends run together and finish in no fixed order, so the texts are sorted
            // ordinally before comparing.
            Assert.Equal(new[] { "SetContext(丙)", "SetContext(乙)", "SetContext(甲)" }, sent.Where(s => s.StartsWith("SetContext(")).OrderBy(s => s, StringComparer.Ordinal));
        }

        [Fact]
        public async Task MainScreenTextIsQueuedAndSentByTheQueueSender()
        {
            PublicVariables.BellVsrsion = 1;
            ZENRARENBellDeviceManager.SetJXDBellMsgMode(false);
            // The main-screen delegate supplies the text, here 主屏 followed by the device ID, for
            // each queued open-room result.
            ZENRARENBellDeviceManager.SetBellMainScreenDelegate((BellDeviceOpenRoomResult r, out int state, out string text) => { state = 0; text = "主屏" + r.bellDeviceInfo.strDeviceID; return 0; });

            // Send_TextMsg only queues the text; the queue sender issues senddata afterwards with
            // port 6000, the room and the delegate's text.
            await manager.Send_TextMsg("6000", "101", control, "", "播报", "", true);
            // A null speech text is still queued and sent.
            await manager.Send_TextMsg("6000", "102", control, "", null, "", true);

            Assert.Equal("senddata(START6000Send(101,主屏101)", WaitForCall(control, "senddata("));
            WaitForCall(control, "senddata(START6000Send(102,主屏102)");
        }

        [Fact]
        public void QueuedMessagesAreDroppedInDbModeAndSentInDirectMode()
        {
            // A task added in mode true is dropped, so the first senddata to appear is the one
            // added in mode false.
            ZENRARENBellDeviceManager.SetJXDBellMsgMode(true);
            manager.AddBellMsgTask("数据库模式", 15);
            ZENRARENBellDeviceManager.SetJXDBellMsgMode(false);
            manager.AddBellMsgTask("直连模式", 12);

            Assert.Equal("senddata(直连模式)", WaitForCall(control, "senddata("));
        }

        [Fact]
        public void MessagesDownloadsAndResetsGoToTheirHandlers()
        {
            var calls = new List<string>();
            ZENRARENBellDeviceManager.SetBellMessageDelegate((no, text) => { lock (calls) calls.Add("message " + no + " " + text); return 0; });
            ZENRARENBellDeviceManager.SetDownloadDataBellDelegate((no, type, text) => { lock (calls) calls.Add("download " + no + " " + type + " " + text); return 0; });
            ZENRARENBellDeviceManager.SetBellResetMsgDelegate(no => { lock (calls) calls.Add("reset " + no); return 0; });

            // The four pushes are handled on their own and in no fixed order, so the calls are
            // sorted before comparing.
            manager.SendMessage("101", "请到前台");
            manager.PushBellMsgT("102", 2, "music/welcome.mp3");
            manager.PushBellResetMsg("103");
            manager.PushBellMsgT("104", 2, "welcome");
            WaitUntil(() => { lock (calls) return calls.Count == 4; });

            // The download path music/welcome.mp3 reaches its handler as .mp3, while the plain
            // welcome text arrives unchanged.
            Assert.Equal(new[] { "download 102 2 .mp3", "download 104 2 welcome", "message 101 请到前台", "reset 103" }, calls.OrderBy(c => c));
        }

        [Fact]
        public void EquipmentCheckSendsToEveryDevice()
        {
            // Start hands the manager the two devices that the equipment check then goes through.
            Assert.True(manager.Start(TwoDevices(), control));

            manager.StartEquipmentCheck();
            WaitUntil(() => control.Sent.Count(s => s.StartsWith("SetPacket(")) == 2);

            // The check sends an empty SetPacket to each device number, in list order.
            Assert.Equal(new[] { "SetPacket(1,)", "SetPacket(2,)" }, control.Sent.Where(s => s.StartsWith("SetPacket(")));
        }
    }
}
