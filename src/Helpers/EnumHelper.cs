/*
 * Forwards each bell event to the handler the host registered for it, passing the event data
 * through unchanged. Every wrapper returns -1 when its handler is null, and otherwise returns the
 * handler's own int result.
 */
using BribeRo.DelegateModel;

namespace BribeRo.Helpers
{
    /// <summary>
    /// 调用主机注册的业务委托；未注册时按失败(-1)返回
    /// </summary>
    public static class EnumHelper
    {
        public static int CallTheBell(ZENRARENBellDeviceManager.BellDeviceCleanDelegate handler, CleanInfoResult cleanInfoResult)
        {
            // CallTheBell is the wrapper for the clean event and takes a BellDeviceCleanDelegate.
            return handler == null ? -1 : handler(cleanInfoResult);
        }

        public static int ChangeRoom(ZENRARENBellDeviceManager.BellDeviceChangeRoomDelegate handler, TechnicianStatusResult technicianStatusResult, string oldRoomNo, string newRoomNo, string strKerenShouPaiNo)
        {
            // Both room numbers and strKerenShouPaiNo go to the handler as given, without any
            // check.
            return handler == null ? -1 : handler(technicianStatusResult, oldRoomNo, newRoomNo, strKerenShouPaiNo);
        }

        public static int ChangeTechnician(ZENRARENBellDeviceManager.BellDeviceChangeTechnicianDelegate handler, ChangeTechnicianResult changeTechnicianResult)
        {
            return handler == null ? -1 : handler(changeTechnicianResult);
        }

        public static int ReturnTechnician(ZENRARENBellDeviceManager.BellDeviceBackTechnicianDelegate handler, ReturnTechnicianResult returnTechnicianResult)
        {
            return handler == null ? -1 : handler(returnTechnicianResult);
        }

        public static int ChangeMode(ZENRARENBellDeviceManager.BellDeviceChangeModeDelegate handler, ChangeModeResult changeModeResult)
        {
            return handler == null ? -1 : handler(changeModeResult);
        }

        public static int OpenDoor(ZENRARENBellDeviceManager.BellDeviceOpenRoomDelegate handler, BellDeviceOpenRoomResult openRoomResult)
        {
            // The text the handler writes to its out parameter is discarded here, so callers of
            // OpenDoor see only the int result.
            string result;
            return handler == null ? -1 : handler(openRoomResult, out result);
        }
    }
}
