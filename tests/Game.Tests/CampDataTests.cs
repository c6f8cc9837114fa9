using Xunit;

namespace Game.Tests
{
    /// <summary>The camp's room table as the screens name its rooms: the main screen's power and water "+" open rooms 44 and 45.</summary>
    public class CampDataTests
    {
        private const string Top = "UIRoot/Back/UIMain/Main/Top";

        [Fact]
        public void ThePowerAndWaterButtonsOpenThePowerStationAndTheWaterWorks()
        {
            using (var run = new GameRun())
            {
                // Both scripts run in one GameRun, each from "tick 10" to its own "quit". The two
                // rooms are read from separate outputs.
                string power = run.Play("tick 10", "click " + Top + "/ElectrictyBag/addBtn", "tick 5", "tree UIRoot/Back/UIRoom/RoomBag", "quit");
                Assert.Contains("name \"发电站\"", power);
                string water = run.Play("tick 10", "click " + Top + "/waterBag/addBtn", "tick 5", "tree UIRoot/Back/UIRoom/RoomBag", "quit");
                Assert.Contains("name \"制水所\"", water);
            }
        }
    }
}
