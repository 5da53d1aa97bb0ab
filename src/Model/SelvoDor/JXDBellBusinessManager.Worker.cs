/*
 * Validates a configuration bundle for a door-bell intercom device and, if it is usable, starts a
 * background heartbeat worker and a queued download of the configured data. Start stores the
 * bundle's views (task flags, config sections, controller config and device list) in shared
 * fields. For each enabled task flag it then requires the matching config section, and it reports
 * the first gap through PutReply. PutReply timestamps the text and hands it to message_callback.
 * FileDownLoadStart is the shared run flag: bellThread_Process sets it, Stop clears it, and every
 * loop here polls it.
 */
namespace BribeRo.Model.SelvoDor
{
    using AxBZQ_JXD_WIFILib;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// 杰信达门口机业务逻辑管理器
    /// </summary>
    public partial class JXDBellBusinessManager
    {
        /// <summary>
        /// 启动
        /// </summary>
        public bool Start(Equs equs, AxBZQ_JXD_WIFI jxd_ax_ole_bzq)
        {
            bool bRst = false;

            // These fields are set before the try and before any check, so they hold the new
            // bundle even when Start returns false. A null equs throws from the EquList access
            // instead of reaching the catch.
            this.axBZQ_JXD_WIFI = jxd_ax_ole_bzq;
            this.taskList = (TaskList)equs;
            this.allAnjubaoEquList = equs.EquList;
            this.config = (Config)equs;
            this.ctrl_no_config = (IF8Config)equs;

            try
            {
                // A null device list and an empty one are both rejected with a single IF8Info
                // reply and a false result.
                if (this.allAnjubaoEquList == null || this.allAnjubaoEquList.Count < 1)
                {
                    this.PutReply(Config_Command_Type.IF8Info, return_Type.DataWrong, "不具备门口机联机对讲的业务处理能力（缺失：设备应用配置，<IF8Config>项）");
                    return bRst;
                }

                // The checks run in a fixed order and each returns at its first failure, so a
                // caller gets at most one error reply per Start. For example, if bIF8DLJiShiType
                // and bIF8DLService are both set and both sections are null, only the
                // IF8DLJiShiType reply is sent.
                if (this.taskList.bIF8DLFreeShangPin)
                {
                    if (this.config.IF8DlFreeShangPin == null)
                    {
                        this.PutReply(Config_Command_Type.IF8DLFreeShangPin, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：免费商品<IF8DlFreeShangPin>）");
                        return bRst;
                    }
                }

                if (this.taskList.bIF8DLJiShiType)
                {
                    if (this.config.IF8DlJiShiType == null)
                    {
                        this.PutReply(Config_Command_Type.IF8DLJiShiType, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：计时方式<IF8DlJiShiType>）");
                        return bRst;
                    }
                }

                if (this.taskList.bIF8DLJiShiLevel)
                {
                    if (this.config.IF8DlJiShiLevel == null)
                    {
                        this.PutReply(Config_Command_Type.IF8DLJiShiLevel, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：计时组<IF8DlJiShiLevel>）");
                        return bRst;
                    }
                }

                if (this.taskList.bIF8DLService)
                {
                    if (this.config.IF8DlService == null)
                    {
                        this.PutReply(Config_Command_Type.IF8DLService, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：服务配置<IF8DlService>）");
                        return bRst;
                    }
                }

                if (this.taskList.bIF8DLRoomName)
                {
                    if (this.config.IF8DlRoomName == null)
                    {
                        this.PutReply(Config_Command_Type.IF8DLRoomName, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：应用编码<IF8DlRoomName>）");
                        return bRst;
                    }
                }

                if (this.taskList.bIF8DLMoShiMain)
                {
                    if (this.config.IF8DlMoshis == null)
                    {
                        this.PutReply(Config_Command_Type.IF8DLMoShiMain, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：模式列表<IF8DlMoshis>）");
                        return bRst;
                    }
                }

                // Sub-mode download also needs the mode list itself. An empty but non-null list
                // passes, because the SubGroups check below only runs when there is at least one
                // entry.
                if (this.taskList.bIF8DLMoShiSub)
                {
                    if (this.config.IF8DlMoshis == null)
                    {
                        this.PutReply(Config_Command_Type.IF8DLMoShiSub, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：模式列表<IF8DlMoshis>）");
                        return bRst;
                    }

                    if (this.config.IF8DlMoshis.Count > 0)
                    {
                        // Only the first entry's SubGroups is checked.
                        if (this.config.IF8DlMoshis[0].SubGroups == null)
                        {
                            this.PutReply(Config_Command_Type.IF8DLMoShiSub, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：模式列表<IF8DlMoshis>）");
                            return bRst;
                        }
                    }
                }

                if (this.taskList.bIF8DLShangPinMain)
                {
                    if (this.config.IF8DlShangPins == null)
                    {
                        this.PutReply(Config_Command_Type.IF8DLShangPinMain, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：商品列表<IF8DlShangPins>）");
                        return bRst;
                    }
                }

                if (this.taskList.bIF8DLShangPinSub)
                {
                    if (this.config.IF8DlShangPins == null)
                    {
                        this.PutReply(Config_Command_Type.IF8DLShangPinSub, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：商品列表<IF8DlShangPins>）");
                        return bRst;
                    }

                    if (this.config.IF8DlShangPins.Count > 0)
                    {
                        // Same rule as for modes: only the first entry's SubGroups is checked.
                        if (this.config.IF8DlShangPins[0].SubGroups == null)
                        {
                            this.PutReply(Config_Command_Type.IF8DLShangPinSub, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：商品列表<IF8DlShangPins>）");
                            return bRst;
                        }
                    }
                }

                // Parameter download is checked against the controller-number view of the bundle,
                // not against a section of config.
                if (this.taskList.bIF8DLParam)
                {
                    if (this.ctrl_no_config == null)
                    {
                        this.PutReply(Config_Command_Type.IF8DLParam, return_Type.DataWrong, "不具备门口机业务处理能力（缺少：参数列表<IF8DlParams>）");
                        return bRst;
                    }
                }

                // The worker starts, and the flagged settings are downloaded, only after every
                // enabled check has passed.
                this.bellThread_Process();
                this.DeviceDataDownloadByQueue();
                // True is returned only when both the worker start and the download call return
                // without throwing.
                bRst = true;
            }
            catch
            {
            }

            // Any exception inside the try is swallowed, so the caller sees false with no reply
            // describing it.
            return bRst;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            // This clears the run flag, and the worker, so that the next Start starts a new one.
            // The heartbeat loop sees the flag after its current 6000 ms delay, so stopping can
            // take up to 6 s.
            this.FileDownLoadStart = false;
            this.t = null;
        }

        /// <summary>
        /// 启动门铃业务处理线程
        /// </summary>
        private void bellThread_Process()
        {
            // Only Stop clears t, so a second Start without a Stop in between is refused here with
            // an IF8Info reply and no new thread.
            if (this.t != null)
            {
                this.PutReply(Config_Command_Type.IF8Info, return_Type.DataWrong, "门口机业务处理线程已经启动");
                return;
            }

            this.t = new Thread(ThreadProcess);
            this.t.Name = "JXDBellBusinessThread";
            this.t.IsBackground = true;

            // The flag is raised before the thread starts, so the first loop check in
            // ThreadProcess already sees true.
            this.FileDownLoadStart = true;
            this.t.Start();

            return;
        }

        /// <summary>
        /// 统一的回复门铃对象处理模块
        /// </summary>
        private void PutReply(Config_Command_Type command, return_Type replyCode, String info)
        {
            return_state re;

            // Empty text is passed on without a timestamp. Non-empty text gets the local time in
            // yyyy-MM-dd HH:mm:ss form and one space in front of it.
            if (info.Length > 0)
            {
                info = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + info;
            }

            re = new return_state();
            re.Config_Command = command;
            re.Reply_Code = replyCode;
            re.Reply_Info = info;

            // The delegate is read once into a local, so an unsubscribe between the null check and
            // the call cannot make the call fail. Handlers run synchronously on the calling
            // thread, which for the heartbeat is a thread-pool thread.
            MESSAGE_CALLBACK_IF8Config cfgCallback = message_callback;
            if (cfgCallback != null)
            {
                cfgCallback(re);
            }

            return;
        }

        /// <summary>
        /// This method is async void and is started on a Thread, so it hands control back to that
        /// thread at its first await. The dedicated thread therefore ends almost at once, and each
        /// later pass runs as a thread-pool continuation.
        /// </summary>
        private async void ThreadProcess()
        {
            while (FileDownLoadStart)
            {
                await Task.Delay(6000);

                // The first status reply arrives about 6 s after Start, then one about every 6 s
                // while the flag stays true. It is always sent with the DataWrong code.
                this.PutReply(Config_Command_Type.IF8Info, return_Type.DataWrong, "杰信达门口机，正常运行");
            }
        }

        private async Task Threds_Collection()
        {
            // The loop runs on a thread-pool thread and keeps it busy polling the flag. The
            // returned task completes only after Stop clears FileDownLoadStart.
            await Task.Run(new Action(() =>
            {
                while (this.FileDownLoadStart)
                {

                }
            }));

            return;
        }

        private async void ThreadProcess_HIDDevice()
        {
            // Because this method is async void, no caller can await it. The inner task ends only
            // when FileDownLoadStart becomes false.
            await Task.Run(new Action(() =>
            {
                while (this.FileDownLoadStart)
                {

                }
            }));

            return;
        }

        /// <summary>
        /// 杰信达门铃调度线程
        /// </summary>
        private async Task ThreadProcess_Bell()
        {
            // As in Threds_Collection, the loop occupies a thread-pool thread, and the returned
            // task completes once FileDownLoadStart is false.
            await Task.Run(new Action(() =>
            {
                while (this.FileDownLoadStart)
                {

                }
            }));

            return;
        }
    }
}
