using System;

namespace LANRIDOR
{
    /// <summary>
    /// A task to do count times.
    /// </summary>
    [Serializable]
    public class Mission
    {
        public TaskType task;
        public int count = 1;
        public int progress;

        /// <summary>
        /// In mission mode, counts for the current mission when its task matches, and completes it at
        /// its count.
        /// </summary>
        public static void Progress(TaskType task, int amount)
        {
            var manager = MissionManager.Instance;
            var mission = manager.Current;
            if (!manager.missionMode || mission.task != task || mission.progress >= mission.count)
            {
                return;
            }
            mission.progress += amount;
            if (mission.progress >= mission.count)
            {
                GameManager.Instance.ShowInfo("Mission complete: " + task);
            }
        }
    }
}
