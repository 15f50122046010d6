using System.Collections.Generic;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using Xunit;

namespace Oblefen.Tests
{
    // GData holds the scheduler in a static field; the tests that use it must not run side by side.
    [CollectionDefinition("GData", DisableParallelization = true)]
    public class GDataCollection
    {
    }

    [Collection("GData")]
    public class TaskSchedulerTests
    {
        private class RecordingTask : Task
        {
            private readonly string m_Name;
            private readonly List<string> m_Log;

            public RecordingTask(TaskType type, int priority, string name, List<string> log) : base(type, priority)
            {
                m_Name = name;
                m_Log = log;
            }

            public override void Update() { m_Log.Add(m_Name + ".Update"); }
            public override void OnRelease() { m_Log.Add(m_Name + ".OnRelease"); }

            public override object HandleMessage(Message msg)
            {
                m_Log.Add(m_Name + ".Handle" + msg.ID);
                return m_Name;
            }
        }

        [Fact]
        public void FramesReachTasksInPriorityOrderAndMessagesAndReleaseFollowTheFrame()
        {
            List<string> log = new List<string>();
            GData.taskScheduler = new TaskScheduler(null);
            GData.taskScheduler.Awake();

            // Added high number first: the lower Priority still runs first.
            RecordingTask late = new RecordingTask(TaskType.MainTask, 60, "late", log);
            RecordingTask early = new RecordingTask(TaskType.TitleTask, 10, "early", log);
            GData.AddTask(late);
            GData.AddTask(early);

            GData.taskScheduler.Update();
            Assert.Equal(new[] { "early.Update", "late.Update" }, log);

            // A sent message waits for LateUpdate; a posted one is handled at once and answers.
            log.Clear();
            GData.SendMessage(TaskType.MainTask, 7, null);
            GData.taskScheduler.Update();
            Assert.DoesNotContain("late.Handle7", log);
            GData.taskScheduler.LateUpdate();
            Assert.Equal("late.Handle7", log[log.Count - 1]);

            log.Clear();
            Assert.Equal("early", GData.PostMessage(TaskType.TitleTask, 8, null));
            Assert.Equal(new[] { "early.Handle8" }, log);

            // A released task gets OnRelease at the end of the frame and is gone after it.
            log.Clear();
            GData.ReleaseTask(TaskType.TitleTask);
            GData.taskScheduler.Update();
            Assert.Equal(new[] { "late.Update" }, log);
            GData.taskScheduler.LateUpdate();
            Assert.Contains("early.OnRelease", log);
            Assert.Null(GData.GetTask(TaskType.TitleTask));
            Assert.Same(late, GData.GetTask(TaskType.MainTask));
        }
    }
}
