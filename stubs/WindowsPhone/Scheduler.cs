// Stand-in for the phone's scheduler (Microsoft.Phone.Scheduler): the app's periodic tasks, kept in a
// file of its isolated store, and the agent base class whose Run the phone host calls when a task
// comes due. The person can turn the app's background tasks off in the phone's settings
// (BACKGROUND_TASKS=off); Add then refuses.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text.Json;

namespace Microsoft.Phone.Scheduler
{
    public abstract class ScheduledTask
    {
        protected ScheduledTask(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Description { get; set; }
        public DateTime ExpirationTime { get; set; }
    }

    public sealed class PeriodicTask : ScheduledTask
    {
        public PeriodicTask(string name) : base(name)
        {
        }
    }

    public static class ScheduledActionService
    {
        private const string FileName = "ScheduledActions.json";

        /// <summary>
        /// Whether the phone's settings have turned the app's background tasks off.
        /// </summary>
        public static bool Disabled { get; set; } = Environment.GetEnvironmentVariable("BACKGROUND_TASKS") == "off";

        /// <summary>
        /// The registered tasks that have not expired.
        /// </summary>
        private static List<PeriodicTask> Load()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName))
                    return new List<PeriodicTask>();
                using (var stream = store.OpenFile(FileName, FileMode.Open))
                    return JsonSerializer.Deserialize<List<PeriodicTask>>(stream).Where(t => t.ExpirationTime > DateTime.Now).ToList();
            }
        }

        private static void Save(List<PeriodicTask> tasks)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(FileName, FileMode.Create))
                JsonSerializer.Serialize(stream, tasks);
        }

        /// <summary>
        /// Null for a task that is missing or has expired.
        /// </summary>
        public static ScheduledTask Find(string name)
        {
            return Load().Find(t => t.Name == name);
        }

        public static IEnumerable<T> GetActions<T>() where T : ScheduledTask
        {
            return Load().OfType<T>();
        }

        public static void Add(PeriodicTask task)
        {
            if (Disabled)
                throw new InvalidOperationException("Background tasks are turned off for this app in the phone's settings.");
            List<PeriodicTask> tasks = Load();
            if (tasks.Exists(t => t.Name == task.Name))
                throw new InvalidOperationException("A task named \"" + task.Name + "\" is already scheduled.");
            tasks.Add(task);
            Save(tasks);
        }

        public static void Remove(string name)
        {
            List<PeriodicTask> tasks = Load();
            tasks.RemoveAll(t => t.Name == name);
            Save(tasks);
        }

        /// <summary>
        /// Says when the phone would run the task's agent; the phone host's agent command runs it.
        /// </summary>
        public static void LaunchForTest(string name, TimeSpan delay)
        {
            Console.WriteLine("scheduler: \"" + name + "\" runs its agent in " + delay.TotalMinutes + " min (type agent)");
        }
    }

    public abstract class ScheduledTaskAgent
    {
        protected abstract void OnInvoke(ScheduledTask task);

        protected void NotifyComplete()
        {
            Console.WriteLine("agent: done");
        }

        /// <summary>
        /// Called by the phone host when the task comes due.
        /// </summary>
        public void Run(ScheduledTask task)
        {
            OnInvoke(task);
        }
    }
}
