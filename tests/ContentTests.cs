using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace ChopperStorm.Tests
{
    public class ContentTests
    {
        /// <summary>
        /// Every asset in assets.txt (name and type) was loaded by the game's own Load methods as
        /// the started game ran them.
        /// </summary>
        [Fact]
        public void TheGameLoadsEveryAsset()
        {
            string[][] expected = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "assets.txt"))
                .Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Split('\t')).ToArray();

            Dictionary<string, object> loaded = GameHost.Get(() => (Dictionary<string, object>)GameHost.Game.Content.GetType()
                .GetProperty("LoadedAssets", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameHost.Game.Content));

            Assert.Equal(81, expected.Length);
            foreach (string[] asset in expected)
            {
                Assert.True(loaded.ContainsKey(asset[0]), asset[0] + " was not loaded");
                Assert.Equal(asset[1], loaded[asset[0]].GetType().Name);
            }
        }
    }
}
