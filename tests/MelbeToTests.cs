/*
 * Tests the MelbeTo bell path through ZENRARENBellDeviceManager and MelbeToDeviceAPI by reading
 * back MelbeTo_API.Sent, a static list of recorded calls that each carry a call name, IP, port,
 * device ID, text, data and result. Every test starts with the manager initialized for MelbeTo on
 * port 8901, that list emptied and the result sound off, and Dispose uninitializes the link
 * afterwards. Device commands go in through MelbeTo_API.DeliverCommand as marshalled
 * T_COMMAND_PARAM bytes. Outgoing traffic is checked through the latest record of each call name.
 * Since the list and the flag are static, the constructor's reset keeps one test's records out of
 * the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using BribeRo.MelbeToDevice;
using BribeRo.Model;
using Xunit;

namespace BribeRo.Tests
{
    public class MelbeToTests : BellTestBase
    {
        /// <summary>
        /// Port the constructor initializes on, so it is the port expected on every outgoing record
        /// unless a test reinitializes on another port.
        /// </summary>
        private const int Port = 8901;

        public MelbeToTests()
        {
            // Initialization comes before the clear, so the StartFXTServer record that Init writes
            // is discarded and each test sees only the calls it causes.
            ZENRARENBellDeviceManager.InitBellDevice(ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo, Port, IntPtr.Zero);
            MelbeTo_API.Sent.Clear();
            // Kept off so replies add no sendFXTSoundMsg records; the query test turns it on and
            // then expects one sound per reply.
            MelbeToGlobal.bSendResultSound = false;
        }

        public override void Dispose()
        {
            // Stopping the link is what makes a later DeliverCommand return false, as the first
            // test checks after its own UnInit.
            ZENRARENBellDeviceManager.UnInitBellDevice(ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo);
            base.Dispose();
        }

        /// <summary>
        /// Yields the bytes a device would deliver for a command: marshals the struct into
        /// unmanaged memory of its marshalled size and copies that block into a managed array. The
        /// false argument fits a freshly allocated buffer that holds no earlier structure to
        /// release. The finally block frees the buffer even if marshalling throws.
        /// </summary>
        private static byte[] ParamBytes(T_COMMAND_PARAM param)
        {
            int size = Marshal.SizeOf(param);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(param, buffer, false);
                byte[] bytes = new byte[size];
                Marshal.Copy(buffer, bytes, 0, size);
                return bytes;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Picks the newest record with that call name; Enumerable.Last throws when none matches,
        /// so a call that never happened fails the test.
        /// </summary>
        private static MelbeTo_API.SentMessage Last(string call)
        {
            return MelbeTo_API.Sent.Last(m => m.Call == call);
        }

        [Fact]
        public void InitStartsTheLinkWithTheCommandCallbackAndUnInitStopsIt()
        {
            // Reinitializes on 8902 over the constructor's 8901, showing that the port given to
            // Init reaches both StartFXTServer and CurrentBellPort.
            ZENRARENBellDeviceManager.InitBellDevice(ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo, 8902, IntPtr.Zero);
            Assert.Equal(8902u, Last("StartFXTServer").Port);
            Assert.Equal(8902u, ZENRARENBellDeviceManager.CurrentBellPort);

            // A delivered command is answered through Respond_Command, which carries the sender's
            // device ID 3.
            Assert.True(MelbeTo_API.DeliverCommand((int)Command_Type.COMMAND_CLEAN, 3, 8902, ParamBytes(new T_COMMAND_PARAM())));
            Assert.Equal(3, Last("Respond_Command").DeviceID);

            ZENRARENBellDeviceManager.UnInitBellDevice(ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo);
            // After UnInit the same delivery returns false.
            Assert.False(MelbeTo_API.DeliverCommand((int)Command_Type.COMMAND_CLEAN, 3, 8902, ParamBytes(new T_COMMAND_PARAM())));
        }

        [Fact]
        public void DeviceCommandIsReadRaisedAndAnsweredWithItsByteLength()
        {
            string info = null, reply = null;
            // Captures the info text and the reply that the static handler raises for a command.
            MelbeToCommandHandler.InfoEventHandler handler = (i, r) => { info = i; reply = r; };
            MelbeToCommandHandler.InfoReceived += handler;
            try
            {
                T_COMMAND_PARAM param = new T_COMMAND_PARAM { BedNumber = "床12", BuZhang_Card_ID = 33, KeRen_Card_ID = 44 };
                Assert.True(MelbeTo_API.DeliverCommand((int)Command_Type.COMMAND_OPEN_ROOM, 7, Port, ParamBytes(param)));
                Assert.True(MelbeToCommandHandler.Handled);
                // The info text joins device ID 7, the port, the bed number and the two card IDs
                // 33 and 44, each behind its own braced token, in that order.
                Assert.Equal("{2836}7{2850}" + Port + "{3936}床12{3618}33{2882}44", info);
                // The same reply text is sent back to device 7 on the port through
                // Respond_Command.
                Assert.Equal("{3962}", reply);
                MelbeTo_API.SentMessage sent = Last("Respond_Command");
                Assert.Equal(new object[] { 7, (uint)Port, "{3962}" }, new object[] { sent.DeviceID, sent.Port, sent.Text });

                // A command type the switch does not handle gets an empty reply.
                Assert.False(MelbeTo_API.DeliverCommand((int)Command_Type.COMMAND_CHECK_ROOM_STATUS, 7, Port, ParamBytes(param)));
                Assert.Equal("", reply);
                Assert.Equal("", Last("Respond_Command").Text);
            }
            finally
            {
                // Unsubscribing in finally matters because InfoReceived is static and a leftover
                // handler would keep capturing in later tests.
                MelbeToCommandHandler.InfoReceived -= handler;
            }
        }

        [Fact]
        public void TextAndSoundReachTheDeviceOnTheMelbeToPort()
        {
            // Neither call passes a port; the records show the MelbeTo port from initialization is
            // filled in.
            Assert.True(ZENRARENBellDeviceManager.SendTextMsg("127.0.0.1", 5, "欢迎光临"));
            Assert.True(ZENRARENBellDeviceManager.SendSoundMsg("127.0.0.1", 6, "请稍候"));

            MelbeTo_API.SentMessage text = Last("SendFXTTextMsg"), sound = Last("sendFXTSoundMsg");
            Assert.Equal(new object[] { "127.0.0.1", (uint)Port, 5, "欢迎光临" }, new object[] { text.IPAddress, text.Port, text.DeviceID, text.Text });
            Assert.Equal(new object[] { 6, "请稍候" }, new object[] { sound.DeviceID, sound.Text });
        }

        [Fact]
        public void QueryRepliesSendTheirPayloadAndTheResultSound()
        {
            // With this on, each query reply except the plain text one is followed by a
            // sendFXTSoundMsg record.
            MelbeToGlobal.bSendResultSound = true;
            List<GuestInfo> guests = new List<GuestInfo> { new GuestInfo { strGuestShouPaiNumber = "A8", strGuestRoomNumber = "301", strGuestBedNumber = "2" } };

            Assert.True(MelbeToDeviceAPI.RespondTextMsg("127.0.0.1", 1, "已收到"));
            Assert.True(MelbeToDeviceAPI.RespondTableStatusQueryMsg("127.0.0.1", 1, true, new byte[] { 1, 0, 1 }));
            Assert.True(MelbeToDeviceAPI.RespondReservedQueryMsg("127.0.0.1", 1, true, new List<TechnicianStaff> { new TechnicianStaff { staffNumber = 9, staffSex = 2 } }));
            Assert.True(MelbeToDeviceAPI.RespondTechnicianQueryMsg("127.0.0.1", 1, true, 12));
            Assert.True(MelbeToDeviceAPI.RespondIsGoodsQueryMsg("127.0.0.1", 1, true, new List<GoodsInfo> { new GoodsInfo { nGoodsID = 4, nGoodsCount = 2, strGoodsName = "茶" } }));
            Assert.True(MelbeToDeviceAPI.RespondIsTableIPAddressQueryMsg("127.0.0.1", 1, true, "301", "127.0.0.35"));
            Assert.True(MelbeToDeviceAPI.RespondQueryCardTypeMsg("127.0.0.1", 1, true, ZENRARENCardTypeEnum.CARD_TYPE_VIP, "77"));
            Assert.True(MelbeToDeviceAPI.RespondQueryGroupGuestMsg("127.0.0.1", 1, true, "301", "2", "A8", guests));
            Assert.True(MelbeToDeviceAPI.RespondCheckPaymentMsg("127.0.0.1", 1, true, "301", "2", "A8", guests));

            Assert.Equal("已收到", Last("Respond_SendFXTTextMsg").Text);
            Assert.Equal(new byte[] { 1, 0, 1 }, System.Text.Encoding.Default.GetBytes(Last("Respond_ReceiveTableStatusQueryMsg").Text));
            // Staff number 9 is placed in the first JiShi_Number slot of the reserved reply's
            // data.
            Assert.Equal(9u, ((T_COMMAND_PARAM_JI_SHI)Last("Respond_ReceiveReservedQueryMsg").Data).JiShi_Number[0]);
            // The reserved reply after the 3-byte table reply carries its own whole text.
            Assert.Equal(MelbeTo_API.Success, Last("Respond_ReceiveReservedQueryMsg").Text);
            // The data for a technician count of 12 is the two-element array [12, 2].
            Assert.Equal(new[] { 12, 2 }, (int[])Last("Respond_ReceiveTechnicianQueryMsg").Data);
            Assert.Equal(MelbeTo_API.TechnicianQueryText, Last("Respond_ReceiveTechnicianQueryMsg").Text);
            Assert.Equal("茶", ((T_COMMAND_PARAM_SHANG_PIN)Last("Respond_IsGoodsQuery").Data).ShangPin_Name_Array[0].ShangPin_name);
            Assert.Equal("127.0.0.35", Last("Respond_ReceiveIsTableIPAddressQueryMsg").Text);
            // CARD_TYPE_VIP goes out as the data value 6, and its spoken result is CardVIP instead
            // of Success.
            Assert.Equal(6, Last("Respond_ReceiveQueryCardTypeMsg").Data);
            Assert.Equal("301", ((T_COMMAND_PARAM_KE_REN)Last("Respond_ReceiveQueryGroupGuestMsg").Data).Room_Number_Array[0].Room_Number);
            Assert.Equal("A8", ((T_COMMAND_PARAM_KE_REN)Last("Respond_ReceiveCheckPaymentMsg").Data).ShouPai_Number_Array[0].ShouPai_Number);
            Assert.True(Last("Respond_ReceiveCheckPaymentMsg").Result);

            // Every query reply but the plain text one is followed by its spoken result.
            Assert.Equal(
                new[] { MelbeTo_API.Success, MelbeTo_API.Success, MelbeTo_API.Success, MelbeTo_API.Success, MelbeTo_API.TableIPAddressQuerySuccess, MelbeTo_API.CardVIP, MelbeTo_API.Success, MelbeTo_API.Success },
                MelbeTo_API.Sent.Where(m => m.Call == "sendFXTSoundMsg").Select(m => m.Text).ToArray());
            // The sound records carry the MelbeTo port although no reply call was given one.
            Assert.All(MelbeTo_API.Sent.Where(m => m.Call == "sendFXTSoundMsg"), m => Assert.Equal((uint)Port, m.Port));
        }

        [Fact]
        public void FailedQueryRepliesCarryTheFailTextAndAFailedResultBetweenSuccesses()
        {
            // One guest, used only for the group-guest success at the end of the test.
            List<GuestInfo> guests = new List<GuestInfo> { new GuestInfo { strGuestRoomNumber = "301" } };
            Assert.True(MelbeToDeviceAPI.RespondTableStatusQueryMsg("127.0.0.1", 1, true, new byte[] { 1 }));
            Assert.True(MelbeToDeviceAPI.RespondReservedQueryMsg("127.0.0.1", 1, true, new List<TechnicianStaff>()));
            // A false success flag makes the reply return false and records Result false with the
            // Fail text.
            Assert.False(MelbeToDeviceAPI.RespondReservedQueryMsg("127.0.0.1", 1, false, new List<TechnicianStaff>()));
            MelbeTo_API.SentMessage reserved = Last("Respond_ReceiveReservedQueryMsg");
            Assert.Equal(new object[] { false, MelbeTo_API.Fail }, new object[] { reserved.Result, reserved.Text });

            // A failed table-status reply is accepted with null bytes.
            Assert.False(MelbeToDeviceAPI.RespondTableStatusQueryMsg("127.0.0.1", 1, false, null));
            Assert.False(MelbeToDeviceAPI.RespondTechnicianQueryMsg("127.0.0.1", 1, false, 12));
            Assert.False(MelbeToDeviceAPI.RespondIsTableIPAddressQueryMsg("127.0.0.1", 1, false, "301", ""));
            // A true success flag with an empty guest list still returns false and records Fail.
            Assert.False(MelbeToDeviceAPI.RespondQueryGroupGuestMsg("127.0.0.1", 1, true, "301", "2", "A8", new List<GuestInfo>()));

            MelbeTo_API.SentMessage table = Last("Respond_ReceiveTableStatusQueryMsg");
            Assert.Equal(new object[] { false, MelbeTo_API.Fail }, new object[] { table.Result, table.Text });
            Assert.Equal(new object[] { false, MelbeTo_API.Fail }, new object[] { Last("Respond_ReceiveTechnicianQueryMsg").Result, Last("Respond_ReceiveTechnicianQueryMsg").Text });
            Assert.Equal(MelbeTo_API.TableIPAddressQueryFail, Last("Respond_ReceiveIsTableIPAddressQueryMsg").Text);
            Assert.Equal(MelbeTo_API.Fail, Last("Respond_ReceiveQueryGroupGuestMsg").Text);
            // The result sound stays off in this test, so neither failures nor successes produce
            // sound records.
            Assert.DoesNotContain(MelbeTo_API.Sent, m => m.Call == "sendFXTSoundMsg");

            // A success after a failure sends its own text and result.
            Assert.True(MelbeToDeviceAPI.RespondReservedQueryMsg("127.0.0.1", 1, true, new List<TechnicianStaff>()));
            Assert.True(MelbeToDeviceAPI.RespondQueryGroupGuestMsg("127.0.0.1", 1, true, "301", "2", "A8", guests));
            foreach (string call in new[] { "Respond_ReceiveReservedQueryMsg", "Respond_ReceiveQueryGroupGuestMsg" })
            {
                // Each later success records true and Success, so an earlier Fail does not carry
                // into the next reply.
                Assert.Equal(new object[] { true, MelbeTo_API.Success }, new object[] { Last(call).Result, Last(call).Text });
            }
        }

        [Fact]
        public void DeviceStateIsAskedOnTheMelbeToPort()
        {
            // Asked with device 8 and no port; the record carries the MelbeTo port.
            Assert.True(ZENRARENBellDeviceManager.UpdateBellDeviceState("127.0.0.1", 8));

            MelbeTo_API.SentMessage query = Last("QueryFXTDeviceState");
            Assert.Equal(new object[] { "127.0.0.1", (uint)Port, 8 }, new object[] { query.IPAddress, query.Port, query.DeviceID });
        }

        [Fact]
        public void SettingsDownloadStampsThePortAndSendsTheWelcomeToEveryDevice()
        {
            Equs equs = new Equs();
            equs.EquList.Add(new Equ { DeviceIP = "127.0.0.1", m_nEquNo = 1 });
            equs.EquList.Add(new Equ { DeviceIP = "127.0.0.1", m_nEquNo = 2 });
            // With the welcome flag set, the update sends IF8Config.Welcome to each device in
            // EquList.
            equs.TaskList.bIF8DLWelcom = true;
            equs.IF8Config.Welcome = "欢迎光临";

            Assert.True(ZENRARENBellDeviceManager.UpdateInfoToDevice(equs));

            // UpdateInfoToDevice writes the MelbeTo port into each device entry.
            Assert.All(equs.EquList, e => Assert.Equal((uint)Port, e.m_nEquPort));
            // One welcome per device, in list order.
            Assert.Equal(new[] { "1:欢迎光临", "2:欢迎光临" },
                MelbeTo_API.Sent.Where(m => m.Call == "SendFXTTextMsg" && m.Port == Port).Select(m => m.DeviceID + ":" + m.Text).ToArray());
        }
    }
}
