/*
 * Wraps the native MelbeTo_API calls that send text and spoken text to a device and answer its
 * queries about room status, reservations, technicians, goods, room addresses, card types and
 * guests. Most query responses follow one sequence. They record their parameters in
 * MelbeToGlobal.strLogParams, set Success or Fail text in strResult and bResult, and copy that
 * text into unmanaged ANSI buffers. Then they call the matching native reply, speak a result
 * through sendFXTSoundMsg when MelbeToGlobal.bSendResultSound is set, and log the parameters with
 * the result. Those static fields hold one call's values at a time, so a response must finish
 * before another starts for its reply, speech and log to match.
 */
using System;
using System.Runtime.InteropServices;
using System.Linq;
using System.Collections.Generic;
using ZENRARENCommonFunction.Log;
using BribeRo.Model;
using BribeRo.Helper;

namespace BribeRo.MelbeToDevice
{
    /// <summary>
    /// Static wrappers over the MelbeTo_API native calls. Replies build their result text,
    /// pointers and lengths in the shared MelbeToGlobal fields, so each call overwrites what the
    /// previous call left there.
    /// </summary>
    public class MelbeToDeviceAPI
    {
        /// <summary>
        /// Port used for device replies and for the spoken results.
        /// </summary>
        public static uint MelbeTo_Port = 8900;

        #region 2.1	向设备发送文本
        /// <summary>
        /// 向设备发送文本
        /// </summary>
        /// <param name="dstIPAddress">设备IP地址</param>
        /// <param name="nDeviceID">设备ID号</param>
        /// <param name="strTextContent">发送内容(不能超过255个字符)</param>
        /// <returns></returns>
        public static bool SendTextMsg(string dstIPAddress,int nDeviceID, string strTextContent)
        {
            // The length comes from StringLengthHelper rather than string.Length, because the
            // device gets an ANSI buffer and the native call takes its length as a separate
            // argument.
            int nContentLen = StringLengthHelper.Get_CalcStringLength(strTextContent);
            // Marshal.StringToCoTaskMemAnsi allocates unmanaged memory that is only released by
            // Marshal.FreeCoTaskMem, once the native call has returned.
            IntPtr pContent = Marshal.StringToCoTaskMemAnsi(strTextContent);
            bool b = MelbeTo_API.SendFXTTextMsg(dstIPAddress, MelbeTo_Port, nDeviceID, pContent, nContentLen);
            Marshal.FreeCoTaskMem(pContent);
            return b;
        }
        #endregion

        #region 2.2	向设备发送文本随带语音播放指令
        /// <summary>
        /// 向设备发送文本随带语音播放指令
        /// </summary>
        /// <param name="dstIPAddress">设备IP地址</param>
        /// <param name="nDeviceID">设备ID号</param>
        /// <param name="strSoundTextContent">发送内容(不能超过255个字符)</param>
        /// <returns></returns>
        public static bool SendSoundMsg(string dstIPAddress, int nDeviceID, string strSoundTextContent)
        {
            // Follows the same measure, marshal, call and free sequence as SendTextMsg, but goes
            // through sendFXTSoundMsg. The response methods below use that same entry to speak
            // their result text. Nothing here reads or writes MelbeToGlobal, and nothing is
            // logged.
            int nContentLen = StringLengthHelper.Get_CalcStringLength(strSoundTextContent);
            IntPtr pContent = Marshal.StringToCoTaskMemAnsi(strSoundTextContent);
            bool b = MelbeTo_API.sendFXTSoundMsg(dstIPAddress, MelbeTo_Port, nDeviceID, pContent, nContentLen);
            Marshal.FreeCoTaskMem(pContent);
            return b;
        }
        #endregion

        #region 2.3	响应设备发送文本
        /// <summary>
        /// 响应设备发送文本
        /// </summary>
        /// <param name="dstIPAddress">设备IP地址</param>
        /// <param name="nDeviceID">设备ID号</param>
        /// <param name="strTextContent">发送内容</param>
        /// <returns></returns>
        public static bool RespondTextMsg(string dstIPAddress, int nDeviceID, string strTextContent)
        {
            int nContentLen = 0;
            IntPtr pContent = new IntPtr();
            // SoundFlag and UDPOrTCP are passed as zero, as is the literal 0 after the port.
            // Nothing in the method changes them.
            int SoundFlag=0;
            int UDPOrTCP=0;
            nContentLen = StringLengthHelper.Get_CalcStringLength(strTextContent);
            pContent = Marshal.StringToCoTaskMemAnsi(strTextContent);
            
            // The native result is held in b and returned only after the buffer is freed and the
            // log written, so a false result still leaves a log entry. That entry is labelled
            // SendTextMsg-, not with this method's name.
            bool b=MelbeTo_API.Respond_SendFXTTextMsg(dstIPAddress, MelbeTo_Port, 0, nDeviceID, SoundFlag, UDPOrTCP, pContent,nContentLen);
            Marshal.FreeCoTaskMem(pContent);
            // The log reuses strLogParams and strResult from MelbeToGlobal. This method sets
            // neither, so the entry shows whatever the last reply stored there.
            LogHelper.WriteInfoLog(typeof(MelbeToDeviceAPI), "SendTextMsg-" +
                MelbeToGlobal.strLogParams + "-" +
                MelbeToGlobal.strResult);
             return b;
        }
        #endregion

        #region 2.4	响应设备对房态数据的请求
        /// <summary>
        /// 响应设备对房态数据的请求
        /// </summary>
        /// <param name="dstIPAddress">设备IP地址</param>
        /// <param name="nDeviceID">设备ID号</param>
        /// <param name="bQueryResult">false 失败 true成功</param>
        /// <param name="buf">二进制数组</param>
        /// <returns></returns>
        public static bool RespondTableStatusQueryMsg(string dstIPAddress, int nDeviceID, bool bQueryResult,byte[] buf)
        {
            // ptr and pin start as empty defaults. Only the success branch allocates a pin, which
            // is why the release after the native call checks IsAllocated first.
            IntPtr ptr=new IntPtr();
            GCHandle pin = new GCHandle();
            if(bQueryResult)
            {
                MelbeToGlobal.bResult = true;
                // On success the native side reads the caller's bytes in place, pinned until the
                // reply is sent, and CalcLength is the full array length.
                pin = GCHandle.Alloc(buf, GCHandleType.Pinned);
                ptr=Marshal.UnsafeAddrOfPinnedArrayElement(buf, 0);  
                // Unlike the other responses, the length here is the byte count of the array, not
                // a StringLengthHelper measurement. For example, a 64-byte buf gives CalcLength
                // 64.
                MelbeToGlobal.CalcLength=buf.Length;
                MelbeToGlobal.strResult = MelbeTo_API.Success;
            }
            else
            {
                // On failure no table data is sent. The payload becomes the ANSI Fail text, with
                // bResult false and CalcLength measured from that text.
                MelbeToGlobal.strResult = MelbeTo_API.Fail;
                MelbeToGlobal.bResult = false;
                ptr = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strResult);
                MelbeToGlobal.CalcLength = StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strResult);
            }
            // The native return value is discarded. The method returns bResult, which depends only
            // on bQueryResult.
            MelbeTo_API.Respond_ReceiveTableStatusQueryMsg(dstIPAddress, MelbeTo_Port, 0, nDeviceID, MelbeToGlobal.bResult, ptr, MelbeToGlobal.CalcLength);
            // The pin is freed only after the native call returns, so the garbage collector cannot
            // move the array while the native side reads it.
            if (pin.IsAllocated) pin.Free();
            // A fresh ANSI copy of strResult is used for speech, so the device speaks Success or
            // Fail, never the binary table data.
            MelbeToGlobal.resultCode = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strResult);
            if (MelbeToGlobal.bSendResultSound)
            {
                MelbeTo_API.sendFXTSoundMsg(dstIPAddress, MelbeTo_Port, nDeviceID, MelbeToGlobal.resultCode, StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strResult));
            }
            // This method never sets strLogParams, so the entry carries the parameters of
            // whichever response last set them.
            LogHelper.WriteInfoLog(typeof(MelbeToDeviceAPI), "RespondTableStatusQuery-" +
                MelbeToGlobal.strLogParams + "-" +
                MelbeToGlobal.strResult);

            return MelbeToGlobal.bResult;
        }
        #endregion

        #region 2.5	响应设备对预定数据的请求
        /// <summary>
        /// 响应设备对预定数据的请求
        /// </summary>
        /// <param name="dstIPAddress">设备IP地址</param>
        /// <param name="nDeviceID">设备ID号</param>
        /// <param name="bQueryResult">false 失败 true成功</param>
        /// <param name="listTechnicianStaff">预定工作人员列表</param>
        /// <returns></returns>
        public static bool RespondReservedQueryMsg(string dstIPAddress, int nDeviceID, bool bQueryResult, List<TechnicianStaff> listTechnicianStaff)
        {
            // listTechnicianStaff.Count is read for the log before bQueryResult is checked, so a
            // null list throws NullReferenceException even when the query failed.
            MelbeToGlobal.strLogParams = string.Concat(new string[] { "dstIPAddress=", dstIPAddress, ",nDeviceID=", nDeviceID.ToString(),
                ",bQueryResult=", bQueryResult.ToString(), ",StaffCount=", listTechnicianStaff.Count.ToString() });
            T_COMMAND_PARAM_JI_SHI jishi_Result = new T_COMMAND_PARAM_JI_SHI();
            if(bQueryResult)
            {
                // Both arrays get ten slots, and each staff entry fills the next index in list
                // order. Slots left unused stay zero, and an eleventh entry throws
                // IndexOutOfRangeException at the array write. For example, three staff fill
                // indexes 0 to 2 of both arrays.
                jishi_Result.JiShi_Number = new uint[10];
                jishi_Result.JiShi_Sex = new uint[10];
                int i = 0;
                foreach(TechnicianStaff technician in listTechnicianStaff)
                {
                    jishi_Result.JiShi_Number[i] = technician.staffNumber;
                    jishi_Result.JiShi_Sex[i] = technician.staffSex;
                    i++;
                }
                MelbeToGlobal.strResult = MelbeTo_API.Success;
                MelbeToGlobal.bResult = true;
            }
            else
            {
                MelbeToGlobal.strResult = MelbeTo_API.Fail;
                MelbeToGlobal.bResult = false;
            }
            // The result text serves both as the reply payload and as the spoken text.
            MelbeToGlobal.resultContent = MelbeToGlobal.resultCode = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strResult);
            MelbeToGlobal.CalcLength = StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strResult);

            // The staff structure goes by ref together with the Success or Fail text and its
            // length. On failure its arrays are never created. The native return value is ignored.
            MelbeTo_API.Respond_ReceiveReservedQueryMsg(dstIPAddress, MelbeTo_Port,0,nDeviceID, 
                MelbeToGlobal.bResult,  ref jishi_Result, MelbeToGlobal.resultCode, MelbeToGlobal.CalcLength);

            if (MelbeToGlobal.bSendResultSound)
            {
                // resultContent and resultCode point at the same buffer, so the spoken text is
                // exactly the reply text.
                MelbeTo_API.sendFXTSoundMsg(dstIPAddress, MelbeTo_Port, nDeviceID, MelbeToGlobal.resultContent, StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strResult));
            }
            LogHelper.WriteInfoLog(typeof(MelbeToDeviceAPI), "RespondReservedQuery-"+
                MelbeToGlobal.strLogParams + "-" + 
                MelbeToGlobal.strResult);
            return MelbeToGlobal.bResult;
        }
        #endregion

        #region 2.6	响应设备对指定技师数据的请求
        /// <summary>
        /// 响应设备对指定技师数据的请求
        /// </summary>
        /// <param name="dstIPAddress">设备IP地址</param>
        /// <param name="nDeviceID">设备ID号</param>
        /// <param name="bQueryResult">false 失败 true成功</param>
        /// <param name="nTechnicianStaffNumber">技工编号</param>
        /// <returns></returns>
        public static bool RespondTechnicianQueryMsg(string dstIPAddress, int nDeviceID, bool bQueryResult, int nTechnicianStaffNumber)
        {
            MelbeToGlobal.strLogParams = string.Concat(new string[] { "dstIPAddress=", dstIPAddress, ",nDeviceID=", nDeviceID.ToString(),
                ",bQueryResult=", bQueryResult.ToString(), ",StaffNumber=", nTechnicianStaffNumber.ToString() });
            // Get_state stays 0 on failure and is set to 2 on success. It is sent next to the
            // staff number, which is passed back to the device unchanged in both cases.
            int Get_state = 0;
            if(bQueryResult)
            {
                Get_state = 2;
                // On success the reply text and the spoken text differ: TechnicianQueryText is the
                // reply payload, while Success is what gets spoken. On failure both are Fail.
                MelbeToGlobal.strResult = MelbeTo_API.TechnicianQueryText;
                MelbeToGlobal.strContent = MelbeTo_API.Success;
                MelbeToGlobal.bResult = true;
            }
           else
            {
                MelbeToGlobal.strContent = MelbeToGlobal.strResult = MelbeTo_API.Fail;
                MelbeToGlobal.bResult = false;
            }
            // Two separate ANSI buffers are made. resultCode and CalcLength carry the reply, and
            // resultContent carries the speech, whose length is measured from strContent at the
            // sound call.
            MelbeToGlobal.resultCode = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strResult);
            MelbeToGlobal.CalcLength = StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strResult);
            MelbeToGlobal.resultContent = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strContent);
            MelbeTo_API.Respond_ReceiveTechnicianQueryMsg(dstIPAddress, MelbeTo_Port, 0, nDeviceID, 
                MelbeToGlobal.bResult, nTechnicianStaffNumber, 
                Get_state, MelbeToGlobal.resultCode, MelbeToGlobal.CalcLength);
            if(MelbeToGlobal.bSendResultSound)
            {
                MelbeTo_API.sendFXTSoundMsg(dstIPAddress, MelbeTo_Port, nDeviceID, MelbeToGlobal.resultContent, StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strContent));
            }
            // On success the logged result is TechnicianQueryText, not the spoken Success text.
            LogHelper.WriteInfoLog(typeof(MelbeToDeviceAPI), "RespondTechnicianQuery-" +
                MelbeToGlobal.strLogParams + "-" +
                MelbeToGlobal.strResult);
            return MelbeToGlobal.bResult;
        }
        #endregion

        #region 2.7	响应设备对商品信息的查询
        /// <summary>
        /// 响应设备对商品信息的查询
        /// </summary>
        /// <param name="dstIPAddress">设备IP地址</param>
        /// <param name="nDeviceID">设备ID号</param>
        /// <param name="bQueryResult">false 失败 true成功</param>
        /// <param name="listGoodsInfo">商品信息列表</param>
        /// <returns></returns>
        public static bool RespondIsGoodsQueryMsg(string dstIPAddress, int nDeviceID, bool bQueryResult, List<GoodsInfo> listGoodsInfo)
        {
            // As with the staff reply, Count is read before bQueryResult, so a null goods list
            // throws NullReferenceException on either path.
            MelbeToGlobal.strLogParams = string.Concat(new string[] { "dstIPAddress=", dstIPAddress, ",nDeviceID=", nDeviceID.ToString(),
                ",bQueryResult=", bQueryResult.ToString(), ",GoodsCount=", listGoodsInfo.Count.ToString() });
            T_COMMAND_PARAM_SHANG_PIN shangpin_Result = new T_COMMAND_PARAM_SHANG_PIN();
            if(bQueryResult)
            {
                // The ID, count and name arrays get twenty slots each and are filled by list
                // position. A twenty-first item throws IndexOutOfRangeException. Trailing slots
                // keep zero IDs and counts and default names. For example, two goods fill index 0
                // and 1 of all three arrays.
                shangpin_Result.ShangPin_ID = new uint[20];
                shangpin_Result.ShangPin_Count = new uint[20];
                shangpin_Result.ShangPin_Name_Array = new ShangPin_Name_Struct[20];
                int i = 0;
                foreach(GoodsInfo  goods in listGoodsInfo)
                {
                    shangpin_Result.ShangPin_ID[i] = goods.nGoodsID;
                    shangpin_Result.ShangPin_Count[i] = goods.nGoodsCount;
                    // ShangPin_N is a struct, so setting its name field makes it usable. Storing
                    // it in the array copies the value, which keeps each item's name separate.
                    ShangPin_Name_Struct ShangPin_N;
                    ShangPin_N.ShangPin_name = goods.strGoodsName;
                    shangpin_Result.ShangPin_Name_Array[i] = ShangPin_N;
                    i++;
                }
                MelbeToGlobal.strResult = MelbeTo_API.Success;
                MelbeToGlobal.bResult = true;
            }
            else
            {
                MelbeToGlobal.strResult = MelbeTo_API.Fail;
                MelbeToGlobal.bResult = false;
            }
            // strContent is copied from strResult, so this reply speaks exactly its reply text,
            // Success or Fail, from a second buffer.
            MelbeToGlobal.strContent = MelbeToGlobal.strResult;
            MelbeToGlobal.resultCode = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strResult);
            MelbeToGlobal.CalcLength = StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strResult);
            MelbeToGlobal.resultContent = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strContent);

            MelbeTo_API.Respond_IsGoodsQuery(dstIPAddress, MelbeTo_Port, 0, nDeviceID,
                 MelbeToGlobal.bResult, ref shangpin_Result, MelbeToGlobal.resultCode, MelbeToGlobal.CalcLength);

            if (MelbeToGlobal.bSendResultSound)
            {
                MelbeTo_API.sendFXTSoundMsg(dstIPAddress, MelbeTo_Port, nDeviceID, MelbeToGlobal.resultContent, StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strContent));
            }
            LogHelper.WriteInfoLog(typeof(MelbeToDeviceAPI), "RespondIsGoodsQuery-" +
                MelbeToGlobal.strLogParams + "-" +
                MelbeToGlobal.strResult);
            return MelbeToGlobal.bResult;
        }
        #endregion

        #region 2.8	响应设备对相应房间IP地址的查询
        /// <summary>
        /// 响应设备对相应房间IP地址的查询
        /// </summary>
        /// <param name="dstIPAddress">设备IP地址</param>
        /// <param name="nDeviceID">设备ID号</param>
        /// <param name="bQueryResult">false 失败 true成功</param>
        /// <param name="strDstRoomNumber">目标房号</param>
        /// <param name="strDstRoomIPAddress">目标房间IP地址</param>
        /// <returns></returns>
        public static bool RespondIsTableIPAddressQueryMsg(string dstIPAddress, int nDeviceID, bool bQueryResult, string strDstRoomNumber, string strDstRoomIPAddress)
        {
            // The target room number and address are logged, but bQueryResult is not.
            MelbeToGlobal.strLogParams = string.Concat(new string[] { "dstIPAddress=", dstIPAddress, ",nDeviceID=", nDeviceID.ToString(),
                ",DstRoomNumber=", strDstRoomNumber, ",DstRoomIPAddress=", strDstRoomIPAddress });
            // On failure the reply payload and the spoken text are both TableIPAddressQueryFail.
            if (!bQueryResult)
            {
                MelbeToGlobal.strResult = MelbeTo_API.TableIPAddressQueryFail;
                MelbeToGlobal.bResult = false;
                MelbeToGlobal.strContent = MelbeToGlobal.strResult;
            }
            else
            {
                // On success the payload is the room's address. The spoken text is a separate
                // success message.
                MelbeToGlobal.strResult = strDstRoomIPAddress;
                MelbeToGlobal.bResult = true;
                MelbeToGlobal.strContent = MelbeTo_API.TableIPAddressQuerySuccess;
            }
            // On success the payload is the address string passed in by the caller. The length
            // argument to the native call is measured again from the same string, so it equals
            // CalcLength.
            MelbeToGlobal.resultCode = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strResult);
            MelbeToGlobal.CalcLength = StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strResult);
            MelbeTo_API.Respond_ReceiveIsTableIPAddressQueryMsg(dstIPAddress, MelbeTo_Port, 0, nDeviceID, 
                MelbeToGlobal.bResult, MelbeToGlobal.resultCode, StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strResult));
            // The speech buffer is made only after the reply is sent. On success it holds
            // TableIPAddressQuerySuccess, not the address.
            MelbeToGlobal.resultContent = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strContent);
            if (MelbeToGlobal.bSendResultSound)
            {
                MelbeTo_API.sendFXTSoundMsg(dstIPAddress, MelbeTo_Port, nDeviceID, MelbeToGlobal.resultContent, StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strContent));
            }
            LogHelper.WriteInfoLog(typeof(MelbeToDeviceAPI), "RespondIsTableIPAddress-" +
                MelbeToGlobal.strLogParams + "-" +
                MelbeToGlobal.strResult);
            return MelbeToGlobal.bResult;
        }
        #endregion

        #region 2.9	响应设备对相应的卡类型的查询
        /// <summary>
        /// 响应设备对相应的卡类型的查询
        /// </summary>
        /// <param name="dstIPAddress">设备IP地址</param>
        /// <param name="nDeviceID">设备ID号</param>
        /// <param name="bQueryResult">false 失败 true成功</param>
        /// <param name="eZenrarenCardType">卡类型</param>
        /// <param name="strCardID">卡号</param>
        /// <returns></returns>
        public static bool RespondQueryCardTypeMsg(string dstIPAddress, int nDeviceID, bool bQueryResult, ZENRARENCardTypeEnum eZenrarenCardType, string strCardID)
        {
            // The enum is first mapped to its display text. A value outside these six cases leaves
            // strCardType as the previous call set it.
            switch(eZenrarenCardType)
            {
                case ZENRARENCardTypeEnum.CARD_TYPE_BU_ZHANG:
                    MelbeToGlobal.strCardType = MelbeTo_API.CardBuZhang; break;
                case ZENRARENCardTypeEnum.CARD_TYPE_JI_SHI:
                    MelbeToGlobal.strCardType = MelbeTo_API.CardJiShi; break;
                case ZENRARENCardTypeEnum.CARD_TYPE_KE_REN:
                    MelbeToGlobal.strCardType = MelbeTo_API.CardKeRen; break;
                case ZENRARENCardTypeEnum.CARD_TYPE_FU_WU_YUAN:
                    MelbeToGlobal.strCardType = MelbeTo_API.CardFuWuYuan; break;
                case ZENRARENCardTypeEnum.CARD_TYPE_UNKNOW:
                    MelbeToGlobal.strCardType = MelbeTo_API.CardUnknow; break;
                case ZENRARENCardTypeEnum.CARD_TYPE_VIP:
                    MelbeToGlobal.strCardType = MelbeTo_API.CardVIP; break;
            }
            MelbeToGlobal.strLogParams = string.Concat(new string[] { "dstIPAddress=", dstIPAddress, ",DeviceID=", nDeviceID.ToString(),
                ",CardID=", strCardID, ",CardType=", MelbeToGlobal.strCardType });

            // The text is then mapped to the numeric code sent to the device: BuZhang 1, JiShi 2,
            // KeRen 3, FuWuYuan 4, Unknow 5, VIP 6. The code stays 5 and strResult is left
            // unchanged when the text matches none of them. For example, CARD_TYPE_VIP gives
            // strCardType CardVIP, strResult CardVIP and code 6.
            int CardType = 5;
            if (MelbeToGlobal.strCardType == MelbeTo_API.CardBuZhang)
            {
                MelbeToGlobal.strResult = MelbeTo_API.CardBuZhang;
                CardType = 1;
            }
            else if (MelbeToGlobal.strCardType == MelbeTo_API.CardJiShi)
            {
                MelbeToGlobal.strResult = MelbeTo_API.CardJiShi;
                CardType = 2;
            }
            else if (MelbeToGlobal.strCardType == MelbeTo_API.CardKeRen)
            {
                MelbeToGlobal.strResult = MelbeTo_API.CardKeRen;
                CardType = 3;
            }
            else if (MelbeToGlobal.strCardType == MelbeTo_API.CardFuWuYuan)
            {
                MelbeToGlobal.strResult = MelbeTo_API.CardFuWuYuan;
                CardType = 4;
            }
            else if (MelbeToGlobal.strCardType == MelbeTo_API.CardUnknow)
            {
                MelbeToGlobal.strResult = MelbeTo_API.CardUnknow;
                CardType = 5;
            }
            else if (MelbeToGlobal.strCardType == MelbeTo_API.CardVIP)
            {
                MelbeToGlobal.strResult = MelbeTo_API.CardVIP;
                CardType = 6;
            }

            // Only the numeric code is sent, with no text buffer or length. The card ID appears
            // only in the log.
            MelbeTo_API.Respond_ReceiveQueryCardTypeMsg(dstIPAddress, MelbeTo_Port, 0, nDeviceID, CardType);
            // The spoken text is the card type's display text, not a Success or Fail message.
            MelbeToGlobal.resultCode = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strResult);
            if(MelbeToGlobal.bSendResultSound)
            {
                MelbeTo_API.sendFXTSoundMsg(dstIPAddress, MelbeTo_Port, nDeviceID, MelbeToGlobal.resultCode, StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strResult));
            }
            LogHelper.WriteInfoLog(typeof(MelbeToDeviceAPI), "RespondQueryCardType-" +
                MelbeToGlobal.strLogParams + "-" +
                MelbeToGlobal.strResult);

            // Returns true in every case and leaves MelbeToGlobal.bResult as it was.
            return true;
        }
        #endregion

        #region 2.10.17	响应设备对相应的房客信息的查询
        /// <summary>
        /// 响应设备对相应的房客信息的查询
        /// </summary>
        /// <param name="dstIPAddress">设备IP地址</param>
        /// <param name="nDeviceID">设备ID号</param>
        /// <param name="bQueryResult">false 失败 true成功</param>
        /// <param name="strRoomNumber">房号,PMS系统中的房间号</param>
        /// <param name="strBedNumber">床位号,房间内此客人对应的床位号</param>
        /// <param name="strCardID">卡号</param>
        /// <param name="listGuestInfo">客人信息列表</param>
        /// <returns></returns>
        public static bool RespondQueryGroupGuestMsg(string dstIPAddress, int nDeviceID, bool bQueryResult, string strRoomNumber, string strBedNumber, string strCardID, List<GuestInfo> listGuestInfo)
        {
            // Passes the native group-guest reply and its log label to RespondGuestMsg, which does
            // all the work. The method group must match the GuestReply signature, including the
            // ref structure parameter.
            return RespondGuestMsg(MelbeTo_API.Respond_ReceiveQueryGroupGuestMsg, "RespondQueryGroupGuest-", dstIPAddress, nDeviceID, bQueryResult, strRoomNumber, strBedNumber, strCardID, listGuestInfo);
        }

        /// <summary>
        /// 房客信息的应答：房客查询与结账查询共用，只是SDK的应答调用与日志名不同
        /// </summary>
        private delegate bool GuestReply(string dstIPAddress, uint nPort, int nReserved, int nDeviceID, bool bResult, ref T_COMMAND_PARAM_KE_REN guests, IntPtr pContent, int nContentLen);

        /// <summary>
        /// The shared body for both guest replies. respond is the native call chosen by the caller,
        /// and strLogName prefixes the log entry. The list is read only after bQueryResult is
        /// checked.
        /// </summary>
        private static bool RespondGuestMsg(GuestReply respond, string strLogName, string dstIPAddress, int nDeviceID, bool bQueryResult, string strRoomNumber, string strBedNumber, string strCardID, List<GuestInfo> listGuestInfo)
        {
            MelbeToGlobal.strLogParams = string.Concat(new string[] { "dstIPAddress=", dstIPAddress, ",nDeviceID=", nDeviceID.ToString(),
                ",RoomNumber=", strRoomNumber, ",BedNumber=", strBedNumber, ",CardID=", strCardID });
            T_COMMAND_PARAM_KE_REN group_Result = new T_COMMAND_PARAM_KE_REN();

            // Success needs bQueryResult true and a non-null, non-empty list. A true result with
            // no guests is answered as Fail. Unlike the staff and goods replies, a null list here
            // goes to the failure branch instead of throwing.
            if (bQueryResult && listGuestInfo != null && listGuestInfo.Count > 0)
            {
                // Each of the three arrays gets twenty slots indexed by list position. A
                // twenty-first guest throws IndexOutOfRangeException at the array write. For
                // example, two guests fill index 0 and 1 of the ShouPai, room and bed arrays.
                group_Result.ShouPai_Number_Array = new T_COMMAND_PARAM_KE_REN_ShouPai_Number_Struct[20];
                group_Result.Room_Number_Array = new T_COMMAND_PARAM_KE_REN_Room_Number_Struct[20];
                group_Result.Bed_Number_Array = new T_COMMAND_PARAM_KE_REN_Bed_Number_Struct[20];
                for(int i=0;i<listGuestInfo.Count;i++)
                {
                    GuestInfo guestinfo = listGuestInfo[i];
                    T_COMMAND_PARAM_KE_REN_ShouPai_Number_Struct shoupai = new T_COMMAND_PARAM_KE_REN_ShouPai_Number_Struct();
                    T_COMMAND_PARAM_KE_REN_Room_Number_Struct roomnumber = new T_COMMAND_PARAM_KE_REN_Room_Number_Struct();
                    T_COMMAND_PARAM_KE_REN_Bed_Number_Struct bednumber = new T_COMMAND_PARAM_KE_REN_Bed_Number_Struct();
                    // The room and bed numbers sent come from each GuestInfo. The strRoomNumber
                    // and strBedNumber parameters appear only in the log.
                    shoupai.ShouPai_Number = guestinfo.strGuestShouPaiNumber;
                    roomnumber.Room_Number= guestinfo.strGuestRoomNumber;
                    bednumber.Bed_Number = guestinfo.strGuestBedNumber;

                    // All three values of guest i are stored at index i, so the three arrays stay
                    // aligned guest by guest.
                    group_Result.ShouPai_Number_Array[i] = shoupai;
                    group_Result.Room_Number_Array[i] = roomnumber;
                    group_Result.Bed_Number_Array[i] = bednumber;
                }
                MelbeToGlobal.strResult = MelbeTo_API.Success;
                MelbeToGlobal.bResult = true;
            }
            else
            {
                string strFail = MelbeTo_API.Fail;
                MelbeToGlobal.strResult = strFail;
                MelbeToGlobal.bResult = false;
                MelbeToGlobal.strContent = strFail;
            }
            MelbeToGlobal.resultCode = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strResult);
            MelbeToGlobal.CalcLength = StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strResult);
            // Setting strContent here, after both branches, makes the spoken text always equal the
            // reply text, Success or Fail.
            MelbeToGlobal.strContent = MelbeToGlobal.strResult;
            // The guest structure goes by ref through the delegate. Its return value is ignored,
            // and bResult is what the method returns.
            respond(dstIPAddress, MelbeTo_Port, 0, nDeviceID, 
                MelbeToGlobal.bResult, ref group_Result, MelbeToGlobal.resultCode, MelbeToGlobal.CalcLength);
            MelbeToGlobal.resultContent = Marshal.StringToCoTaskMemAnsi(MelbeToGlobal.strContent);
            if (MelbeToGlobal.bSendResultSound)
            {
                MelbeTo_API.sendFXTSoundMsg(dstIPAddress, MelbeTo_Port, nDeviceID, MelbeToGlobal.resultContent, StringLengthHelper.Get_CalcStringLength(MelbeToGlobal.strContent));
            }
            // The entry's prefix is whichever label the public caller passed in, so group-guest
            // and check-payment replies can be told apart in the log.
            LogHelper.WriteInfoLog(typeof(MelbeToDeviceAPI), strLogName +
                MelbeToGlobal.strLogParams + "-" +
                MelbeToGlobal.strResult);
            return MelbeToGlobal.bResult;
        }
        #endregion

        #region 2.20	响应设备的房间结账查询请求
        /// <summary>
        /// 响应设备的房间结账查询请求
        /// </summary>
        /// <param name="dstIPAddress">设备IP地址</param>
        /// <param name="nDeviceID">设备ID号</param>
        /// <param name="bQueryResult">查询结果bQueryResult， false失败查询，true成功查询</param>
        /// <param name="strRoomNumber">房间号</param>
        /// <param name="strBedNumber">床位号</param>
        /// <param name="strCardID">卡号</param>
        /// <param name="listGuestInfo">房客信息列表</param>
        /// <returns></returns>
        public static bool RespondCheckPaymentMsg(string dstIPAddress, int nDeviceID, bool bQueryResult, string strRoomNumber, string strBedNumber, string strCardID, List<GuestInfo> listGuestInfo)
        {
            // Answers like RespondQueryGroupGuestMsg, through the SDK's check-payment reply.
            return RespondGuestMsg(MelbeTo_API.Respond_ReceiveCheckPaymentMsg, "RespondCheckPayment-", dstIPAddress, nDeviceID, bQueryResult, strRoomNumber, strBedNumber, strCardID, listGuestInfo);
        }
        #endregion
    }
}
