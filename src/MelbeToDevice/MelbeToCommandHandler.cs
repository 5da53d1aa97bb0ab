/*
 * Receives one device command through a native-style callback, copies its parameter block into a
 * T_COMMAND_PARAM struct, and turns it into two strings: an info line for local listeners and a
 * reply sent back to the device. OnCommand first raises PGReceived, then picks the text by command
 * type, raises InfoReceived with both strings, and sends the reply through
 * MelbeTo_API.Respond_Command. Handled, InfoText, ReplyText and CommandCount are static and shared
 * by all calls, so each call overwrites what the last one left. The static constructor sets
 * starting values and wraps OnCommand in the CommandCallback delegate, and GetText supplies all
 * label and reply text by numeric id.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using BribeRo.Helper;

namespace BribeRo.MelbeToDevice
{
    internal partial class MelbeToCommandHandler
    {
        /// <summary>
        /// Raised once per command after the switch, with the info text first and the reply text
        /// second. Both are empty strings for command types the switch does not handle.
        /// </summary>
        public static event InfoEventHandler InfoReceived;

        /// <summary>
        /// Raised at the start of every command, before any text is built, with port, id, the
        /// constant 0 and null, in that argument order.
        /// </summary>
        public static event PGEventHandler PGReceived;

        /// <summary>
        /// Starts at 1 in the static constructor and grows by one only for command types that reach
        /// a handled case. Unhandled types leave it unchanged, so its value is one more than the
        /// number of handled commands so far.
        /// </summary>
        public static int CommandCount;

        /// <summary>
        /// Result of the most recent OnCommand call. It is reset to false at the start of each call
        /// and set to true only inside a handled case.
        /// </summary>
        public static bool Handled;

        /// <summary>
        /// Text sent back to the device for the current command. It is typed object but always
        /// assigned a string, and it is cast back to string where it is used.
        /// </summary>
        public static object ReplyText;

        /// <summary>
        /// Human-readable summary of the current command's parameters. It stays empty for the three
        /// reply-only cases and for every unhandled type.
        /// </summary>
        public static object InfoText;

        /// <summary>
        /// Holds the MelbeTo_API.CommandCallback delegate built over OnCommand. A delegate handed
        /// to native code must stay reachable for as long as native code may call it, and a static
        /// field keeps it alive while the class is loaded.
        /// </summary>
        public static object CommandCallback;

        /// <summary>
        /// Handles one command: decodes the parameter block, builds the info and reply text for the
        /// command type, notifies listeners, responds to the device and returns whether the type
        /// was recognised. id and port are echoed into the text and passed to Respond_Command.
        /// userData is not read here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool OnCommand(int id, int port, int commandType, IntPtr paramBuffer, int paramLength, IntPtr userData)
        {
            // The number of bytes copied is the struct's marshalled size, so paramBuffer must
            // point to at least that many readable bytes.
            int size = Marshal.SizeOf(default(T_COMMAND_PARAM));
            byte[] buffer = new byte[size];
            Marshal.Copy(paramBuffer, buffer, 0, size);
            // Decoding goes through a managed byte array so the struct is built from a copy, not
            // read in place from the caller's buffer.
            T_COMMAND_PARAM param = StructHelper.BytesToStruct<T_COMMAND_PARAM>(buffer);
            // Resetting the shared state here keeps a previous command's text or result from
            // carrying over into an unhandled type, which sets none of these.
            Handled = false;
            InfoText = "";
            ReplyText = "";
            // These five fields appear in several cases, so they are converted to strings once up
            // front, even when the chosen case uses none of them.
            string jiShiCardId = Convert.ToString(param.JiShi_Card_ID);
            string keRenCardId = Convert.ToString(param.KeRen_Card_ID);
            string moShiId = Convert.ToString(param.MoShi_ID);
            string shangZhongType = Convert.ToString(param.ShangZhong_Type);
            string jiaZhongCount = Convert.ToString(param.JiaZhong_Count);
            PGReceived(port, id, 0, null);
            // Each handled case builds InfoText by alternating a GetText label with a parameter
            // value, sets ReplyText from the table, then increments CommandCount and sets Handled.
            // For COMMAND_CHU_ZHONG with id 3, port 1 and JiShi_Card_ID 1005, InfoText becomes
            // GetText(3004) + "3" + GetText(2850) + "1" + GetText(3024) + "1005".
            switch ((Command_Type)commandType)
            {
                case Command_Type.COMMAND_BUZHANG_SET_LUN_ZHONG:
                    // BedNumber is placed into the string array as-is, unlike the numeric fields
                    // that need ToString, so it is a string field of the struct.
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3320), param.BuZhang_Card_ID.ToString(),
                        GetText(2882), keRenCardId,
                        GetText(2896), param.BedNumber,
                        GetText(2910), moShiId,
                        GetText(3346), param.Male_JiShi_Count.ToString(),
                        GetText(3358), param.FeMale_JiShi_Count.ToString(),
                        GetText(3364), param.Any_JiShi_Count.ToString()
                    });
                    ReplyText = GetText(3376);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_SALE:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(3004), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3206), param.BedNumber,
                        GetText(3166), jiShiCardId,
                        GetText(2882), keRenCardId,
                        GetText(3230), param.ShangPin_ID.ToString(),
                        GetText(3246), param.ShangPin_Count.ToString()
                    });
                    ReplyText = GetText(3256);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_QI_ZHONG:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(2860), jiShiCardId,
                        GetText(2882), keRenCardId,
                        GetText(2896), param.BedNumber,
                        GetText(2910), moShiId,
                        GetText(2926), shangZhongType
                    });
                    ReplyText = GetText(2942);
                    CommandCount++;
                    Handled = true;
                    break;
                // Reply-only case: only ReplyText is set, so listeners receive an empty InfoText
                // while the device still gets a reply.
                case Command_Type.COMMAND_BUZHANG_CHANGE_JI_SHI:
                    ReplyText = GetText(4066);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_CHU_ZHONG:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(3004), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3024), jiShiCardId
                    });
                    ReplyText = GetText(3046);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_BUZHANG_SALE:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(3004), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3590), param.BedNumber,
                        GetText(3618), param.BuZhang_Card_ID.ToString(),
                        GetText(2882), keRenCardId,
                        GetText(3230), param.ShangPin_ID.ToString(),
                        GetText(3246), param.ShangPin_Count.ToString()
                    });
                    ReplyText = GetText(3630);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_JIA_ZHONG:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(2954), jiShiCardId,
                        GetText(2882), keRenCardId,
                        GetText(2896), param.BedNumber,
                        GetText(2910), moShiId,
                        GetText(2976), jiaZhongCount
                    });
                    ReplyText = GetText(2992);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_BUZHANG_CHANGE_ROOM:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3978), param.BedNumber,
                        GetText(3618), param.BuZhang_Card_ID.ToString(),
                        GetText(2882), keRenCardId,
                        GetText(4006), param.RoomNumber
                    });
                    ReplyText = GetText(4020);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_BUZHANG_CHECK_PAI_ZHONG:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3752), param.BuZhang_Card_ID.ToString(),
                        GetText(3786), param.JiShi_Type.ToString()
                    });
                    ReplyText = GetText(3800);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_SERVICE:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(3004), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3114), param.BedNumber,
                        GetText(3136), param.Service_Type.ToString()
                    });
                    ReplyText = GetText(3154);
                    CommandCount++;
                    Handled = true;
                    break;
                // Another reply-only case: InfoText keeps the empty value set at the start of the
                // call.
                case Command_Type.COMMAND_BUZHANG_CHECKOUT:
                    ReplyText = GetText(4036);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_BUZHANG_GIFT:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(3004), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3648), param.BedNumber,
                        GetText(3618), param.BuZhang_Card_ID.ToString(),
                        GetText(2882), keRenCardId,
                        GetText(3230), param.ShangPin_ID.ToString(),
                        GetText(3246), param.ShangPin_Count.ToString()
                    });
                    ReplyText = GetText(3674);
                    CommandCount++;
                    Handled = true;
                    break;
                // Reply-only as well; the parameter block is decoded but no field of it is used
                // here.
                case Command_Type.COMMAND_BUZHANG_CHANGE_MODE:
                    ReplyText = GetText(4048);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_BUZHANG_SET_DIAN_ZHONG:
                    // Here the BedNumber string comes directly after JiShi_Number's text with no
                    // label between them. The XUAN_ZHONG and CALL_ZHONG cases below build their
                    // text the same way.
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3388), param.BuZhang_Card_ID.ToString(),
                        GetText(2882), keRenCardId,
                        GetText(3414), param.JiShi_Number.ToString(),
                        param.BedNumber,
                        GetText(2910), moShiId
                    });
                    ReplyText = GetText(3436);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_CHANGE_JI_SHI:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(3004), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3058), jiShiCardId,
                        GetText(3082), param.New_JiShi_Number.ToString()
                    });
                    ReplyText = GetText(3096);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_BUZHANG_SET_XUAN_ZHONG:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3448), param.BuZhang_Card_ID.ToString(),
                        GetText(2882), keRenCardId,
                        GetText(3414), param.JiShi_Number.ToString(),
                        param.BedNumber,
                        GetText(2910), moShiId
                    });
                    ReplyText = GetText(3474);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_CLEAN:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(3004), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3272), param.BedNumber,
                        GetText(3294), param.FuWuYuan_Card_ID.ToString()
                    });
                    ReplyText = GetText(3308);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_OPEN_ROOM:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3936), param.BedNumber,
                        GetText(3618), param.BuZhang_Card_ID.ToString(),
                        GetText(2882), keRenCardId
                    });
                    ReplyText = GetText(3962);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_BUZHANG_SET_CHE_ZHONG:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3536), param.BuZhang_Card_ID.ToString(),
                        GetText(3562), param.JiShi_Number.ToString()
                    });
                    ReplyText = GetText(3578);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_BUZHANG_SET_CALL_ZHONG:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3486), param.BuZhang_Card_ID.ToString(),
                        GetText(2882), keRenCardId,
                        GetText(3414), param.JiShi_Number.ToString(),
                        param.BedNumber,
                        GetText(2910), moShiId
                    });
                    ReplyText = GetText(3518);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_BUZHANG_CHECK_VIP_CARD:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3884), param.VIP_Card_ID.ToString()
                    });
                    ReplyText = GetText(3916);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_BUZHANG_CHECK_JI_SHI:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3690), param.BuZhang_Card_ID.ToString(),
                        GetText(3724), param.JiShi_Number.ToString()
                    });
                    // Unlike the other cases, the reply is not a fixed table string: it begins
                    // with the number itself. For JiShi_Number 12 the reply is "12" followed by
                    // GetText(3738).
                    ReplyText = string.Concat(param.JiShi_Number.ToString(), GetText(3738));
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_TIS:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(3004), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3114), param.BedNumber,
                        GetText(3166), jiShiCardId,
                        GetText(2882), keRenCardId,
                        GetText(3178), param.XiaoFei_Count.ToString()
                    });
                    ReplyText = GetText(3194);
                    CommandCount++;
                    Handled = true;
                    break;
                case Command_Type.COMMAND_BUZHANG_CHECK_BILL:
                    InfoText = string.Concat(new string[]
                    {
                        GetText(2836), id.ToString(),
                        GetText(2850), port.ToString(),
                        GetText(3824), param.BedNumber,
                        GetText(3618), param.BuZhang_Card_ID.ToString(),
                        GetText(2882), keRenCardId
                    });
                    ReplyText = GetText(3860);
                    CommandCount++;
                    Handled = true;
                    break;
                // These listed types and any unknown value fall through to break. Handled stays
                // false and both texts stay empty, yet InfoReceived still fires and the device is
                // still sent an empty reply.
                case Command_Type.COMMAND_CHECK_ROOM_STATUS:
                case Command_Type.COMMAND_CHECK_PAI_GONG_JI_SHI:
                case Command_Type.COMMAND_CHECK_BOOK_JI_SHI:
                case Command_Type.COMMAND_CHECK_JI_SHI_ZHONG_COUNT:
                case Command_Type.COMMAND_XUAN_MEI:
                case Command_Type.COMMAND_JI_SHI_FAN_TAN:
                case Command_Type.COMMAND_CHECK_XIA_ZHONG:
                case Command_Type.COMMAND_BUZHANG_TUI_JI_SHI:
                case Command_Type.COMMAND_BUZHANG_TUI_SHANG_PIN:
                case Command_Type.COMMAND_CANCEL_BOOK_JI_SHI:
                case Command_Type.COMMAND_CHECKOUT_ROOM:
                case Command_Type.COMMAND_CHECK_ORDER_SHANG_PIN:
                case Command_Type.COMMAND_JI_SHI_SCORE:
                default:
                    break;
            }
            // Listeners get the final text before the reply goes out, for handled and unhandled
            // types alike.
            InfoReceived((string)InfoText, (string)ReplyText);
            // The length sent with the reply comes from StringLengthHelper applied to the managed
            // string, not from the size of the ANSI buffer allocated below.
            int length = StringLengthHelper.Get_CalcStringLength((string)ReplyText);
            // The ANSI copy of ReplyText is allocated in COM task memory on every command and freed
            // after the send.
            IntPtr pReply = Marshal.StringToCoTaskMemAnsi((string)ReplyText);
            // The reply pointer is only valid until the FreeCoTaskMem on the next line, so
            // Respond_Command must be done with it by the time it returns.
            MelbeTo_API.Respond_Command(id, port, pReply, length);
            Marshal.FreeCoTaskMem(pReply);
            // The return value reports only whether the type was recognised. The reply is sent in
            // both cases.
            return Handled;
        }

        /// <summary>
        /// Runs once before first use of the class. It sets the same starting text and Handled
        /// values that each OnCommand call resets, plus the CommandCount start and the callback
        /// delegate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static MelbeToCommandHandler()
        {
            // The count starts at 1, not 0, so the first handled command brings it to 2.
            CommandCount = 1;
            Handled = false;
            ReplyText = "";
            InfoText = "";
            // Creating the delegate once here means every use of CommandCallback refers to the
            // same instance, which the static field keeps from being collected.
            CommandCallback = new MelbeTo_API.CommandCallback(OnCommand);
        }

        /// <summary>
        /// All label and reply text in this class comes through this method. It forwards the
        /// numeric id to HiddenStringTable.GetString and returns that result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetText(int id)
        {
            return HiddenStringTable.GetString(id);
        }
    }
}
