/*
 * Holds the abstract task base, its TaskType categories and a parameterless delegate; every hook
 * is empty, so subclasses override only what they need.
 */
using UnityEngine;

namespace TELRELIN.Tasks.Base
{
    public delegate void Indelegate();
    public enum TaskType
    {
        Broadcast,
        BackgroundTask,
        CharacterTask,
        NetworkTask,
        FieldTask,
        BattleTask,
        PlayerTask,
        FadeTask,
        SyntheticTask,
        DummyFieldTask,
        EffectTask,
        DummyTitleTask,
        ATBBattleTask,
        TitleTask,
        MainTask,
        C2BTask,
        ExampleTask,
    }

    /// <summary>
    /// A unit of game logic run by TaskScheduler: each frame's phases reach the tasks in priority
    /// order, and messages reach HandleMessage.
    /// </summary>
    public abstract class Task
    {
        /// <summary>
        /// Type and priority are set only here, since their setters are private.
        /// </summary>
        protected Task(TaskType taskType, int priority)
        {
            TaskType = taskType;
            Priority = priority;
        }

        /// <summary>
        /// TaskId starts at zero; callers assign it.
        /// </summary>
        public uint TaskId { get; set; }
        public TaskType TaskType { get; private set; }
        public int Priority { get; private set; }
        /// <summary>
        /// Only stored here; nothing in this class reads or sets it.
        /// </summary>
        public bool IsReleased { get; set; }

        public virtual void Start() { }
        public virtual void Update() { }
        public virtual void FixedUpdate() { }
        public virtual void LateUpdate() { }
        /// <summary>
        /// Unhandled messages return null by default.
        /// </summary>
        public virtual object HandleMessage(Message msg) { return null; }
        public virtual void OnAddTask() { }
        public virtual void OnRelease() { }
    }
}
