/*
 * Shows a task panel with five rows, one per task type, each with a button, a description and a
 * progress bar. Awake reads the task table from Assets/Config/Task.json under the working
 * directory and the claimed task IDs from PlayerPrefs. It groups the tasks by type and links each
 * group into a chain through its NextTask IDs. Init plays the pop-in animation and calls the five
 * refresh methods. Each refresh walks its chain to the first unclaimed task, compares a live
 * progress value with that task's Parameter and passes the result to SetTaskUI.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VelbeTec;


public class UIGameTasks : MonoBehaviour
{
    /// <summary>
    /// Heads of the five chains; each type needs at least one task, because the refresh methods
    /// read the head's fields directly.
    /// </summary>
    TaskInfo onlineTasksLink;
    TaskInfo finishLevelTasksLink;
    TaskInfo openRedPacketTasksLink;
    TaskInfo signInTasksLink;
    TaskInfo withdrawTasksLink;

    //已领取过的任务奖励
    ArrayList hasGotRewardTaskIds;
    /// <summary>
    /// Key of a JSON array of claimed task IDs; a missing key reads as the empty array. Contains
    /// compares objects, so a stored ID matches only when it deserializes to the same string as the
    /// config ID.
    /// </summary>
    const string PREF_KEY_HAS_GOT_REWARD_TASK_IDS = "has_got_reward_task_ids";
    /// <summary>
    /// TaskType values used in the config; tasks of any other type are dropped by the switch below.
    /// </summary>
    const int TASK_TYPE_ONLINE_MINUTES = 1; // 累计在线分钟
    const int TASK_TYPE_FINISH_LEVEL = 2;   //累计通关
    const int TASK_TYPE_OPEN_RED_PACKET = 3;    //累计开红包
    const int TASK_TYPE_SIGN_IN = 4;   //累计登录
    const int TASK_TYPE_WITHDRAW = 5;   //累计提现

    void Awake()
    {
        InitTaskInfo();
    }
    /// <summary>
    /// Redraws all five rows each time the panel opens.
    /// </summary>
    public void Init()
    {
        this.GetComponent<UIPopAnimate>().PopStart();

        RefreshOnlineTimeTaskUI();
        RefreshFinishLevelTaskUI();
        RefreshOpenRedPacketTaskUI();
        RefreshSignInTaskUI();
        RefreshWithdrawTaskUI();
    }


    //初始化任务
    void InitTaskInfo()
    {
        var onlineList = new ArrayList();
        var finishLevelList = new ArrayList();
        var openRedPacketList = new ArrayList();
        var signInList = new ArrayList();
        var withdrawList = new ArrayList();


        var hasGotRewardIdsJson = PlayerPrefs.GetString(PREF_KEY_HAS_GOT_REWARD_TASK_IDS, "[]");
        hasGotRewardTaskIds = JsonConvert.DeserializeObject<ArrayList>(hasGotRewardIdsJson);

        // The path is built from Environment.CurrentDirectory, so the file must exist there at run
        // time; a missing file or malformed JSON throws and ends InitTaskInfo early.
        var taskConfig = System.IO.File.ReadAllText(System.Environment.CurrentDirectory + "/Assets/Config/Task.json");
        JObject taskConfigRoot = JObject.Parse(taskConfig);
        var list = (JArray)taskConfigRoot["list"];
        foreach (var item in list)
        {
            var itemObj = (JObject)item;
            var taskID = (string)itemObj["ID"];
            var nextTaskId = (string)itemObj["NextTask"];
            // TaskType and Parameter are read as strings and parsed with the invariant culture, so
            // a decimal point parses the same on every locale; TaskType is then truncated to int,
            // e.g. "2.0" becomes 2.
            var taskType = (int)double.Parse((string)itemObj["TaskType"], System.Globalization.CultureInfo.InvariantCulture);
            var parameter = double.Parse((string)itemObj["Parameter"], System.Globalization.CultureInfo.InvariantCulture);

            TaskInfo taskInfo = new TaskInfo(taskID, nextTaskId, parameter, taskType);
            // Claimed state is fixed here at load time; nothing else in this class changes
            // hasGotReward afterwards.
            taskInfo.hasGotReward = hasGotRewardTaskIds.Contains(taskID);

            switch (taskType)
            {
                case TASK_TYPE_ONLINE_MINUTES:
                    {
                        onlineList.Add(taskInfo);
                        break;
                    }
                case TASK_TYPE_FINISH_LEVEL:
                    {
                        finishLevelList.Add(taskInfo);
                        break;
                    }
                case TASK_TYPE_OPEN_RED_PACKET:
                    {
                        openRedPacketList.Add(taskInfo);
                        break;
                    }

                case TASK_TYPE_SIGN_IN:
                    {
                        signInList.Add(taskInfo);
                        break;
                    }

                case TASK_TYPE_WITHDRAW:
                    {
                        withdrawList.Add(taskInfo);
                        break;
                    }
            }
        }

        onlineTasksLink = MakeTasksLink(onlineList);
        finishLevelTasksLink = MakeTasksLink(finishLevelList);
        openRedPacketTasksLink = MakeTasksLink(openRedPacketList);
        signInTasksLink = MakeTasksLink(signInList);
        withdrawTasksLink = MakeTasksLink(withdrawList);
    }

    //制作任务链
    TaskInfo MakeTasksLink(ArrayList taskInfos)
    {
        // MakeTasksLink links each task to the task in the same list whose ID equals its NextTask,
        // leaving nextTaskInfo null when nothing matches. The returned head is simply the first
        // task in file order, so the config must list each chain's starting task first; an empty
        // list returns null.
        TaskInfo headTask = null;
        for (int i = 0; i < taskInfos.Count; i++)
        {
            var taskInfo = (TaskInfo)taskInfos[i];

            if (i == 0)
            {
                //列表中的第一个任务作为任务链的开头
                headTask = taskInfo;
            }

            // Scans the whole list for each task, so linking n tasks takes n² comparisons; with
            // duplicate IDs the first match wins.
            foreach (var tempTaskInfo in taskInfos)
            {
                if (((TaskInfo)tempTaskInfo).taskID == taskInfo.nextTaskId)
                {
                    taskInfo.nextTaskInfo = (TaskInfo)tempTaskInfo;
                    break;
                }
            }
        }

        return headTask;
    }


    //---------------------------------------------------------------------------------
    //刷新在线时间
    public void RefreshOnlineTimeTaskUI()
    {
        TaskInfo currentTaskInfo = onlineTasksLink; //取出第一个任务
        // Stops at the first unclaimed task, or at the last task when the whole chain is claimed;
        // the NextTask IDs must not loop back, or this loop never ends once every task in the loop
        // is claimed.
        while (true)
        {
            if (currentTaskInfo.hasGotReward)
            {
                //已领取过任务，尝试获取下一个任务
                if (currentTaskInfo.nextTaskInfo != null)
                {
                    //下一个任务还存在，使用下一个任务
                    currentTaskInfo = currentTaskInfo.nextTaskInfo;
                }
                else
                {
                    //下一个任务不存在，说明到底了
                    break;
                }
            }
            else
            {
                //没领取，显示这个
                break;
            }
        }

        // Whole minutes, rounded down: 150 seconds counts as 2.
        var onlineMinutes = (int)(GameSave.totalPlayTimeSeconds / 60);
        var targetMinutes = (int)currentTaskInfo.param;

        bool isFinished = onlineMinutes >= targetMinutes;
        var taskDescription = "累计在线" + targetMinutes + "分钟";

        var taskObject = transform.Find("Content/Task1").gameObject;
        SetTaskUI(taskObject, taskDescription, isFinished, currentTaskInfo.hasGotReward, onlineMinutes, targetMinutes);
    }

    //刷新通关
    public void RefreshFinishLevelTaskUI()
    {
        TaskInfo currentTaskInfo = finishLevelTasksLink; //取出第一个任务

        while (true)
        {
            if (currentTaskInfo.hasGotReward)
            {
                //已领取过任务，尝试获取下一个任务
                if (currentTaskInfo.nextTaskInfo != null)
                {
                    //下一个任务还存在，使用下一个任务
                    currentTaskInfo = currentTaskInfo.nextTaskInfo;
                }
                else
                {
                    //下一个任务不存在，说明到底了
                    break;
                }
            }
            else
            {
                //没领取，显示这个
                break;
            }
        }

        // Progress is the saved level number, compared directly with the target.
        int currentLevel = GameSave.data.level;
        var targetLevel = (int)currentTaskInfo.param;
        bool isFinished = currentLevel >= targetLevel;

        var taskDescription = "累计通关" + targetLevel + "关";

        var taskObject = transform.Find("Content/Task2").gameObject;
        SetTaskUI(taskObject, taskDescription, isFinished, currentTaskInfo.hasGotReward, GameSave.data.level, targetLevel);

    }
    //刷新红包
    public void RefreshOpenRedPacketTaskUI()
    {
        TaskInfo currentTaskInfo = openRedPacketTasksLink; //取出第一个任务
        while (true)
        {
            if (currentTaskInfo.hasGotReward)
            {
                //已领取过任务，尝试获取下一个任务
                if (currentTaskInfo.nextTaskInfo != null)
                {
                    //下一个任务还存在，使用下一个任务
                    currentTaskInfo = currentTaskInfo.nextTaskInfo;
                }
                else
                {
                    //下一个任务不存在，说明到底了
                    break;
                }
            }
            else
            {
                //没领取，显示这个
                break;
            }
        }

        // Unlike the other rows, the description here shows the current count rather than the
        // target.
        var openRedPacketCount = RedPacketManager.GetTotalOpenRedPacketCount();
        var targetCount = (int)currentTaskInfo.param;
        bool isFinished = openRedPacketCount >= targetCount;
        var taskDescription = "累计开红包" + openRedPacketCount + "个";

        var taskObject = transform.Find("Content/Task3").gameObject;
        SetTaskUI(taskObject, taskDescription, isFinished, currentTaskInfo.hasGotReward, openRedPacketCount, targetCount);
    }
    //刷新签到
    public void RefreshSignInTaskUI()
    {

        TaskInfo currentTaskInfo = signInTasksLink; //取出第一个任务

        while (true)
        {
            if (currentTaskInfo.hasGotReward)
            {
                //已领取过任务，尝试获取下一个任务
                if (currentTaskInfo.nextTaskInfo != null)
                {
                    //下一个任务还存在，使用下一个任务
                    currentTaskInfo = currentTaskInfo.nextTaskInfo;
                }
                else
                {
                    //下一个任务不存在，说明到底了
                    break;
                }
            }
            else
            {
                //没领取，显示这个
                break;
            }
        }

        //已成功签到
        var signedInCount = UIGameDailySigned.HasSignedToday() ? 1 : 0;
        var targetCount = (int)currentTaskInfo.param;
        // Progress is only 0 or 1 here, so only a target of 0 or 1 can be reached.
        bool isFinished = signedInCount >= targetCount;
        var taskDescription = "成功签到" + signedInCount + "次";

        var taskObject = transform.Find("Content/Task4").gameObject;
        SetTaskUI(taskObject, taskDescription, isFinished, currentTaskInfo.hasGotReward, signedInCount, targetCount);
    }

    //刷新提现任务显示
    public void RefreshWithdrawTaskUI()
    {
        TaskInfo currentTaskInfo = withdrawTasksLink; //取出第一个任务

        while (true)
        {
            if (currentTaskInfo.hasGotReward)
            {
                //已领取过任务，尝试获取下一个任务
                if (currentTaskInfo.nextTaskInfo != null)
                {
                    //下一个任务还存在，使用下一个任务
                    currentTaskInfo = currentTaskInfo.nextTaskInfo;
                }
                else
                {
                    //下一个任务不存在，说明到底了
                    break;
                }
            }
            else
            {
                //没领取，显示这个
                break;
            }
        }

        //已申请提现
        var applyWithdrawCount = 0;
        var targetCount = (int)currentTaskInfo.param;
        // Progress stays 0 and isFinished stays false whatever the target, so this row always
        // shows the not-done button state.
        bool isFinished = false;
        var taskDescription = "申请提现" + applyWithdrawCount + "次";

        var taskObject = transform.Find("Content/Task5").gameObject;
        SetTaskUI(taskObject, taskDescription, isFinished, currentTaskInfo.hasGotReward, applyWithdrawCount, targetCount);
    }



    //设置UI
    //taskDescription 任务描述
    //isTaskFinish是否完成
    //hasGotRewarded是否领取过奖励
    //currentProgress当前任务进度
    //totalProgress任务需要的总进度
    public void SetTaskUI(GameObject taskObject, string taskDescription, bool isTaskFinish, bool hasGotRewarded, int currentProgress, int totalProgress)
    {
        //设置按钮显示
        var button = taskObject.transform.Find("Button").gameObject.GetComponent<Button>();
        // The row needs children Button (with Button and UIFrameIndex components), Button/Text,
        // TaskText and ProgressBar with Text, Foreground and Background; Find returns null for a
        // missing child, and the calls after it then throw.
        var text = taskObject.transform.Find("Button/Text").gameObject.GetComponent<Text>();
        var uiFrameIndex = taskObject.transform.Find("Button").gameObject.GetComponent<UIFrameIndex>();

        //任务没完成情况，显示去完成
        if (!isTaskFinish)
        {
            // UIFrameIndex frames 0, 1 and 2 match the not-done, claimable and claimed states, and
            // only the claimed state disables the button.
            text.text = "去完成";
            uiFrameIndex.index = 0;
            button.interactable = true;   //设置下按钮可以点击
        }
        else
        {
            //任务完成情况，显示领奖励
            if (!hasGotRewarded)
            {
                text.text = "领奖励";
                uiFrameIndex.index = 1;
                button.interactable = true;
            }
            else
            {
                text.text = "已领取";
                uiFrameIndex.index = 2;
                button.interactable = false;
            }
        }

        //设置任务描述内容
        taskObject.transform.Find("TaskText").GetComponent<Text>().text = taskDescription;

        //设置进度条
        var progressText = taskObject.transform.Find("ProgressBar/Text").GetComponent<Text>();
        progressText.text = currentProgress + "/" + totalProgress;

        var foreground = taskObject.transform.Find("ProgressBar/Foreground").gameObject;
        var background = taskObject.transform.Find("ProgressBar/Background").gameObject;

        //任务栏满进度后不再增长
        float progress = ((float)currentProgress / totalProgress);
        // With totalProgress 0 the ratio is infinity, which this caps to 1, or NaN when
        // currentProgress is also 0, which this check does not cap.
        if (progress > 1)
        {
            progress = 1;
        }

        // Foreground width is background width times progress, minus 5: a 200-wide background at
        // 0.5 gives 95, and 0 progress gives -5. The foreground keeps its own height.
        foreground.GetComponent<RectTransform>().sizeDelta = new Vector2(background.GetComponent<RectTransform>().sizeDelta.x * progress - 5, foreground.GetComponent<RectTransform>().sizeDelta.y);

    }

    /// <summary>
    /// Plays the click sound and the closing animation; no task state changes.
    /// </summary>
    public void Close()
    {
        AudioManager.Instance.Play("click");
        this.GetComponent<UIPopAnimate>().PopEnd();
    }


    //==============================
    //任务类型
    //==============================
    private class TaskInfo
    {
        public string taskID;                     //任务ID
        public string nextTaskId;      //下一个任务id
        /// <summary>
        /// Target the live progress is compared with, e.g. minutes online or level reached.
        /// </summary>
        public double param;              //参数
        public int taskType;     //任务类型
        /// <summary>
        /// Filled by MakeTasksLink from nextTaskId; null at the end of a chain.
        /// </summary>
        public TaskInfo nextTaskInfo;  //下一个任务
        public bool hasGotReward;             //是否领取过奖励
        public TaskInfo(string taskID, string nextTaskId, double param, int taskType)
        {
            this.taskID = taskID;
            this.nextTaskId = nextTaskId;
            this.param = param;
            this.taskType = taskType;
        }
    }
}
