using System;

/// <summary>
/// A calculation that ThreadManager runs on a worker thread. Cancelling only marks the job; the
/// caller drops a cancelled job's result.
/// </summary>
public abstract class ThreadedJob
{
    public DateTime start;
    private DateTime end;
    private volatile bool canceled;

    public bool IsCanceled
    {
        get { return canceled; }
    }

    public void cancel()
    {
        canceled = true;
    }

    protected abstract void ThreadFunction();

    protected abstract void OnFinished();

    /// <summary>
    /// Run time in milliseconds from start to the end of ThreadFunction; name is the label the
    /// caller sends it under.
    /// </summary>
    public double ThreadTime(string name)
    {
        return (end - start).TotalMilliseconds;
    }

    internal void Run()
    {
        start = DateTime.Now;
        ThreadFunction();
        end = DateTime.Now;
    }

    internal void Finish()
    {
        OnFinished();
    }
}
