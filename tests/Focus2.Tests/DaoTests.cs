/*
 * Checks that the DAO factory turns a type name plus either a list or a string-keyed dictionary of
 * entry dictionaries into the matching DAO. It also checks that an entry rebuilt from its own
 * ToDict output gives the same dictionary, and that an unknown name throws in both forms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Jalraren.Dao;
using Xunit;

namespace Focus2.Tests
{
    /// <summary>The game's DAO factory builds its three DAOs from list or dictionary data.</summary>
    public class DaoTests
    {
        [Fact]
        public void FactoryBuildsEachDaoFromListOrDictionaryAndEntriesRoundTrip()
        {
            var factory = new Focus2DaoFactory();

            // 出荷するマスタデータ(リスト形式)
            var master = (IList)MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Master", "FormationMaster.json")));
            var formation = (FormationMaster)factory.CreateDao("FormationMaster", master);
            Assert.Equal(master.Count, formation.Entries.Count);
            var first = formation.Entries[0];
            // Rebuilding an entry from ToDict and comparing the two dictionaries checks that every
            // field written out is read back unchanged.
            var again = new FormationMasterEntry(first.ToDict());
            Assert.Equal(first.ToDict(), again.ToDict());
            Assert.True(first.MoveSpeed > 0);

            // ディクショナリ形式
            var info = (UserInfoData)factory.CreateDao("UserInfoData", new Dictionary<string, object> { { "0", new Dictionary<string, object> { { "BestScore", 1234L } } } });
            Assert.Equal(1234u, info.Entries[0].BestScore);

            var scores = (UserHiScore)factory.CreateDao("UserHiScore", new List<object> { new Dictionary<string, object> { { "Rank", 1L }, { "Score", 900L } } });
            // The key "a" only groups the entry: it still lands at index 0 of the new DAO.
            var copy = (UserHiScore)factory.CreateDao("UserHiScore", new Dictionary<string, object> { { "a", scores.Entries[0].ToDict() } });
            Assert.Equal(1u, copy.Entries[0].Rank);
            Assert.Equal(900u, copy.Entries[0].Score);

            Assert.Throws<Exception>(() => factory.CreateDao("Unknown", new List<object>()));
            Assert.Throws<Exception>(() => factory.CreateDao("Unknown", new Dictionary<string, object>()));
        }
    }
}
