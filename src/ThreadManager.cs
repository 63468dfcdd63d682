using System.Collections.Concurrent;
using System.Threading;

/// <summary>
/// Starts odds jobs on worker threads. A job is in jobs while it runs; once ThreadFunction
/// returns it enters finishedJobs, then leaves jobs, then OnFinished runs.
/// </summary>
public static class ThreadManager
{
    public static readonly JobTable finishedJobs = new JobTable(null);
    public static readonly JobTable jobs = new JobTable(finishedJobs);
    private static int lastKey;

    public static string addJob(ThreadedJob job)
    {
        string key = Interlocked.Increment(ref lastKey).ToString();
        jobs.table[key] = job;
        new Thread(() =>
        {
            job.Run();
            finishedJobs.table[key] = job;
            jobs.table.TryRemove(key, out _);
            job.Finish();
        }) { IsBackground = true }.Start();
        return key;
    }

    public static void removeJob(string key)
    {
        jobs.table.TryRemove(key, out _);
        finishedJobs.table.TryRemove(key, out _);
    }

    public static void CancelAll()
    {
        foreach (ThreadedJob job in jobs.table.Values)
            job.cancel();
    }
}

/// <summary>
/// Key to job, read on the main thread while a worker writes it. A job that left this table
/// between ContainsKey and the indexer is found in the table it moved on to.
/// </summary>
public class JobTable
{
    internal readonly ConcurrentDictionary<string, ThreadedJob> table = new ConcurrentDictionary<string, ThreadedJob>();
    private readonly JobTable movesTo;

    internal JobTable(JobTable movesTo)
    {
        this.movesTo = movesTo;
    }

    public int Count
    {
        get { return table.Count; }
    }

    public bool ContainsKey(string key)
    {
        return table.ContainsKey(key);
    }

    public ThreadedJob this[string key]
    {
        get
        {
            ThreadedJob job;
            return table.TryGetValue(key, out job) || movesTo == null ? job : movesTo[key];
        }
    }
}
