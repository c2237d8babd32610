/*
 * Checks the log store reached through InfMediator.Instance.Repository. WriteLog records a message
 * under the id of User.Current. GetLogCount and GetLogs filter by a time window, and GetLogs pages
 * the rows in time order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Infrastructure;
using Infrastructure.Models;
using Xunit;

namespace Tests.Infrastructure
{
    public class LogRepositoryTests
    {
        public LogRepositoryTests()
        {
            TestDatabase.Prepare();
        }

        [Fact]
        public async Task WriteLogStoresTheMessageWithTheLoggedInUser()
        {
            // User.Current is static state. WriteLog reads it to fill the log's UserId, which is
            // why 5 is expected below.
            Module.People.Models.User.Current = new Module.People.Models.User { UserId = 5 };
            // A one-second margin on each side keeps the stored row inside the queried window.
            var from = DateTime.Now.AddSeconds(-1);
            // The shell waits for this task before it exits, so once waited the row is stored.
            await InfUtility.WriteLog("logged in", true);

            var log = InfMediator.Instance.Repository.GetLogs(from, DateTime.Now.AddSeconds(1), 0, 100).FirstOrDefault(l => l.Content == "logged in");
            Assert.NotNull(log);
            Assert.Equal(5, log.UserId);
            // A true result is stored as 1.
            Assert.Equal(1, log.OperateResult);
        }

        [Fact]
        public void LogsAreCountedAndPagedInTimeOrderWithinTheDates()
        {
            var repository = InfMediator.Instance.Repository;
            // A fixed date far in the past keeps these rows apart from the logs other tests write
            // at the current time.
            var day = new DateTime(2001, 2, 3);
            repository.InsertLog(new Log { Content = "second", OperateTime = day.AddHours(9), UserId = 7, OperateResult = 1 });
            // "first" is inserted after "second" but is earlier in time, so the order checked
            // below comes from OperateTime, not from insertion order.
            repository.InsertLog(new Log { Content = "first", OperateTime = day.AddHours(8), UserId = 7, OperateResult = 0 });
            repository.InsertLog(new Log { Content = "next day", OperateTime = day.AddDays(1).AddHours(1), UserId = 7, OperateResult = 1 });
            var end = day.Add(new TimeSpan(23, 59, 59));

            Assert.Equal(2, repository.GetLogCount(day, end));
            // The last two arguments act as a row offset and a count. (0, 1) gives "first"; (1,
            // 10) gives only "second", because the next-day row lies past end.
            var first = repository.GetLogs(day, end, 0, 1).Single();
            Assert.Equal("first", first.Content);
            Assert.Equal(day.AddHours(8), first.OperateTime);
            Assert.Equal(0, first.OperateResult);
            Assert.Equal(new[] { "second" }, repository.GetLogs(day, end, 1, 10).Select(l => l.Content));
            // Widening the window to two days brings in the next-day row: 3 in all.
            Assert.Equal(3, repository.GetLogCount(day, day.AddDays(2)));
        }
    }
}
