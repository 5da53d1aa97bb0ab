/*
 * Carries a parking result's bell, text and sound messages and a main-screen update flag, off by
 * default.
 */
namespace BribeRo.Model.SelvoDor
{
    public class BellResultMsg
    {
        //停车结果语音提示
        public string BellMessage;

        //停车结果文字提示/入场时显示剩余车位 Ⅰ级XX车位 Ⅱ级XX车位 
        public string ReslutTextMessage;

        //停车结果播报
        public string ReslutSoundMessage;

        public bool UpdateMainScreen = false;
    }
}
