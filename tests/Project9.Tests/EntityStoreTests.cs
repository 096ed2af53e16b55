using System;
using System.IO;
using Project9Entities.OperationalEntities;
using SQLite;
using Xunit;

namespace Project9.Tests
{
    public class EntityStoreTests
    {
        // The wall keeps its posts in the local database and updates them in place by id
        // (SQLiteDB.UpdateAllAsync of existing activities), which needs the entity's primary key.
        [Fact]
        public void WallPostIsStoredAndUpdatedInPlaceById()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            var conn = new SQLiteAsyncConnection(path);
            conn.CreateTableAsync<Activity2PersonClientModel>().Wait();
            var post = new Activity2PersonClientModel { Id = Guid.NewGuid(), RelevantDataTitle = "Meeting", LikesCount = 1 };
            conn.InsertAsync(post).Wait();

            post.LikesCount = 2;
            Assert.Equal(1, conn.UpdateAsync(post).Result);

            var rows = conn.Table<Activity2PersonClientModel>().ToListAsync().Result;
            Assert.Single(rows);
            Assert.Equal(2, rows[0].LikesCount);
            conn.CloseAsync().Wait();
            File.Delete(path);
        }
    }
}
