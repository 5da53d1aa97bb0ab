/*
 * Runs one configuration download pass over every device in allAnjubaoEquList, sends the enabled
 * kinds of data to each device in turn and reports progress through PutReply. It first resets the
 * shared package and task counters and works out a task total from the enabled flags in taskList.
 * It then waits briefly while FileDownLoadStart is set, before walking the devices. A failed step
 * reports a timeout and skips the rest of that device, while certain stop checks end the whole
 * loop. At the end it pauses about a second, sends an end message, clears the dialog reference and
 * the busy flag and sets HasDownloadCompleted.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Threading;

using AxBZQ_JXD_WIFILib;

using BribeRo.StaticVariables;
using ZENRARENCommonFunction.Log;

namespace BribeRo.Model.SelvoDor
{
    public partial class JXDBellBusinessManager
    {
        /// <summary>
        /// 从待下载队列中下载ID
        /// </summary>
        public async void DeviceDataDownloadByQueue()
        {
            // This is async void, so callers cannot await it or see its exceptions. Completion is
            // signalled through HasDownloadCompleted, and the catch below ends the run quietly on
            // any error, clearing the busy flag as the end of a run does.
            try
            {
                // This is set before anything else so other code reading IsDownloadIngData sees a
                // run in progress; both the normal end and the catch clear it again.
                BribeRo.StaticVariables.PublicVariables.IsDownloadIngData = true;
                string downloadIngMessage = "正在下载数据...";
                // These counters are shared fields of the manager, reset here so values left over
                // from an earlier run do not leak into this run's progress messages.
                PackageIndex = 0;
                PackageCount = 0;
                PackageType = 0;
                DownloadTaskTotal = 0;
                TaskTypeCount = 0;
                // taskcount is local and counts successful steps across all devices; the progress
                // messages show it against TaskTotalCount.
                int taskcount = 0;
                DeviceIndex = 0;
                // This is cleared here and set back to true only at the end of the run or in the
                // catch, so a caller polling it can tell when this async void run has finished.
                BribeRo.StaticVariables.PublicVariables.HasDownloadCompleted = false;
                // With no devices the totals stay zero, the device loop does nothing, and the
                // method goes straight to the end-of-run handling.
                int deviceidcount = allAnjubaoEquList.Count();
                if (deviceidcount > 0)
                {
                    // Each enabled flag adds one task type and one task per device. For example, 3
                    // devices with parameters and room names enabled give TaskTypeCount 2 and
                    // DownloadTaskTotal 6.
                    if (taskList.bIF8DLWelcom)
                    {
                        TaskTypeCount++;
                        DownloadTaskTotal += deviceidcount;
                    }

                    if (taskList.bIF8DLPoPosal)
                    {
                        TaskTypeCount++;
                        DownloadTaskTotal += deviceidcount;
                    }

                    if (taskList.bIF8DLFreeShangPin)
                    {
                        TaskTypeCount++;
                        DownloadTaskTotal += deviceidcount;
                    }

                    if (taskList.bIF8DLJiShiType)
                    {
                        TaskTypeCount++;
                        DownloadTaskTotal += deviceidcount;
                    }

                    if (taskList.bIF8DLJiShiLevel)
                    {
                        TaskTypeCount++;
                        DownloadTaskTotal += deviceidcount;
                    }


                    if (taskList.bIF8DLService)
                    {
                        TaskTypeCount++;
                        DownloadTaskTotal += deviceidcount;
                    }

                    if (taskList.bIF8DLRoomName)
                    {
                        TaskTypeCount++;
                        DownloadTaskTotal += deviceidcount;
                    }

                    if (taskList.bIF8DLMoShiSub)
                    {
                        TaskTypeCount++;
                        DownloadTaskTotal += deviceidcount;
                    }

                    if (taskList.bIF8DLShangPinSub)
                    {
                        TaskTypeCount++;
                        DownloadTaskTotal += deviceidcount;
                    }

                    if (taskList.bIF8DLParam)
                    {
                        TaskTypeCount++;
                        // Parameters count as one task per device, like every other task, since
                        // each device's successful parameter download raises the done count.
                        DownloadTaskTotal += deviceidcount;
                    }
                }
                // TaskTotalCount is the denominator in the "(done/total)" part of the progress
                // messages below.
                TaskTotalCount = DownloadTaskTotal;
                //输出总的任务数量
                var strData = string.Format("设备数量：{0}，任务总数：{1}", allAnjubaoEquList.Count(), DownloadTaskTotal);

                // The StartConfig reply carries the device count and the task total before any
                // device is contacted.
                PutReply(Config_Command_Type.IF8Info, return_Type.StartConfig, strData);

                DateTime startdata = DateTime.Now;
                // This waits in 100 ms steps until FileDownLoadStart becomes false or about one
                // second has passed, whichever comes first. If the flag is already false, the body
                // never runs.
                while (FileDownLoadStart)
                {
                    await Task.Delay(100);

                    if ((DateTime.Now - startdata).TotalSeconds >= 1)
                    {
                        break;
                    }
                }
                // Steps run per device in the order parameters, mode sub-categories, goods
                // sub-categories, service types, room names. Each enabled step must succeed before
                // the next one runs on that device.
                foreach (var equ in allAnjubaoEquList)
                {
                    // DeviceIndex + 1 gives a one-based position, so the second device of five is
                    // shown as the 2nd of 5.
                    strData = string.Format("{0} 设备:{1}，当前第{2}个，共{3}个，任务{4}项。", downloadIngMessage, equ.DeviceIP, DeviceIndex + 1, allAnjubaoEquList.Count(), TaskTypeCount);
                    PutReply(Config_Command_Type.IF8Info, return_Type.Info, strData);

                    #region 下载参数信息
                    if (taskList.bIF8DLParam)
                    {
                        if (!FileDownLoadStart)
                        {
                            // A stop request leaves the device loop. The end-of-run messages, the
                            // UI callback and the flag updates at the bottom of the method still run.
                            break;
                        }
                        // The device IP, ctrl_no_config and the device entry are passed as they
                        // are; a false result counts as a timeout.
                        if (DownloadDeviceParam(equ.DeviceIP, ctrl_no_config, equ))
                        {
                            taskcount++;
                            strData = string.Format("{0} 设备{1}参数下载成功。", downloadIngMessage, equ.m_nEquNo);
                            PutReply(Config_Command_Type.IF8DLParam, return_Type.Success, strData);
                        }
                        else
                        {
                            strData = string.Format("{0} 设备{1}参数下载失败。", downloadIngMessage, equ.m_nEquNo);
                            PutReply(Config_Command_Type.IF8DLParam, return_Type.Timeout, strData);
                            // The 100 ms pause separates the timeout reply from the follow-up info
                            // reply naming the device IP.
                            await Task.Delay(100);
                            strData = string.Format("{0} 设备:{1}", downloadIngMessage, equ.DeviceIP);
                            PutReply(Config_Command_Type.IF8DLParam, return_Type.Info, strData);
                            // continue skips this device's remaining steps and also the
                            // DeviceIndex increment at the bottom of the loop body, so DeviceIndex
                            // counts only devices that reached the end.
                            continue;
                        }
                    }
                    #endregion

                    #region 模式小类设置

                    if (taskList.bIF8DLMoShiSub)
                    {
                        // PackageIndex is reset and then raised to 1 with PackageCount 1, so the
                        // whole mode list goes out as one package reported as 1/1.
                        PackageIndex = 0;
                        if (config.IF8DlMoshis.Count() < 1)
                        {
                            // An empty mode sub-category list ends the device loop, not just this
                            // device. The end-of-run handling below still runs.
                            break;
                        }
                        PackageIndex++;
                        PackageCount = 1;
                        PackageType = 0;
                        // IsSendingPackage is set before the payload is built and sent. The
                        // failure branch clears it, and the success branch leaves it set.
                        IsSendingPackage = true;
                        // AddGroupOfRingTask turns the device and the mode list into the string
                        // payload sent by DownloadModelSub; the false argument is passed as it is.
                        string modeData = AddGroupOfRingTask(equ, config.IF8DlMoshis, false);
                        if (DownloadModelSub(equ, modeData))
                        {
                            taskcount++;
                            strData = string.Format("{0} 设备{1}模式小类第{2}/{3}包下载成功（{4}/{5}）。", downloadIngMessage, equ.m_nEquNo, PackageIndex, PackageCount, taskcount, TaskTotalCount);
                            PutReply(Config_Command_Type.IF8DLMoShiSub, return_Type.Info, strData);
                            // The 100 ms pause after a success spaces this step from the next one
                            // sent to the same device.
                            await Task.Delay(100);
                        }
                        else
                        {
                            strData = string.Format("{0} 设备{1}模式小类下载失败。", downloadIngMessage, equ.m_nEquNo);
                            PutReply(Config_Command_Type.IF8DLMoShiSub, return_Type.Timeout, strData);
                            strData = string.Format("{0} 设备:{1}", downloadIngMessage, equ.DeviceIP);
                            PutReply(Config_Command_Type.IF8DLMoShiSub, return_Type.Info, strData);
                            // IsSendingPackage is cleared before the device is skipped, so a
                            // failed send does not leave it set.
                            IsSendingPackage = false;
                            continue;
                        }
                    }

                    #endregion

                    #region 下载商品小类类别
                    if (taskList.bIF8DLShangPinSub)
                    {
                        // The goods sub-category list goes through the same steps as the mode
                        // list: one package, reported as 1/1, built by AddGroupOfRingTask.
                        PackageIndex = 0;
                        PackageIndex++;
                        PackageCount = 1;
                        PackageType = 0;
                        IsSendingPackage = true;
                        string shangPinData = AddGroupOfRingTask(equ, config.IF8DlShangPins, false);
                        if (DownloadShangPinSub(equ, shangPinData))
                        {
                            taskcount++;
                            strData = string.Format("{0} 设备{1}商品小类第{2}/{3}包下载成功（{4}/{5}）。", downloadIngMessage, equ.m_nEquNo, PackageIndex, PackageCount, taskcount, TaskTotalCount);
                            PutReply(Config_Command_Type.IF8DLShangPinSub, return_Type.Info, strData);
                            // A stop request seen after a successful send ends the device loop
                            // before the pause and the later steps.
                            if (!FileDownLoadStart)
                            {
                                break;
                            }
                            await Task.Delay(100);
                        }
                        else
                        {
                            strData = string.Format("{0} 设备{1}商品小类下载失败。", downloadIngMessage, equ.m_nEquNo);
                            PutReply(Config_Command_Type.IF8DLShangPinSub, return_Type.Timeout, strData);
                            await Task.Delay(100);
                            strData = string.Format("{0} 设备:{1}", downloadIngMessage, equ.DeviceIP);
                            PutReply(Config_Command_Type.IF8DLShangPinSub, return_Type.Info, strData);
                            IsSendingPackage = false;
                            continue;
                        }
                    }

                    #endregion

                    #region 下载设备呼叫服务类别信息
                    if (taskList.bIF8DLJiShiType)
                    {
                        // A stop request ends the device loop before any service-type data is
                        // sent.
                        if (!FileDownLoadStart)
                        {
                            break;
                        }
                        // DownloadServiceType takes only the device entry. A success here is
                        // reported with return_Type.Success rather than Info.
                        if (DownloadServiceType(equ))
                        {
                            taskcount++;
                            strData = string.Format("{0} 设备{1}服务类别下载成功（{2}/{3}）。", downloadIngMessage, equ.m_nEquNo, taskcount, TaskTotalCount);
                            PutReply(Config_Command_Type.IF8DLJiShiType, return_Type.Success, strData);
                        }
                        else
                        {
                            strData = string.Format("{0} 设备{1}服务类别下载失败。", downloadIngMessage, equ.m_nEquNo);
                            PutReply(Config_Command_Type.IF8DLJiShiType, return_Type.Timeout, strData);
                            strData = string.Format("{0} 设备:{1}", downloadIngMessage, equ.DeviceIP);
                            PutReply(Config_Command_Type.IF8DLJiShiType, return_Type.Info, strData);
                            continue;
                        }
                    }
                    #endregion

                    #region  房间名称配置信息
                    // Here the stop flag is part of the condition, so a stop request skips only
                    // the room name step and the device still reaches the end-of-device handling.
                    if (taskList.bIF8DLRoomName && FileDownLoadStart)
                    {
                        PackageCount = 1;
                        // PackageType 1 appears as the type value in the success message below.
                        PackageType = 1;
                        IsSendingPackage = true;
                        if (DownloadRoomName(equ, config.IF8DlRoomName))
                        {
                            taskcount++;
                            strData = string.Format("{0} 设备{1}房间名称下载成功，类型{2}（{3}/{4}）。", downloadIngMessage, equ.m_nEquNo, PackageType, taskcount, TaskTotalCount);
                            PutReply(Config_Command_Type.IF8DLRoomName, return_Type.Info, strData);
                            if (!FileDownLoadStart)
                            {
                                break;
                            }
                            await Task.Delay(100);
                        }
                        else
                        {
                            strData = string.Format("{0} 设备{1}房间名称下载失败。", downloadIngMessage, equ.m_nEquNo);
                            PutReply(Config_Command_Type.IF8DLRoomName, return_Type.Timeout, strData);
                            strData = string.Format("{0} 设备:{1}", downloadIngMessage, equ.DeviceIP);
                            PutReply(Config_Command_Type.IF8DLRoomName, return_Type.Info, strData);
                            continue;
                        }
                    }
                    #endregion

                    // Only devices whose enabled steps all succeeded reach this point; DeviceIndex
                    // then moves on and the end-of-device message goes out.
                    await Task.Delay(100);
                    DeviceIndex++;
                    strData = string.Format("{0} 设备{1}处理结束。", downloadIngMessage, equ.DeviceIP);
                    PutReply(Config_Command_Type.IF8Info, return_Type.Info, strData);
                }

                // This pause is counted from here and lasts about one second before the end
                // message; the loop exits only on that timeout.
                startdata = DateTime.Now;
                while (true)
                {
                    await Task.Delay(100);
                    if ((DateTime.Now - startdata).TotalSeconds >= 1)
                    {
                        break;
                    }
                }

                // DownloadDataDBMode picks which end text goes with the EndConfig reply.
                if (BribeRo.StaticVariables.PublicVariables.DownloadDataDBMode == false)
                {
                    PutReply(Config_Command_Type.IF8Info, return_Type.EndConfig, "数据下载结束。");
                }
                else
                {
                    PutReply(Config_Command_Type.IF8Info, return_Type.EndConfig, "数据库模式数据下载结束。");
                }

                // The reference to the download dialog is dropped once the end message has been
                // sent.
                DownLoadDialog = null;

                // BeginInvoke on the MethodInvoker queues OnEndSetUI asynchronously, so this
                // method moves on without waiting for that UI update.
                if (BribeRo.StaticVariables.PublicVariables.DownloadDataDBMode == false)
                {
                    //下载文件同编辑数据库，不隐藏编辑数据数据数据框
                    new MethodInvoker(OnEndSetUI).BeginInvoke(null, null);
                }
                // The busy flag is cleared before HasDownloadCompleted is set, so a poller that
                // sees completion also sees the run as no longer busy.
                BribeRo.StaticVariables.PublicVariables.IsDownloadIngData = false;

                BribeRo.StaticVariables.PublicVariables.HasDownloadCompleted = true;
            }
            catch
            {
                // This sets the same flag pair as the normal end, in the same order, so pollers
                // are released even when a step throws. No end message, dialog reset or UI
                // callback happens on this path.
                BribeRo.StaticVariables.PublicVariables.IsDownloadIngData = false;
                BribeRo.StaticVariables.PublicVariables.HasDownloadCompleted = true;
            }
        }

    }
}
