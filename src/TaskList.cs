/*
 * Holds one true/false flag per configuration data set, all starting false; callers set flags
 * individually and call Clear to mark every set as not yet done.
 */
using System.Windows.Forms;

namespace BribeRo
{
    public class TaskList
    {
        public bool bIF8DLParam = false;//是否已下载过参数
        public bool bIF8DLWelcom = false;//是否已下载过欢迎语
        public bool bIF8DLPoPosal = false;//是否已下载过排序规则

        public bool bIF8DLMoShiMain = false;//是否已下载模式
        /// <summary>
        /// Tracked apart from bIF8DLMoShiMain, so either flag can be true while the other is still
        /// false; the same holds for the ShangPin pair.
        /// </summary>
        public bool bIF8DLMoShiSub = false;

        public bool bIF8DLShangPinMain = false;//是否已下载商品库
        public bool bIF8DLShangPinSub = false;

        public bool bIF8DLJiShiType = false;//是否已下载计时类型
        public bool bIF8DLJiShiLevel = false;//是否已下载计时级别

        public bool bIF8DLService = false;//是否已下载服务项目
        public bool bIF8DLFreeShangPin = false;//是否已下载免费商品
        public bool bIF8DLRoomName = false;//是否已下载黑房名称

        /// <summary>
        /// Resets all twelve flags to their initial false values, leaving the object in its freshly
        /// constructed state.
        /// </summary>
        public void Clear()
        {
            bIF8DLParam = false;
            bIF8DLWelcom = false;
            bIF8DLPoPosal = false;

            bIF8DLMoShiMain = false;
            bIF8DLMoShiSub = false;

            bIF8DLShangPinMain = false;
            bIF8DLShangPinSub = false;

            bIF8DLJiShiType = false;
            bIF8DLJiShiLevel = false;

            bIF8DLService = false;
            bIF8DLFreeShangPin = false;
            bIF8DLRoomName = false;
        }
    }
}//end namespace
