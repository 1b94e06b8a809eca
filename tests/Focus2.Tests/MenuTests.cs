using System;
using UnityEngine;
using Xunit;

namespace Focus2.Tests
{
    /// <summary>Jobs 1-4, 20, 21: login, terms consent, title menu, difficulty select, error screen, transitions.</summary>
    public class MenuTests : GameTest
    {
        [Fact]
        public void FirstRunCreatesThePlayerAndTheNextRunKeepsIt()
        {
            Play("wait 3", "screen");
            Assert.Contains("[audio] load bank SE", Output);
            Assert.Contains("[scene] loaded title", Output);
            Assert.Contains("[screen] PlayerId \"PlayerID:1\"", Output);
            Restart();
            Play("wait 3", "screen");
            Assert.DoesNotContain("PlayerID:2", Output);
        }
    }
}
