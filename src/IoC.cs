using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace SQLCon
{
	/// <summary>
	/// The single instances of the logger, the task runner and the file manager.
	/// </summary>
	static class IoC
	{
		public static ILogger Logger { get; } = new VBLogger();
		public static TaskManager Task { get; } = new TaskManager();
		public static IFileManager File { get; } = new FileManager();
	}

	class TaskManager
	{
		public Task Run(Action action)
		{
			return System.Threading.Tasks.Task.Run(action);
		}
	}

	static class AsyncAwaiter
	{
		private static readonly ConcurrentDictionary<string, SemaphoreSlim> semaphores = new ConcurrentDictionary<string, SemaphoreSlim>();

		/// <summary>
		/// Runs the task under one lock per key, so two tasks with the same key never overlap.
		/// </summary>
		public static async Task AwaitAsync(string key, Func<Task> task)
		{
			var semaphore = semaphores.GetOrAdd(key, _ => new SemaphoreSlim(1, 1));
			await semaphore.WaitAsync();
			try
			{
				await task();
			}
			finally
			{
				semaphore.Release();
			}
		}
	}
}
