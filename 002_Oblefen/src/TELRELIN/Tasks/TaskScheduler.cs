/*
 * Keeps a list of game tasks ordered by priority and drives their lifecycle calls, skipping
 * released tasks. Release only sets a flag; released tasks are taken out of the list at the end of
 * LateUpdate, and their OnRelease runs then. Messages go two ways: SendMessage queues them and
 * they are delivered after that cleanup, while PostMessage delivers them at once. Awake must run
 * before any other method, because the list and the queue are created there and not in the
 * constructor.
 */
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Tasks.Base;

namespace TELRELIN.Tasks {
    public class TaskScheduler {
        public TaskScheduler(GameMainObject parent) {
            Parent = parent;
            NextTaskID = 1;
        }

        private delegate void UpdateFunc(Task task);
        /// <summary>
        /// This is only the starting capacity of the message queue. The queue still grows past 100
        /// messages.
        /// </summary>
        private const int taskCapacity = 100;
        /// <summary>
        /// Ids start at 1 and skip 0, because PostMessage treats a target id of 0 as "address by
        /// task type".
        /// </summary>
        private uint NextTaskID = 1;

        #region FrameWord
        #region Properties
        private LinkedList<Task> TaskPriorityList {
            get;
            set;
        }

        private Queue<Message> MessageQueue {
            get;
            set;
        }

        private GameMainObject Parent {
            get;
            set;
        }
        #endregion

        #region Behaviour
        public void Awake() {
            TaskPriorityList = new LinkedList<Task>();
            MessageQueue = new Queue<Message>(taskCapacity);
        }

        public void Start() {
            for (LinkedListNode<Task> next = TaskPriorityList.First; next != null; next = next.Next) {
                if (!next.Value.IsReleased) {
                    next.Value.Start();
                }
            }
        }

        public void FixedUpdate() {
            for (LinkedListNode<Task> next = TaskPriorityList.First; next != null; next = next.Next) {
                if (!next.Value.IsReleased) {
                    next.Value.FixedUpdate();
                }
            }
        }

        public void Update() {
            for (LinkedListNode<Task> next = TaskPriorityList.First; next != null; next = next.Next) {
                if (!next.Value.IsReleased) {
                    next.Value.Update();
                }
            }
        }

        /// <summary>
        /// The order is fixed: all LateUpdate calls run first, then released tasks are removed,
        /// then queued messages are delivered. So queued messages never reach a task released
        /// during this frame.
        /// </summary>
        public void LateUpdate() {
            for (LinkedListNode<Task> next = TaskPriorityList.First; next != null; next = next.Next) {
                if (!next.Value.IsReleased) {
                    next.Value.LateUpdate();
                }
            }

            // Remove Release or Expired Tasks
            RemoveFinishedOrExpiredTasks();

            // Send All Messages in Message Queue.
            while (MessageQueue.Count > 0) {
                // The loop checks Count on each pass, so a message queued by a handler during this
                // loop is also delivered in the same frame.
                PostMessage(MessageQueue.Dequeue());
            }
        }
        #endregion
        #endregion

        #region Task
        /// <summary>
        /// Gives the task the next id and inserts it before the first task whose Priority is
        /// strictly greater. Tasks with equal priority keep the order they were added in. For
        /// example, adding priority 3 to the list [1, 3, 5] gives [1, 3, new 3, 5].
        /// </summary>
        public uint AddTask( Task task ) {
            LinkedListNode<Task> next = TaskPriorityList.First;
            task.TaskId = NextTaskID;
            NextTaskID++;
            // When the id wraps past uint.MaxValue it lands on 0, and this step moves it to 1.
            if( NextTaskID == 0 ) {
                NextTaskID++;
            }

            while( next != null ) {
                if( next.Value.Priority > task.Priority ) {
                    TaskPriorityList.AddBefore( next, task );
                    task.OnAddTask();
                    return task.TaskId;
                }
                next = next.Next;
            }

            TaskPriorityList.AddLast( task );
            task.OnAddTask();
            return task.TaskId;
        }

        /// <summary>
        /// Only flags the matching tasks. No node is removed here, so walking the list while
        /// flagging is fine.
        /// </summary>
        public void ReleaseTask( TaskType type ) {
            for( LinkedListNode<Task> next = TaskPriorityList.First; next != null; next = next.Next ) {
                if( type == next.Value.TaskType ) {
                    ReleaseTask( next.Value );
                }
            }
        }

        public void ReleaseTask( uint taskId ) {
            Task task = GetTask( taskId );
            if( null != task ) {
                ReleaseTask( task );
            }
        }

        /// <summary>
        /// Flagged tasks are skipped by the lifecycle calls at once, but they stay in the list
        /// until RemoveFinishedOrExpiredTasks runs.
        /// </summary>
        public void ReleaseTask( Task task ) {
            task.IsReleased = true;
        }

        public void ReleaseAllTask() {
            for( LinkedListNode<Task> next = TaskPriorityList.First; next != null; next = next.Next ) {
                ReleaseTask( next.Value );
            }
        }

        private void RemoveFinishedOrExpiredTasks() {
            // Walks from the tail and reads Previous before Remove, so removing the current node
            // never breaks the walk.
            LinkedListNode<Task> next = TaskPriorityList.Last;
            while( next != null ) {
                LinkedListNode<Task> node;
                if( TryGetTask( next.Value, out node ) ) {
                    next = node.Previous;
                    if( node.Value.IsReleased ) {
                        node.Value.OnRelease();
                        TaskPriorityList.Remove( node );
                    }
                }
            }
        }

        public bool TryGetTask( Task pointer, out LinkedListNode<Task> task ) {
            task = TaskPriorityList.Find( pointer );
            return null != task;
        }
        #endregion

        #region Message
        // Send a message task to the target task type.
        public void SendMessage(TaskType targetTaskType, int messageID, object param) {
            MessageQueue.Enqueue(new Message(targetTaskType, messageID, param));
        }

        // Send a message task to the target task id.
        public void SendMessage(uint taskId, int messageID, object param) {
            MessageQueue.Enqueue(new Message(taskId, messageID, param));
        }

        // Send message to target task type right now.
        public object PostMessage(TaskType targetTaskType, int messageID, object param) {
            return PostMessage(new Message(targetTaskType, messageID, param));
        }

        // Send message to target task id right now.
        public object PostMessage(uint taskId, int messageID, object param) {
            return PostMessage(new Message(taskId, messageID, param));
        }

        /// <summary>
        /// With a nonzero target id, only the first task with that id handles the message, and its
        /// result is returned. With id 0, every task of the target type handles it, or every task
        /// when the type is 0. The result of the last handler is returned, or null if none handled
        /// it. Released tasks that are still in the list are not skipped here.
        /// </summary>
        public object PostMessage(Message msg) {
            object ret = null;
            for (LinkedListNode<Task> next = this.TaskPriorityList.First; next != null; next = next.Next) {
                if (msg.TargetTaskId == 0) {
                    if (((int)msg.TargetTaskType == 0) || (msg.TargetTaskType == next.Value.TaskType)) {
                        ret = next.Value.HandleMessage(msg);
                    }
                }
                else if (msg.TargetTaskId == next.Value.TaskId) {
                    return next.Value.HandleMessage(msg);
                }
            }
            return ret;
        }
        #endregion

        #region Query Task
        /// <summary>
        /// Only reports whether a task of this type is in the list. A released task that has not
        /// yet been removed still counts.
        /// </summary>
        public bool TryGetTask(TaskType targetTaskType) {
            for (LinkedListNode<Task> next = TaskPriorityList.First; next != null; next = next.Next) {
                if (targetTaskType == next.Value.TaskType) {
                    return true;
                }
            }
            return false;
        }

        public Task GetTask(uint taskId) {
            for (LinkedListNode<Task> next = TaskPriorityList.First; next != null; next = next.Next) {
                if (taskId == next.Value.TaskId) {
                    return next.Value;
                }
            }
            return null;
        }

        public Task GetTask(TaskType targetTaskType) {
            for (LinkedListNode<Task> next = TaskPriorityList.First; next != null; next = next.Next) {
                if (targetTaskType == next.Value.TaskType) {
                    return next.Value;
                }
            }
            return null;
        }
        #endregion
    }
}
