/*
 * Runs UIManager in the shared in-process game with a ProbeScreen that counts OnLoad calls and
 * records the first argument of each OnShow. Showing, hiding and then showing again checks four
 * things: the same instance comes back, it loads once, it gets each Show's argument, and it sits
 * under the High layer object. GetTranOpen's answer is checked after the hide and after the second
 * show.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's screen system (UIManager, UIBase), in-process: load once, show on its layer, hide.</summary>
    [Collection("InProcess")]
    public class UIManagerTests
    {
        public class ProbeScreen : UIBase
        {
            public int loads;
            public List<object> shows = new List<object>();
            public override UILayer Layer { get { return UILayer.High; } }
            protected override void OnLoad() { loads++; }
            /// <summary>
            /// Reading paramObjects[0] throws if a Show passes no arguments, so each Show here
            /// passes one.
            /// </summary>
            protected override void OnShow(params object[] paramObjects) { shows.Add(paramObjects[0]); }
        }

        [Fact]
        public void ShowLoadsOnceShowsOnItsLayerAndHideClosesIt()
        {
            ProbeScreen screen = UIManager.Show<ProbeScreen>(1);
            UIManager.Hide<ProbeScreen>();
            Assert.False(UIManager.GetTranOpen<ProbeScreen>());
            Assert.False(screen.gameObject.activeSelf);

            Assert.Same(screen, UIManager.Show<ProbeScreen>(2));
            Assert.Equal(1, screen.loads);
            Assert.Equal(new List<object> { 1, 2 }, screen.shows);
            Assert.Equal("High", screen.transform.parent.name);
            Assert.True(UIManager.GetTranOpen<ProbeScreen>());
        }
    }
}
