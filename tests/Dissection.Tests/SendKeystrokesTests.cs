/*
 * Checks that SendKeystrokesActivity.GetDefaultMarker gives every SpecialKey except None a
 * non-empty marker that no other key shares, and gives None null.
 */
using System;
using System.Linq;
using BelveNex.Plugins.Dissection.Activities.Input;
using Xunit;

namespace Dissection.Tests
{
    public class SendKeystrokesTests
    {
        [Fact]
        public void EverySpecialKeyButNoneHasItsOwnMarker()
        {
            var keys = Enum.GetValues<SpecialKey>().Where(k => k != SpecialKey.None).ToList();
            var markers = keys.Select(SendKeystrokesActivity.GetDefaultMarker).ToList();

            Assert.All(markers, m => Assert.False(string.IsNullOrEmpty(m)));
            Assert.Equal(keys.Count, markers.Distinct().Count());
            Assert.Null(SendKeystrokesActivity.GetDefaultMarker(SpecialKey.None));
        }
    }
}
