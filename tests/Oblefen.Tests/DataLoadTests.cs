using UnityEngine;
using Xunit;

namespace Oblefen.Tests
{
    [Collection("GData")]
    public class DataLoadTests
    {
        // A window is loaded by name the way every window of the game is: from Resources, cloned,
        // run through its activation once and handed back inactive with its Inspector fields set.
        [Fact]
        public void LoadObjectGivesAnInactiveAlertWndWithItsButtonAndText()
        {
            PlayerLoopStandIn.Reset();
            DataLoadManager loader = new GameObject("GameMainObject").AddComponent<DataLoadManager>();

            GameObject wnd = loader.LoadObject("AlertWnd", "ResGUI/CommonWnd/");

            Assert.True(wnd != null);
            Assert.False(wnd.activeSelf);
            AlertWnd alert = wnd.GetComponent<AlertWnd>();
            Assert.True(alert != null);
            Assert.True(alert.m_OK != null);
            Assert.True(alert.m_Text != null);
            // The clone's own button, not the loaded asset's.
            Assert.Same(wnd.transform, alert.m_OK.transform.parent);
            PlayerLoopStandIn.Reset();
        }
    }
}
