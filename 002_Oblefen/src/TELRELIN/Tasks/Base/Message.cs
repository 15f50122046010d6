namespace TELRELIN.Tasks.Base
{
    /// <summary>
    /// A message for TaskScheduler: a target task id of 0 addresses every task of TargetTaskType
    /// (type 0 reaches every task); any other id addresses that task alone.
    /// </summary>
    public class Message
    {
        public Message(TaskType targetTaskType, int id, object param)
        {
            TargetTaskType = targetTaskType;
            ID = id;
            Param = param;
        }

        public Message(uint targetTaskId, int id, object param)
        {
            TargetTaskId = targetTaskId;
            ID = id;
            Param = param;
        }

        public TaskType TargetTaskType { get; private set; }
        public uint TargetTaskId { get; private set; }
        public int ID { get; private set; }
        public object Param { get; private set; }
    }
}
