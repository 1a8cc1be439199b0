/*
 * Holds the debug screens of DebugAPIPageManager as PageBase subclasses. Each screen answers
 * isOnTransitMode true for exactly one TransitMode value, and two of them reach data objects held
 * on the manager by casting mpb. The DebugTaskManager namespace runs debug API calls one after
 * another rather than all at once. TaskStack queues TaskItems, and TaskExec links each item to the
 * next through its callback and then starts the first.
 */
using Net;
using System;
using System.Collections.Generic;
using UnityEngine;
using DebugTaskManager;

public partial class DebugAPIPageManager : ManagerPageBase
{
    #region PageWinLoseInputWindow
    public partial class DataPageWinLoseInputWindow
    {
        /// <summary>
        /// Each getter returns the text shown on the field's label rather than its value, and null
        /// when the item is not assigned. Each setter writes the value and does nothing when the
        /// item is missing.
        /// </summary>
        public string winInput { get { return itemWinInput != null ? itemWinInput.label.text : null; } set { if (itemWinInput != null) itemWinInput.value = value; } }
        public string loseInput { get { return itemLoseInput != null ? itemLoseInput.label.text : null; } set { if (itemLoseInput != null) itemLoseInput.value = value; } }
        public string drawInput { get { return itemDrawInput != null ? itemDrawInput.label.text : null; } set { if (itemDrawInput != null) itemDrawInput.value = value; } }
        public string cattackInput { get { return itemCattackInput != null ? itemCattackInput.label.text : null; } set { if (itemCattackInput != null) itemCattackInput.value = value; } }
    }

    private class PageWinLoseInputWindow : PageBase
    {
        public PageWinLoseInputWindow(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
        /// <summary>
        /// Casts the owning manager to reach the data object it holds, so this throws
        /// InvalidCastException if the page was built with any other ManagerPageBase.
        /// </summary>
        public DataPageWinLoseInputWindow pageWinLoseInputWindow { get { return ((DebugAPIPageManager)mpb).dataPageWinLoseInputWindow; } }

        public override void Start()
        {
            base.Start();
            // Refills the window through SetPlayerLeagueData each time the page starts, after the
            // base setup has run.
            pageWinLoseInputWindow.SetPlayerLeagueData();
        }
        public override void End()
        {

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_WinLoseInputWindow == transitMode;
        }
    }
    #endregion


    #region PlyaerAPI
    private class PlayerAPIPage : PageBase
    {
        public PlayerAPIPage(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }


        public override void Start()
        {
            base.Start();
        }
        public override void End()
        {

        }
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_PlayerAPI == transitMode;
        }
    }
    #endregion

    #region PvPAPI
    private class PvPAPIPage : PageBase
    {
        public PvPAPIPage(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }

        public override void Start()
        {
            base.Start();
        }

        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_PvPAPI == transitMode;
        }
    }
    #endregion

    #region RTPvP2API
    private class RTPvP2APIPage : PageBase
    {
        public RTPvP2APIPage(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
        public override void Start()
        {
            base.Start();
        }
        public override void End()
        {

        }
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_RTPvP2API == transitMode;
        }
    }
    #endregion

    #region GashaCountResetWindow
    [Serializable]
    public class DataPageGashaCountResetWindow
    {
        public UIInput InputGashaCount;
        /// <summary>
        /// Reads the displayed label text, not the input's value, and yields null when no UIInput
        /// is assigned.
        /// </summary>
        public string getInputGashaCount { get { return InputGashaCount != null ? InputGashaCount.label.text : null; } }
    }
    [Serializable]
    public class PageGashaCountResetWindow : PageBase
    {
        public PageGashaCountResetWindow(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }
        public DataPageGashaCountResetWindow pageGashaCountResetWindow { get { return ((DebugAPIPageManager)mpb).dataPageGashaCountResetWindow; } }

        /// <summary>
        /// uint.Parse throws ArgumentNullException when no input is assigned, FormatException for
        /// empty or non-numeric text, and OverflowException for negative values or values above
        /// uint.MaxValue; for example "25" gives 25.
        /// </summary>
        public uint InputedGashaCount { get { return uint.Parse(pageGashaCountResetWindow.getInputGashaCount); } }

        public override void Start()
        {
            base.Start();
        }
        public override void End()
        {

        }
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_GashaCountResetWindow == transitMode;
        }

        /// <summary>
        /// Asks the manager to switch to this window's own mode, the same value its isOnTransitMode
        /// accepts.
        /// </summary>
        public void Open()
        {
            mpb.TransitPage(TransitMode.Debug_GashaCountResetWindow);
        }
    }
    #endregion GashaCountResetWindow

    #region SystemAPI
    private class SystemAPIPage : PageBase
    {
        public SystemAPIPage(ManagerPageBase mpb, UnityEngine.Transform root) : base(mpb, root) { }

        public override void Start()
        {
            base.Start();
        }
        public override void End()
        {
            base.End();
        }
        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.Debug_SystemAPI == transitMode;
        }
    }
    #endregion


    #region Unit_Type3の以下をコピー
    /// <summary>
    /// Values are numbered explicitly: BattleUnit is 0 and the other unit operations are 90 to 94,
    /// so any conversion between these names and integers depends on these exact numbers.
    /// </summary>
    public enum Unit_Type3
    {
        BattleUnit = 0,
        Mix = 90,
        Evolve = 91,  // 進化
        Sale = 92,    // 売却
        PlusMix = 93, // プラスキャラ作成
        ExceedLimit = 94,
    }
    public enum onClickButton_Type { AddItem, AddPresent }
    #endregion
}

namespace DebugTaskManager
{
    #region TaskStruct
    /// <summary>
    /// One queued debug call: the task name picks which DebugAPIPageManager method m_task will
    /// invoke, m_arguments carries that method's parameters as T, and m_callback is handed to that
    /// method as its callback.
    /// </summary>
    public class TaskItem<T>
    {
        public T[] m_arguments;

        private DebugAPIPageManager m_dapm;
        public TaskFuncNames m_taskName;
        public System.Action m_task;
        public System.Action m_callback;

        /// <summary>
        /// Leaves m_arguments null, so MissionClear and MixChara items built this way never get an
        /// m_task.
        /// </summary>
        public TaskItem(DebugAPIPageManager dapm, TaskFuncNames taskName, System.Action callback)
        {
            m_dapm = dapm;
            m_taskName = taskName;
            m_callback = callback;
        }

        public TaskItem(DebugAPIPageManager dapm, TaskFuncNames taskName, System.Action callback, params T[] argument)
        {
            m_dapm = dapm;
            m_taskName = taskName;
            m_callback = callback;
            m_arguments = argument;
        }

        /// <summary>
        /// Builds m_task from the current m_callback, so any callback must be assigned before this
        /// runs. A null m_callback here passes a null callback to the method, while a non-null one
        /// is wrapped in a lambda that reads the field only when it fires.
        /// </summary>
        public void SetAction()
        {
            System.Action callback = null;
            if (m_callback != null)
            {
                callback = new System.Action(() => m_callback());
            }
            // Task names without a case leave m_task unchanged, which is null on a new item.
            switch (m_taskName)
            {
                case TaskFuncNames.BeginnerAchievementClear_1:
                    m_task = new System.Action(() => m_dapm.DebugBeginnerAchievementClear_1(callback));
                    break;
                case TaskFuncNames.BeginnerAchievementClear_2:
                    m_task = new System.Action(() => m_dapm.DebugBeginnerAchievementClear_2(callback));
                    break;
                case TaskFuncNames.BeginnerAchievementClear_3:
                    m_task = new System.Action(() => m_dapm.DebugBeginnerAchievementClear_3(callback));
                    break;
                case TaskFuncNames.BeginnerAchievementClear_4:
                    m_task = new System.Action(() => m_dapm.DebugBeginnerAchievementClear_4(callback));
                    break;
                case TaskFuncNames.BeginnerAchievementClear_5:
                    m_task = new System.Action(() => m_dapm.DebugBeginnerAchievementClear_5(callback));
                    break;
                case TaskFuncNames.BeginnerAchievementClear_6:
                    m_task = new System.Action(() => m_dapm.DebugBeginnerAchievementClear_6(callback));
                    break;
                case TaskFuncNames.BeginnerAchievementClear_7:
                    m_task = new System.Action(() => m_dapm.DebugBeginnerAchievementClear_7(callback));
                    break;
                case TaskFuncNames.BeginnerAchievementClear_8:
                    m_task = new System.Action(() => m_dapm.DebugBeginnerAchievementClear_8(callback));
                    break;
                case TaskFuncNames.BeginnerAchievementClear_9:
                    m_task = new System.Action(() => m_dapm.DebugBeginnerAchievementClear_9(callback));
                    break;
                case TaskFuncNames.BeginnerAchievementClear_10:
                    m_task = new System.Action(() => m_dapm.DebugBeginnerAchievementClear_10(callback));
                    break;
                case TaskFuncNames.MissionClear:
                    // Needs at least two arguments that parse as uint through their ToString text.
                    // For example, arguments 12 and 3 give missionId 12 and charaId 3. A missing
                    // or unparsable argument leaves m_task unset.
                    if (m_arguments == null || m_arguments.Length < 2) break;
                    uint missionId;
                    uint charaId;
                    if (!uint.TryParse(m_arguments[0].ToString(), out missionId)) break;
                    if (!uint.TryParse(m_arguments[1].ToString(), out charaId)) break;
                    m_task = new System.Action(() => m_dapm.DebugMissionClear(missionId, charaId, callback));
                    break;
                case TaskFuncNames.RareGasha:
                    m_task = new System.Action(() => m_dapm.DebugStartRareGasha(callback));
                    break;
                case TaskFuncNames.MixChara:
                    if (m_arguments == null || m_arguments.Length < 1) break;
                    uint idArg;
                    // The parse result is ignored, so text that fails to parse still starts the
                    // mix, with idArg 0, instead of skipping the task.
                    uint.TryParse(m_arguments[0].ToString(), out idArg);
                    m_task = new System.Action(() => m_dapm.DebugMixStart(idArg, callback));
                    break;
            }
        }
    }
    #endregion
    #region CallbackTaskManager<int>
    /// <summary>
    /// Chains tasks queued without arguments, so only task names that need no arguments get an
    /// action here.
    /// </summary>
    public class CallbackTaskManager
    {
        private DebugAPIPageManager m_dapm;

        private List<TaskItem<int>> taskList = new List<TaskItem<int>>();

        public CallbackTaskManager(DebugAPIPageManager dapm)
        {
            m_dapm = dapm;
            taskList = new List<TaskItem<int>>();
        }

        public void TaskStack(TaskFuncNames taskName, System.Action callback = null)
        {
            taskList.Add(new TaskItem<int>(m_dapm, taskName, callback));
        }

        public void TaskExec()
        {
            // Walks backwards so item i+1's m_task is already built when item i takes it as its
            // callback. For tasks A, B and C with no callbacks: C is built first with none, B gets
            // C's task, and A gets B's task. A's callback then runs B, and B's runs C. An item
            // queued with its own callback is not linked to the next, so the chain stops there
            // unless that callback continues it.
            for (int i = taskList.Count - 1; i >= 0; i--)
            {
                if (taskList[i].m_callback == null && i < taskList.Count - 1)
                {
                    taskList[i].m_callback = taskList[i + 1].m_task;
                }
                taskList[i].SetAction();
            }
            // 最初のタスクの動作を呼ぶと、連鎖して実行される仕組み
            taskList[0].m_task();
        }
    }
    #endregion CallbackTaskManager<int>
    #region CallbackTaskManager<T>
    /// <summary>
    /// Same chaining as CallbackTaskManager, but each queued item also keeps its own typed
    /// arguments, which MissionClear and MixChara need.
    /// </summary>
    public class CallbackTaskManager<T>
    {
        private DebugAPIPageManager m_dapm;
        private List<TaskItem<T>> m_taskList = new List<TaskItem<T>>();
        public T[] m_arguments;

        public CallbackTaskManager(DebugAPIPageManager dapm)
        {
            m_dapm = dapm;
            m_taskList = new List<TaskItem<T>>();
        }

        /// <summary>
        /// callback must be passed here, but passing null still lets TaskExec link this item to the
        /// next one.
        /// </summary>
        public void TaskStack(TaskFuncNames taskName, System.Action callback, params T[] arguments)
        {
            m_taskList.Add(new TaskItem<T>(m_dapm, taskName, callback, arguments));
        }

        public void TaskExec()
        {
            // An empty list makes the final m_taskList[0] access throw
            // ArgumentOutOfRangeException, and the same holds for the non-generic version.
            for (int i = m_taskList.Count - 1; i >= 0; i--)
            {
                if (m_taskList[i].m_callback == null && i < m_taskList.Count - 1)
                {
                    m_taskList[i].m_callback = m_taskList[i + 1].m_task;
                }
                m_taskList[i].SetAction();
            }
            // 最初のタスクの動作を呼ぶと、連鎖して実行される仕組み
            m_taskList[0].m_task();
        }
    }  // class
    #endregion CallbackTaskManager<T>
}  // DebugTaskManager
