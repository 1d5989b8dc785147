using System;
using Dravovel.Db;

namespace Dravovel.Tests
{
    /// <summary>
    /// Points the program at a test database on the local MariaDB and lays its schema anew once.
    /// </summary>
    public static class Database
    {
        private static readonly object Gate = new();
        private static bool created;

        public static DravovelDb Fresh()
        {
            lock (Gate)
            {
                if (!created)
                {
                    Environment.SetEnvironmentVariable("DRAVOVEL_DB",
                        Environment.GetEnvironmentVariable("DRAVOVEL_TEST_DB")
                        ?? "Server=localhost;Database=dravovel_tests;User=dravovel;Password=dravovel");
                    using var db = new DravovelDb();
                    db.Database.EnsureDeleted();
                    db.Database.EnsureCreated();
                    created = true;
                }
            }
            return new DravovelDb();
        }
    }
}
