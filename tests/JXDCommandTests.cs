/*
 * Each test registers a recording delegate through one of ZENRARENBellDeviceManager's static
 * setters and builds a command of the form port-device-M-payload. It hands the command to a
 * manager joined to a new AxBZQ_JXD_WIFI control. It then checks what the delegate was given and
 * which calls reached the control, whose Sent list holds them as text such as SetContext(...),
 * SetSpeech(...) or SetRoomLight(...). Replies are awaited through WaitForCall and WaitUntil
 * rather than read from Sent right after JXDBellCommand returns. A registered delegate, and
 * PublicVariables.BellVsrsion, stays in effect for every later send in the same test until it is
 * set again, even though each send builds a new manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AxBZQ_JXD_WIFILib;
using BribeRo.DelegateModel;
using BribeRo.Model;
using BribeRo.Model.SelvoDor;
using BribeRo.StaticVariables;
using Xunit;

namespace BribeRo.Tests
{
    /// <summary>
    /// JXDBellBusinessManager.JXDBellCommand: each request code reaches its handler with the
    /// fields of the message, and the reply held after the last row reaches the bell control.
    /// </summary>
    public class JXDCommandTests : BellTestBase
    {
        /// <summary>
        /// Port 6000, device 101 and the M marker. Every payload here is appended to this, which is
        /// why the expected device id is 101 and the first control call is SetComPort(6000). A
        /// command without the M part is refused, as the last-but-one test shows.
        /// </summary>
        private const string Head = "6000-101-M-";
        /// <summary>
        /// Prefix of the control call that carries reply text; ReplyOf and NextReply strip it and
        /// the closing parenthesis to get the text.
        /// </summary>
        private const string ContextCall = "SetContext(";

        [Fact]
        public void OpenDoorRepliesWithAuthStringAndOpenRoomRepliesZero()
        {
            BellDeviceOpenRoomResult door = null;
            bool isBzCard = true;
            // The out flag picks which auth string ends the reply: true gives m_sBellAuthDataStr,
            // false (set further down) gives m_sJsBellAuthDataStr. The returned result text leads
            // the reply.
            ZENRARENBellDeviceManager.SetBellFunctionDelegate((BellDeviceOpenRoomResult r, out bool bzCard, out string result) =>
            {
                door = r;
                bzCard = isBzCard;
                result = "门已开";
                return 0;
            });
            string msgStr;
            AxBZQ_JXD_WIFI control = Send(Head + "18;", out msgStr);
            string expected = "门已开" + Common.msgRecevicedBellDataSummaryAuth + JXDBellBusinessManager.m_sBellAuthDataStr;
            Assert.Equal(expected, ReplyOf(control));
            // The exact list shows the order for a door reply: the port, then a light reset on
            // device 101, then the text. msgStr stays empty because the command was handled.
            Assert.Equal(new[] { "SetComPort(6000)", "SetRoomLight(101,0,0,0,0,0)", ContextCall + expected + ")" }, control.Sent);
            Assert.Equal("101", door.bellDeviceInfo.strDeviceID);
            Assert.Equal("", msgStr);

            // The lambda captures isBzCard, so flipping it changes the out flag of the next call
            // without registering the delegate again.
            isBzCard = false;
            Assert.Equal("门已开" + Common.msgRecevicedBellDataSummaryAuth + JXDBellBusinessManager.m_sJsBellAuthDataStr, Reply("18;"));

            BellDeviceOpenRoomResult room = null;
            ZENRARENBellDeviceManager.SetBellDeviceOpenRoomDelegate((BellDeviceOpenRoomResult r, out string result) =>
            {
                room = r;
                result = "";
                return 0;
            });
            // Code 06 reads the guest card from the {12044} field. On a return of 0 the reply is
            // "0", not the handler's empty result text.
            Assert.Equal("0", Reply("06;{12044}:5;"));
            Assert.Equal("5", room.strKeRenCardID);
            Assert.Equal("101", room.bellDeviceInfo.strDeviceID);

            // A failure shows the handler's reason, not the sound code.
            ZENRARENBellDeviceManager.SetBellDeviceOpenRoomDelegate((BellDeviceOpenRoomResult r, out string result) =>
            {
                result = "房已满";
                return 1;
            });
            // A nonzero return gives fixed failure text, a colon and the handler's result.
            Assert.Equal("开房失败:房已满", Reply("06;{12044}:5;"));
        }

        [Fact]
        public void CheckoutPassesCardsAndAFloorManagerCardGetsOnlyTheAccountRecord()
        {
            ReturnRoomResult checkout = null;
            ZENRARENBellDeviceManager.SetBellDeviceBackRoomDelegate((ReturnRoomResult r, out string error) =>
            {
                checkout = r;
                error = "";
                return 0;
            });
            string msgStr;
            // This payload carries both the {12160} field (88) and the card (5). With the former
            // present, the answer is a SetBuzhang record of that number. WaitForCall returns
            // whichever of SetContext or SetBuzhang comes first, and the exact Sent list then
            // rules out any text reply and any light call.
            AxBZQ_JXD_WIFI control = Send(Head + "02;{12160}:88;{12044}:5;", out msgStr);
            Assert.Equal("SetBuzhang(88)", WaitForCall(control, ContextCall, "SetBuzhang("));
            Assert.Equal(new[] { "SetComPort(6000)", "SetBuzhang(88)" }, control.Sent);
            Assert.Equal("88", checkout.strBuZhangNumber);
            Assert.Equal("5", checkout.strKeRenCardID);

            // Without the {12160} field, the same checkout is answered with text instead of a
            // record.
            Assert.Equal(CommandCids.HasRecivedBuZhangSummaryMsg, Reply("02;{12044}:5;"));
        }

        [Fact]
        public void CallAndCleanCodesReachTheCleanHandler()
        {
            var calls = new List<CleanInfoResult>();
            ZENRARENBellDeviceManager.SetBellDeviceCleanDelegate(r =>
            {
                calls.Add(r);
                return 0;
            });
            // Codes 04, 05 and 07 each go to the clean delegate exactly once and get the same
            // fixed reply; comparing with before pins one call per code.
            foreach (string code in new[] { "04", "05", "07" })
            {
                int before = calls.Count;
                Assert.Equal(CommandCids.HasRecivedCommandMsg, Reply(code + ";"));
                Assert.Equal(before + 1, calls.Count);
                Assert.Equal("101", calls.Last().bellDeviceInfo.strDeviceID);
            }
        }

        [Fact]
        public void ChangeRoomPassesTheRFieldAsOldRoom()
        {
            var calls = new List<string>();
            ZENRARENBellDeviceManager.SetBellDeviceChangeRoomDelegate((r, oldRoom, newRoom, guestCard) =>
            {
                calls.Add(r.strJiShiNumber + "|" + oldRoom + "|" + newRoom + "|" + guestCard);
                return 0;
            });
            // Code 09 passes the {12088} field as the technician number and R as the old room; the
            // new-room argument comes through empty.
            Assert.Equal(CommandCids.HasRecivedBuZhangSummaryMsg, Reply("09;{12088}:7;R=305;{12044}:5;"));
            // For code 13 the technician number arrives empty even though {12088} is in the
            // payload, as the second expected entry "|306||5" shows.
            Assert.Equal(CommandCids.HasRecivedBuZhangSummaryMsg, Reply("13;{12088}:7;R=306;{12044}:5;"));
            // A V2 bell's request of several lines is merged into one row.
            PublicVariables.BellVsrsion = (int)EnumVersion.V2;
            // With the V2 version set, the two rows split by <LF> become one. The expected
            // "|307||6" shows the first row's R (307) is kept over the second row's 308, and the
            // card 6 is read from the first row.
            Assert.Equal(CommandCids.HasRecivedBuZhangSummaryMsg, Reply("09;R=307;{12044}:6;<LF>09;R=308;"));
            Assert.Equal(new[] { "7|305||5", "|306||5", "|307||6" }, calls);
        }

        [Fact]
        public void ClockOnAddAndTemporaryGoToOperationClockAndClockOffToDownBell()
        {
            var kinds = new List<ZENRARENClockTypeEnum>();
            var clocks = new List<BellOperationClockResult>();
            // The clock text given here matters only for code 11, whose reply appends it. Codes 50
            // and 51 answer with fixed success text.
            ZENRARENBellDeviceManager.SetBellDeviceOperationClockDelegate((ZENRARENClockTypeEnum kind, BellOperationClockResult r, out string error, out string clockType) =>
            {
                kinds.Add(kind);
                clocks.Add(r);
                error = "";
                clockType = "30分钟)#8号";
                return 0;
            });
            BellOperationClockResult down = null;
            ZENRARENBellDeviceManager.SetBellDeviceDownBellDelegate((ZENRARENClockTypeEnum kind, BellOperationClockResult r, out string error, out string clockType, out string deviceNo) =>
            {
                Assert.Equal(ZENRARENClockTypeEnum.CLOCK_TYPE_XIA_ZHONG, kind);
                down = r;
                error = "";
                clockType = "房间3 技师：张三<01>备注";
                deviceNo = "202";
                return 0;
            });

            // Code 50 fills technician, guest card, model and operation type from {12088},
            // {12044}, {12190} and O (7, 5, 3, 2, as asserted below). Code 51 reads A as the
            // add-clock count.
            Assert.Equal(CommandCids.ClockOnSuccessMsg, Reply("50;{12088}:7;{12044}:5;{12190}:3;O=2;"));
            Assert.Equal(CommandCids.AddClockSuccessMsg, Reply("51;{12088}:7;A=2;"));
            string msgStr;
            AxBZQ_JXD_WIFI control = Send(Head + "11;{12088}:7;", out msgStr);
            // Trace of the handler's clock text for code 11: "30分钟)#8号" becomes "30分钟\r8号", so
            // ")#" turns into a carriage return before it is appended to the success text.
            string temporary = CommandCids.ChangeClockTypeSuccessMsg + "30分钟\r8号";
            Assert.Equal(temporary, ReplyOf(control));
            // The speech call gets the same full text as the reply.
            Assert.Contains("SetSpeech(" + temporary + ")", control.Sent);
            // Clock off shows the clock text, and the main screen of the device the handler names
            // shows the bell message, which no empty text then wipes.
            control = Send(Head + "52;{12088}:7;{12044}:5;{12226}:请到前台;", out msgStr);
            // The down-bell text is cut at <01>: "房间3 技师：张三<01>备注" shows as "房间3 技师：张三". The light
            // call goes to 202, the deviceNo the delegate returned, not to the sending device 101.
            WaitUntil(() => control.Sent.Contains(ContextCall + CommandCids.ClockOffSuccessMsg + "房间3 技师：张三)") && control.Sent.Contains("SetRoomLight(202,1,0,3,0,90)"));
            Assert.Contains(ContextCall + "请到前台)", control.Sent);
            Assert.DoesNotContain(ContextCall + ")", control.Sent);

            // Code 11 reaches the operation-clock delegate with CLOCK_TYPE_XIA_ZHONG, the same
            // kind code 52 passes to the down-bell delegate. The kind is also copied into each
            // result's zenraRenClockTypeEnum.
            var expectedKinds = new[] { ZENRARENClockTypeEnum.CLOCK_TYPE_SHANG_ZHONG, ZENRARENClockTypeEnum.CLOCK_TYPE_JIA_ZHONG, ZENRARENClockTypeEnum.CLOCK_TYPE_XIA_ZHONG };
            Assert.Equal(expectedKinds, kinds.ToArray());
            Assert.Equal(expectedKinds, clocks.Select(c => c.zenraRenClockTypeEnum).ToArray());
            Assert.Equal(new[] { "7", "5", "3", "2" }, new[] { clocks[0].strTechnicianStaffCardID, clocks[0].strGuestCardID, clocks[0].strModelNo, clocks[0].strOperationClockType });
            Assert.Equal("2", clocks[1].strAddClockTimes);
            Assert.Equal("7", clocks[2].strTechnicianStaffCardID);
            Assert.Equal(new[] { "7", "5" }, new[] { down.strTechnicianStaffCardID, down.strGuestCardID });
        }

        [Fact]
        public void DispatchCodesPassTheirDispatchKind()
        {
            var kinds = new List<ZENRARENDispatchingTechnicianTypeEnum>();
            var requests = new List<DispatchingTechnicianResult>();
            bool confirm = false;
            ZENRARENBellDeviceManager.SetBellDeviceDispatchingDelegate((ZENRARENDispatchingTechnicianTypeEnum kind, DispatchingTechnicianResult r, out bool isWaitClockItem, out string error) =>
            {
                kinds.Add(kind);
                requests.Add(r);
                // isWaitClockItem is read through the captured confirm flag. While it is false the
                // reply is the fixed dispatched text and the handler's error text is not shown.
                isWaitClockItem = confirm;
                error = "8号";
                return 0;
            });

            // Code 15 reads {12190} as the model and M, F, Y and XF as male count, female count,
            // any count and technician type, giving 3, 2, 4, 1 and 1 below. Codes 27 and 35 read
            // only the technician card.
            Assert.Equal(CommandCids.DispatchedMsg, Reply("15;{12190}:3;M=2;F=4;Y=1;XF=1;"));
            Assert.Equal(CommandCids.DispatchedMsg, Reply("27;{12088}:7;"));
            Assert.Equal(CommandCids.DispatchedMsg, Reply("35;{12088}:7;"));
            confirm = true;
            string msgStr;
            AxBZQ_JXD_WIFI control = Send(Head + "21;{12088}:7;", out msgStr);
            // With the flag true, code 21 replies with the sort text, a carriage return and the
            // handler's error text "8号", while speech gets the sort text alone.
            Assert.Equal(CommandCids.SortClockUpMsg + "\r8号", ReplyOf(control));
            Assert.Contains("SetSpeech(" + CommandCids.SortClockUpMsg + ")", control.Sent);

            var expectedKinds = new[]
            {
                ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_PAI_ZHONG, ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_DIAN_ZHONG,
                ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_CALL_ZHONG, ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_XUAN_ZHONG
            };
            Assert.Equal(expectedKinds, kinds.ToArray());
            Assert.Equal(expectedKinds, requests.Select(r => r.zenraRenDispatchingTechnicianTypeEnum).ToArray());
            DispatchingTechnicianResult pai = requests[0];
            Assert.Equal(new[] { "3", "2", "4", "1", "1" }, new[] { pai.strModelNo, pai.strMaleJiShiCount, pai.strFeMaleJiShiCount, pai.strAnyJiShiCount, pai.strJiShiType });
            Assert.All(requests.Skip(1), r => Assert.Equal("7", r.strTechnicianStaffCardID));
        }

        [Fact]
        public void GoodsOrderReadsBothLayoutsAndRejectsAZeroCount()
        {
            GoodsOrderRes order = null;
            int calls = 0;
            ZENRARENBellDeviceManager.SetBellDeviceGoodsBillDelegate((GoodsOrderRes r, out string error) =>
            {
                order = r;
                calls++;
                error = "";
                return 0;
            });

            PublicVariables.BellVsrsion = 0;
            // At version 0 the result holds two items, 11x3 and 12x4. Each GID takes the CNTs
            // after it, and the CNTs=2 before the first GID yields no item.
            Assert.Equal(CommandCids.OrderSuccessMsg, Reply("08;CNTs=2;GID=11;CNTs=3;GID=12;CNTs=4;{12044}:5;"));
            Assert.Equal(new[] { "11x3", "12x4" }, order.GoodsInfos.Select(g => g.nGoodsID + "x" + g.nGoodsCount));
            Assert.Equal("5", order.strKeRenCardID);
            // A zero count is refused with fixed text before the delegate runs, which is why calls
            // stays at 1.
            Assert.Equal("商品数量错误", Reply("08;CNTs=0;"));
            Assert.Equal(1, calls);

            PublicVariables.BellVsrsion = -1;
            // At version -1 each item is GID, CNTs and then zero fields. The zeros add no items,
            // so this gives 21x1 and 22x5.
            Assert.Equal(CommandCids.OrderSuccessMsg, Reply("08;GID=21;CNTs=1;0;0;0;GID=22;CNTs=5;0;0;0;0;"));
            Assert.Equal(new[] { "21x1", "22x5" }, order.GoodsInfos.Select(g => g.nGoodsID + "x" + g.nGoodsCount));
            Assert.Equal(2, calls);
        }

        [Fact]
        public void ChangeTechnicianReturnTechnicianAndChangeClockKind()
        {
            var changes = new List<ChangeTechnicianResult>();
            ZENRARENBellDeviceManager.SetBellDeviceChangeTechnicianDelegate(r =>
            {
                changes.Add(r);
                return 0;
            });
            string msgStr;
            // Code 16 with only R passes R as strTechnicianStaffCardID and leaves the outgoing and
            // incoming ids empty, as changes[0] shows.
            AxBZQ_JXD_WIFI control = Send(Head + "16;R=9;", out msgStr);
            Assert.Equal(CommandCids.ChangeTechnicianSuccessMsg, ReplyOf(control));
            Assert.Contains("SetSpeech(" + CommandCids.ChangeTechnicianSuccessMsg + ")", control.Sent);
            // With N present, R becomes the outgoing and N the incoming technician (9 and 12 in
            // changes[1]).
            Assert.Equal(CommandCids.ChangeTechnicianSuccessMsg, Reply("16;{12088}:7;R=9;N=12;"));
            // Swapping a technician for the same one succeeds without asking the handler.
            Assert.Equal(CommandCids.ChangeTechnicianSuccessMsg, Reply("16;{12088}:7;R=9;N=9;"));
            // Two calls, not three: the same-id swap was answered without reaching the delegate.
            Assert.Equal(2, changes.Count);
            Assert.Equal(new[] { "9", "", "" }, new[] { changes[0].strTechnicianStaffCardID, changes[0].strOutTechnicianStaffCardID, changes[0].strInTechnicianStaffCardID });
            Assert.Equal(new[] { "9", "12" }, new[] { changes[1].strOutTechnicianStaffCardID, changes[1].strInTechnicianStaffCardID });

            ReturnTechnicianResult back = null;
            ZENRARENBellDeviceManager.SetBellDeviceBackTechnicianDelegate(r =>
            {
                back = r;
                return 0;
            });
            // Code 40 passes R as the technician number and the {12044} card.
            Assert.Equal(CommandCids.ReturnTheHomeMsg, Reply("40;R=9;{12044}:5;"));
            Assert.Equal(new[] { "9", "5" }, new[] { back.strJiShiNumber, back.strKeRenCardID });

            ChangeModeResult mode = null;
            ZENRARENBellDeviceManager.SetBellDeviceChangeModeDelegate(r =>
            {
                mode = r;
                return 0;
            });
            // Code 53 maps {12190} to the new model, {12088} to the technician card and {12044} to
            // the guest card.
            Assert.Equal(CommandCids.ChangeClockTypeSuccessMsg, Reply("53;{12088}:7;{12190}:4;{12044}:5;"));
            Assert.Equal(new[] { "4", "7", "5" }, new[] { mode.strNewModelNo, mode.strJishiCardID, mode.strKeRenCardID });
        }

        [Fact]
        public void QueriesReachTheirHandlers()
        {
            var asked = new List<string>();
            // The list is captured by reference, so the AddRange and Clear further down change
            // what the code-59 delegate returns without registering it again.
            var reservations = new List<TechnicianInfoResult> { new TechnicianInfoResult { uintJiShiNumber = 8, ISex = 1 } };
            ZENRARENBellDeviceManager.SetBellDeviceTechnicianStatusDelegate((TechnicianStatusResult r, out int status, out string result) =>
            {
                asked.Add("25:" + r.strJiShiNumber + "/" + r.strKeRenCardID);
                status = 0;
                result = "8号空闲";
                return 0;
            });
            ZENRARENBellDeviceManager.SetBellDeviceQueryComingSoonDownBellDelegate((TechnicianStatusResult r, out string result) =>
            {
                asked.Add("26:" + r.strKeRenCardID);
                result = "302";
                return 0;
            });
            ZENRARENBellDeviceManager.SetBellDeviceQueryUpperBellDelegate((TechnicianStatusResult r, out string result) =>
            {
                asked.Add("88:" + r.strJiShiNumber);
                result = "3楼";
                return 0;
            });
            ZENRARENBellDeviceManager.SetBellSortTechDelegate((TechnicianStatusResult r, out string result) =>
            {
                asked.Add("85:" + r.strJiShiNumber);
                result = "8号";
                return 0;
            });
            ZENRARENBellDeviceManager.SetBellDeviceQueryReservationTechDelegate((TechnicianStatusResult r, out List<TechnicianInfoResult> result) =>
            {
                asked.Add("59:" + r.strKeRenCardID);
                result = reservations;
                return 0;
            });
            ZENRARENBellDeviceManager.SetBellDeviceQueryVIPInfoDelegate((QueryVIPInfo r, ref string info) =>
            {
                asked.Add("55:" + r.strVIPCardID + "/" + r.strVIPNumber + "/" + r.strVIPCardPassword);
                info = "余额100";
                return 0;
            });
            ZENRARENBellDeviceManager.SetBellDeviceQueryConsumptionDelegate((QueryConsumptionInfo r, ref string info) =>
            {
                asked.Add("56:" + r.strKeRenShouPaiID);
                info = "消费50";
                return 0;
            });

            // The bell shows each query's result.
            string[] rows = { "25;{12088}:7;{12044}:5;", "26;{12044}:5;", "88;{12088}:7;", "85;{12088}:7;", "59;{12044}:5;", "55;CCN=8001;PCN=123;", "56;{12044}:5;" };
            // Each query shows the handler's result text, except 59, which answers with fixed text
            // whatever list it gets. For 55, CCN fills both the card id and the number with 8001,
            // and PCN gives the password.
            Assert.Equal(new[] { "8号空闲", "302", "3楼", "8号", CommandCids.HasRecivedCommandMsg, "余额100", "消费50" }, rows.Select(Reply).ToArray());
            Assert.Equal(new[] { "25:7/5", "26:5", "88:7", "85:7", "59:5", "55:8001/8001/123", "56:5" }, asked);

            // More than the ten slots: the first ten are kept.
            reservations.AddRange(Enumerable.Range(1, 10).Select(i => new TechnicianInfoResult { uintJiShiNumber = (uint)i }));
            Assert.Equal(CommandCids.HasRecivedCommandMsg, Reply("59;{12044}:5;"));

            // An empty reservation list counts as a failed query.
            reservations.Clear();
            Assert.Equal(CommandCids.HandleFailedMsg, Reply("59;{12044}:5;"));
        }

        [Fact]
        public void FloorDoorAndRecordingRecords()
        {
            BellDeviceOpenRoomResult floor = null;
            ZENRARENBellDeviceManager.SetBellFloorDelegate((BellDeviceOpenRoomResult r, out bool roomUseState, out string result) =>
            {
                floor = r;
                roomUseState = false;
                result = "3楼";
                return 0;
            });
            // Code 60 shows the floor delegate's result text as the reply.
            Assert.Equal("3楼", Reply("60;"));
            Assert.Equal("101", floor.bellDeviceInfo.strDeviceID);

            string msgStr;
            var devices = new Dictionary<string, DateTime>();
            // The devices map is filled in place by code 63. The device named in {12190} (205)
            // gets a time about an hour back, and the sending device 101 gets the current time, as
            // the ranges below allow.
            AxBZQ_JXD_WIFI control = Send(Head + "63;{12190}:205;", out msgStr, devices);
            Assert.Equal(CommandCids.HasRecivedCommandMsgSmall, ReplyOf(control));
            Assert.InRange(devices["205"], DateTime.Now.AddHours(-1).AddMinutes(-1), DateTime.Now.AddHours(-1));
            Assert.InRange(devices["101"], DateTime.Now.AddMinutes(-1), DateTime.Now);
            // Besides the reply's own light call, the door record resets the light of that device.
            WaitForCall(control, "SetRoomLight(205,0,0,0,0,0)");

            BellDeviceOpenRoomResult door = null;
            ZENRARENBellDeviceManager.SetBellDeviceOpenRoomDelegate((BellDeviceOpenRoomResult r, out string result) =>
            {
                door = r;
                result = "";
                return 0;
            });
            // Code 67 reaches the same open-room delegate as 06 but answers with the short
            // received text and also speaks it.
            control = Send(Head + "67;{12044}:5;", out msgStr);
            Assert.Equal(CommandCids.HasRecivedCommandMsgSmall, ReplyOf(control));
            Assert.Contains("SetSpeech(" + CommandCids.HasRecivedCommandMsgSmall + ")", control.Sent);
            Assert.Equal("5", door.strKeRenCardID);

            var services = new List<string>();
            var notices = new List<string>();
            ZENRARENBellDeviceManager.SetBellDeviceServiceCallDelegate(r =>
            {
                services.Add(r.strServiceTypeNumber);
                return 0;
            });
            ZENRARENBellDeviceManager.SetBellMessageDelegate((deviceNo, content) =>
            {
                notices.Add(deviceNo + ":" + content);
                return 0;
            });
            // Codes 76 and 77 carry no fields, yet the service numbers 155 and 157 reach the
            // delegate. Across both codes the bell-message delegate is called once, for device
            // 101.
            Assert.Equal(CommandCids.HasRecivedCommandMsgSmall, Reply("76;"));
            control = Send(Head + "77;", out msgStr);
            Assert.Equal(CommandCids.RecordingEndedMsg, ReplyOf(control));
            Assert.Contains("SetSpeech(" + CommandCids.RecordingEndedMsg + ")", control.Sent);
            Assert.Equal(new[] { "155", "157" }, services);
            Assert.Equal(new[] { "101:" + CommandCids.StartRecording }, notices);
        }

        [Fact]
        public void FixedRepliesAndUnknownCode()
        {
            var replies = new Dictionary<string, string>
            {
                { "10", CommandCids.HasRecivedCommandMsg },
                { "19", CommandCids.HasRecivedCommandMsg },
                { "38", CommandCids.TipPrefixMsg },
                { "17", CommandCids.JiShiServiceNotFound },
                { "31", CommandCids.WorkOnTheSchedule },
                { "41", CommandCids.HasRecivedCommandMsg },
                { "57", "钟房不能换房" },
                // Only the row read last is answered.
                { "31;<LF>17", CommandCids.JiShiServiceNotFound }
            };
            string msgStr;
            foreach (KeyValuePair<string, string> reply in replies)
            {
                // Each entry uses a new manager and control. msgStr stays empty for every code the
                // manager handles, including those with fixed replies.
                Assert.Equal(reply.Value, ReplyOf(Send(Head + reply.Key + ";", out msgStr)));
                Assert.Equal("", msgStr);
            }

            AxBZQ_JXD_WIFI control = Send(Head + "99;", out msgStr);
            // An unknown code still gets a text reply naming the code. msgStr gets the second
            // format filled with the whole command and the device id.
            Assert.Equal(string.Format(CommandCids.UnsupportedCommandMsg, "99"), ReplyOf(control));
            Assert.Equal(string.Format(CommandCids.NotServiceCidCmdInfo, Head + "99;", "101"), msgStr);
        }

        [Fact]
        public void RepeatedSMessageReplaysTheStoredReply()
        {
            int calls = 0;
            ZENRARENBellDeviceManager.SetBellDeviceCleanDelegate(r =>
            {
                calls++;
                return 0;
            });
            // One manager and control are kept for all three sends, so the reply remembered by the
            // first send is there for the second.
            var control = new AxBZQ_JXD_WIFI();
            var manager = Join(control);
            string command = Head + "S;<LF>04;";

            Assert.Equal(CommandCids.HasRecivedCommandMsg, NextReply(manager, control, command));
            Assert.Equal(1, calls);
            // The identical raw string gets the same reply while calls stays at 1, so the handler
            // was not run again.
            Assert.Equal(CommandCids.HasRecivedCommandMsg, NextReply(manager, control, command));
            Assert.Equal(1, calls);

            // Any other raw command from the device is handled again.
            Assert.Equal(CommandCids.HasRecivedCommandMsg, NextReply(manager, control, command + "{12044}:5;"));
            Assert.Equal(2, calls);
        }

        [Fact]
        public void ShortMessageMissingHandlerAndExceptionReplies()
        {
            string msgStr;
            // Without the M marker the command is refused: msgStr holds the error text and the
            // control receives no call at all, not even SetComPort.
            AxBZQ_JXD_WIFI control = Send("6000-101-18;", out msgStr);
            Assert.Equal("接收到错误的响铃器命令:6000-101-18;    无法处理", msgStr);
            Assert.Empty(control.Sent);

            ZENRARENBellDeviceManager.SetBellDeviceCleanDelegate(null);
            // A null clean delegate gives the call-failed text rather than an exception reaching
            // the test.
            Assert.Equal(CommandCids.CallFailedMsg, Reply("04;"));

            ZENRARENBellDeviceManager.SetBellFunctionDelegate(null);
            control = Send(Head + "18;", out msgStr);
            // With no function delegate, the only call is acceptData with port, device and ERROR.
            // WaitForCall returns whichever of the three prefixes arrives first, and the exact
            // list then rules out any SetContext or SetComPort.
            Assert.Equal("acceptData(6000-101-ERROR)", WaitForCall(control, "acceptData(", ContextCall, "SetBuzhang("));
            Assert.Equal(new[] { "acceptData(6000-101-ERROR)" }, control.Sent);
        }

        /// <summary>
        /// Hands the command to a fresh manager joined to a fresh control stand-in.
        /// </summary>
        private static AxBZQ_JXD_WIFI Send(string command, out string msgStr, Dictionary<string, DateTime> devices = null)
        {
            var control = new AxBZQ_JXD_WIFI();
            var manager = Join(control);
            // A map the caller passes is handed on as the same object, so entries JXDBellCommand
            // adds are visible to that caller. If JXDBellCommand replaced the reference through
            // ref, only this local variable would change.
            devices = devices ?? new Dictionary<string, DateTime>();
            manager.JXDBellCommand(command, control, ref devices, out msgStr);
            return control;
        }

        /// <summary>
        /// Sends head-device-M-payload and returns the text the bell was given.
        /// </summary>
        private static string Reply(string payload)
        {
            string msgStr;
            return ReplyOf(Send(Head + payload, out msgStr));
        }

        /// <summary>
        /// Waits for the reply and returns its text; a card record or an error reply fails the test.
        /// </summary>
        private static string ReplyOf(AxBZQ_JXD_WIFI control)
        {
            // Waiting for any of the three reply kinds, then requiring SetContext, makes a record
            // or error reply fail here instead of timing out.
            string call = WaitForCall(control, ContextCall, "SetBuzhang(", "acceptData(");
            Assert.StartsWith(ContextCall, call);
            // Drops the prefix and the final parenthesis: SetContext(abc) gives abc.
            return call.Substring(ContextCall.Length, call.Length - ContextCall.Length - 1);
        }

        /// <summary>
        /// Sends the command through the given manager and returns the text of the reply it adds.
        /// </summary>
        private static string NextReply(JXDBellBusinessManager manager, AxBZQ_JXD_WIFI control, string command)
        {
            // Counting SetContext calls before the send lets the wait notice a new reply even when
            // its text equals an earlier one, as in the replay test.
            int before = control.Sent.Count(s => s.StartsWith(ContextCall));
            var devices = new Dictionary<string, DateTime>();
            string msgStr;
            manager.JXDBellCommand(command, control, ref devices, out msgStr);
            WaitUntil(() => control.Sent.Count(s => s.StartsWith(ContextCall)) > before);
            // The newest SetContext call is taken as the reply to this send.
            string call = control.Sent.Where(s => s.StartsWith(ContextCall)).Last();
            return call.Substring(ContextCall.Length, call.Length - ContextCall.Length - 1);
        }
    }
}
