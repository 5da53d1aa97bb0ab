/*
 * Holds the bells to configure and what to send them, and pushes the welcome text out to them.
 * Equs bundles the Equ list with a TaskList of flags and the Config and IF8Config settings, and
 * its explicit casts hand back those members. Start checks the welcome flag and encodes
 * IF8Config.Welcome once into unmanaged ANSI memory. It then sends that single buffer to every Equ
 * by IP, port and device number, and frees the buffer after the loop.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BribeRo.Helper;
using BribeRo.MelbeToDevice;

namespace BribeRo
{
    /// <summary>
    /// 一台门铃设备
    /// </summary>
    public class Equ
    {
        public uint m_nEquPort;//设备通信端口
        public int m_nEquNo;//设备编号
        public string DeviceIP = "";//设备IP地址
    }

    /// <summary>
    /// 要下发配置的设备集合，以及要下发的任务标记与配置
    /// </summary>
    public class Equs
    {
        public List<Equ> EquList = new List<Equ>();
        public TaskList TaskList = new TaskList();//要下载的配置项
        public Config Config = new Config();
        public IF8Config IF8Config = new IF8Config();//设备参数

        public static explicit operator TaskList(Equs equs)
        {
            return equs.TaskList;
        }

        public static explicit operator Config(Equs equs)
        {
            return equs.Config;
        }

        public static explicit operator IF8Config(Equs equs)
        {
            return equs.IF8Config;
        }

        /// <summary>
        /// MelbeTo 门铃的配置下发：SDK 只提供文本下发，标记了欢迎语时逐台发送到设备的端口
        /// </summary>
        public void Start()
        {
            if (!TaskList.bIF8DLWelcom)
            {
                return;
            }
            string strWelcome = IF8Config.Welcome;
            // The length is a byte count in the encoding the next line writes, not a char count,
            // so a multibyte character adds more than one.
            int nContentLen = StringLengthHelper.Get_CalcStringLength(strWelcome);
            IntPtr pContent = Marshal.StringToCoTaskMemAnsi(strWelcome);
            // An empty EquList sends nothing and the buffer is still freed; SendFXTTextMsg's
            // results are ignored, so one device that fails does not stop the sends to the rest.
            foreach (Equ equ in EquList)
            {
                MelbeTo_API.SendFXTTextMsg(equ.DeviceIP, equ.m_nEquPort, equ.m_nEquNo, pContent, nContentLen);
            }
            // Freed only after the loop, because every send reads the same pointer.
            Marshal.FreeCoTaskMem(pContent);
        }
    }

    /// <summary>
    /// 要下载到门铃的配置
    /// </summary>
    public class Config
    {
        public string BellName = "";//门铃名称
        public string BellRing = "";//铃声
        /// <summary>
        /// Both arrays start empty rather than null, so a foreach over them needs no null check.
        /// </summary>
        public Group[] Groups = new Group[0];//响铃分组
        public Group[] ProgramGroups = new Group[0];//节目分组

        /// <summary>
        /// These seven lists have no initializer and stay null until assigned, unlike Groups and
        /// ProgramGroups.
        /// </summary>
        public List<MainGroup> IF8DlMoshis;//模式列表
        public List<MainGroup> IF8DlShangPins;//商品列表
        public List<MainGroup> IF8DlFreeShangPin;//免费商品
        public List<MainGroup> IF8DlJiShiType;//计时方式
        public List<MainGroup> IF8DlJiShiLevel;//计时组
        public List<MainGroup> IF8DlService;//服务配置
        public List<MainGroup> IF8DlRoomName;//房间名称
    }

    /// <summary>
    /// 分组
    /// </summary>
    public class Group
    {
        public string ID = "";
        public string Name = "";
    }

    /// <summary>
    /// 大类分组及其小类
    /// </summary>
    public class MainGroup
    {
        public string ID = "";
        public string Name = "";
        /// <summary>
        /// SubGroups starts as an empty list, not null.
        /// </summary>
        public List<Group> SubGroups = new List<Group>();
    }
}
