/*
 * Checks how Manager turns winning chances into text, and that ThreadManager moves an OddsJob from
 * jobs to finishedJobs: with results when it is left to run, or marked cancelled after CancelAll.
 */
using System.Threading;
using chanceCalc;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        [Fact]
        public void WinTextShowsWholePartAndOneDecimal()
        {
            // makePlayerText takes a fraction and makePlayerText2 a percentage. The first rounds
            // (1/6 gives 16,7) and the second cuts off (45.57 gives 45,5); 100 gets no decimal.
            Assert.Equal("12,6", Manager.makePlayerText(0.126));
            Assert.Equal("16,7", Manager.makePlayerText(1.0 / 6));
            Assert.Equal("100", Manager.makePlayerText(1.0));
            Assert.Equal("23,9", Manager.makePlayerText2(23.94));
            Assert.Equal("45,5", Manager.makePlayerText2(45.57));
            Assert.Equal("100", Manager.makePlayerText2(100));
        }

        static ThreadedJob WaitFinished(string key)
        {
            // Polls at most 200 times 50 ms, about 10 s. A job that never finishes then fails at
            // the indexer below, and removeJob clears a finished one before the next test.
            for (int i = 0; i < 200 && !ThreadManager.finishedJobs.ContainsKey(key); i++)
                Thread.Sleep(50);
            Assert.False(ThreadManager.jobs.ContainsKey(key));
            ThreadedJob job = ThreadManager.finishedJobs[key];
            ThreadManager.removeJob(key);
            return job;
        }

        [Fact]
        public void OddsJobReachesFinishedJobsWithResultOrMarkedCancelled()
        {
            string key = ThreadManager.addJob(new OddsJob(new[] { "ah as", "kd kc" }, "2c 7d 9h"));
            var done = (OddsJob)WaitFinished(key);
            Assert.False(done.IsCanceled);
            Assert.Equal(2, done.OutData.GetLength(1));
            Assert.True(done.OutData[0, 0] > 0.9 && done.OutData[0, 0] + done.OutData[0, 1] + done.OutData[1, 0] > 0.99);
            Assert.True(done.ThreadTime("NormalOdds") >= 0);

            key = ThreadManager.addJob(new OddsJob(new[] { "ah as", "kd kc" }, ""));
            ThreadManager.CancelAll();
            Assert.True(WaitFinished(key).IsCanceled);
        }
    }
}
