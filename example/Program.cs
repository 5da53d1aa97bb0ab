/*
 * Runs the library once from a console host. It registers an open-room handler and a clean
 * handler, then starts the MelbeTo bells on port 8900. It sends a text, a sound and a state query
 * to device 1 at the loopback address, starts a welcome-text download to devices 1 and 2, and
 * stops the bells. The handlers are registered ahead of InitBellDevice, so they are in place from
 * the moment the bells start; each call's result is printed as it returns.
 */
using System;
using BribeRo;
using BribeRo.DelegateModel;

namespace BribeRo.Example
{
    /// <summary>
    /// A host's part, and no more: register handlers, start the MelbeTo bells on a port, send a
    /// text and a sound, ask a device's state, download a small set of settings, stop.
    /// </summary>
    internal static class Program
    {
        private const string Device = "127.0.0.1";

        private static void Main()
        {
            // The handler must assign its out parameter result before returning; this one gives an
            // empty text and 0, whereas EnumHelper answers -1 when no handler is set at all.
            ZENRARENBellDeviceManager.SetBellDeviceOpenRoomDelegate((BellDeviceOpenRoomResult room, out string result) =>
            {
                Console.WriteLine("open room from bell " + room.bellDeviceInfo.strDeviceID + ", guest card " + room.strKeRenCardID);
                result = "";
                return 0;
            });
            // The clean handler receives only the CleanInfoResult and returns an int, with no out
            // text.
            ZENRARENBellDeviceManager.SetBellDeviceCleanDelegate(clean =>
            {
                Console.WriteLine("clean call from bell " + clean.bellDeviceInfo.strDeviceID);
                return 0;
            });

            ZENRARENBellDeviceManager.InitBellDevice(ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo, 8900, IntPtr.Zero);
            Console.WriteLine("started MelbeTo on port " + ZENRARENBellDeviceManager.CurrentBellPort);

            Console.WriteLine("text sent: " + ZENRARENBellDeviceManager.SendTextMsg(Device, 1, "欢迎光临"));
            Console.WriteLine("sound sent: " + ZENRARENBellDeviceManager.SendSoundMsg(Device, 1, "请稍候"));
            Console.WriteLine("device 1 state: " + ZENRARENBellDeviceManager.UpdateBellDeviceState(Device, 1));

            // Equs.Start sends only when bIF8DLWelcom is true, and then only IF8Config.Welcome, to
            // each Equ in EquList; the other settings are left at their defaults here.
            Equs equs = new Equs();
            // Both entries share one IP and differ only by m_nEquNo; m_nEquPort is not set and
            // stays 0.
            equs.EquList.Add(new Equ { DeviceIP = Device, m_nEquNo = 1 });
            equs.EquList.Add(new Equ { DeviceIP = Device, m_nEquNo = 2 });
            equs.TaskList.bIF8DLWelcom = true;
            equs.IF8Config.Welcome = "欢迎光临";
            Console.WriteLine("settings download started: " + ZENRARENBellDeviceManager.UpdateInfoToDevice(equs));
            // Nothing in this method sets m_nEquPort, so any value other than 0 printed here was
            // written during UpdateInfoToDevice.
            foreach (Equ equ in equs.EquList)
            {
                Console.WriteLine("settings for device " + equ.m_nEquNo + " went out on port " + equ.m_nEquPort);
            }

            // Stopping names the same manufacturer value that InitBellDevice started.
            ZENRARENBellDeviceManager.UnInitBellDevice(ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo);
            Console.WriteLine("stopped");
        }
    }
}
