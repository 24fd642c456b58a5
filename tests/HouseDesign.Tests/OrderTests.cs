/*
 * Saves, reopens and edits orders through the player against a Service, whose Orders folder the
 * tests read back as order-1.json and images. Scripts build a furnished plan with Furnish, save it
 * with Save, switch floors with Floor and dump the scene with Scene. Parts then cuts each dump
 * down to the lines that must survive a save and a reopen, so outputs from separate runs can be
 * compared. Other tests check the failure cases: an order the service lacks, a service already
 * disposed and a deleted floor.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace HouseDesign.Tests
{
    public class OrderTests
    {
        /// <summary>
        /// Static readonly initialisers run in textual order, so Sofa must stay above Furnish,
        /// which reads it; Hole is a constant and can sit anywhere.
        /// </summary>
        private static readonly string Sofa = Place("12", "1001", "4 3");
        /// <summary>
        /// DrawWall is pressed twice, then a closed 3 by 3 room is drawn from the origin and ended
        /// by two right clicks; its right wall shows up as Wall1 at (3, 0, 1.5).
        /// </summary>
        private const string Room3 = "ui UIRoot/Canvas/UIHuxing/Draw/DrawWall\nui UIRoot/Canvas/UIHuxing/Draw/DrawWall\n"
            + "world 0 0\nclick 0\nworld 3 0\nclick 0\nworld 3 3\nclick 0\nworld 0 3\nclick 0\nworld 0 0\nclick 0\nclick 1\nclick 1\n";
        /// <summary>
        /// Names the room at (4, 2), then adds a door at (4, 0), a column at (1, 1), the sofa, a
        /// 1455 floor finish with the JiaoCuoPu pattern, a square region cut and two holes. The
        /// hole at (5.98, 2) is then clicked and deleted.
        /// </summary>
        private static readonly string Furnish = "world 4 2\nclick 0\ntype UIRoot/Canvas/UIRoomPanel/Name 客厅\nui UIRoot/Canvas/UIRoomPanel/Confirm\nworld 4 2\nclick 0\n"
            + "uidown UIRoot/Canvas/UIHuxing/DoorWindow/door41\nwait\nworld 4 0\nup 0\nframes 2\n"
            + "uidown UIRoot/Canvas/UIHuxing/Structure/zhuzi\nworld 1 1\nup 0\nframes 3\n" + Sofa
            + "ui UIRoot/Canvas/ViewMode/3D\nframes 20\nui UIRoot/Canvas/YingZhuang/YingZhuang\nui UIRoot/Canvas/Catalogue/Categories/21\nwait\n"
            + "ui UIRoot/Canvas/Catalogue/Goods/1455\nwait\nframes 5\nwait\nworld 1 2.5\nclick 0\nwait\nframes 3\n"
            + "ui UIRoot/Canvas/YingZhuang/Patterns/JiaoCuoPu\nwait\nframes 5\nwait\nframes 5\nwait\nworld 4 2\nclick 0\nworld 1 2.5\nclick 0\nui UIRoot/Canvas/UICommTips/Edit\nframes 30\n"
            + "key R\nworld -0.5 -0.5\nclick 0\nworld 0.5 0.5\nclick 0\nclick 1\nui UIRoot/Canvas/EditorButton\nframes 20\n"
            + "ui UIRoot/Canvas/YingZhuang/YingZhuang\nui UIRoot/Canvas/ViewMode/2D/Pnl/pingmian\nframes 5\n" + Hole + "world 2.05 1.2\nup 0\nframes 3\n"
            + Hole + "world 5.98 2\nup 0\nframes 3\nworld 6 2\nclick 0\nkey Delete\nframes 2\n";
        private const string Hole = "uidown UIRoot/Canvas/UIHuxing/Structure/hole\n";
        /// <summary>
        /// Names the order Plan A, then saves it.
        /// </summary>
        private const string Save = "type UIRoot/Canvas/Order/Name Plan A\nui UIRoot/Canvas/Order/Save\nframes 3\nwait\nframes 3\n";
        /// <summary>
        /// Dumps the order label, the plan, the 3D root, the models, the columns and the wait
        /// panel.
        /// </summary>
        private const string Scene = "dump UIRoot/Canvas/Order/OrderNo\ndump UIRoot/Canvas/ImportObj\ndump ROOT\ndump Model\ndump JieGouParent\ndump UIRoot/Canvas/UIWaitFor\n";
        /// <summary>
        /// The {0} slot is the order id typed before Open; the long waits give the order time to
        /// load.
        /// </summary>
        private const string Open = "frames 20\nwait\ntype UIRoot/Canvas/Order/OrderID {0}\nui UIRoot/Canvas/Order/Open\nframes 3\nwait\nframes 10\nwait\nframes 10\n";

        private static string Place(string category, string goods, string at)
        {
            // Presses the goods, releases it, then clicks the world point given by at to place it.
            return "ui UIRoot/Canvas/Catalogue/Categories/" + category + "\nwait\nuidown UIRoot/Canvas/Catalogue/Goods/" + goods + "\nup 0\nwait\nworld " + at + "\nframes 2\nclick 0\nwait\nframes 2\n";
        }

        private static string Floor(int floor)
        {
            // Types a floor number and shows that floor, waiting long enough for the switch and
            // for its goods to load.
            return "type UIRoot/Canvas/Order/Floor " + floor + "\nui UIRoot/Canvas/Order/ShowFloor\nframes 3\nwait\nframes 70\nwait\nframes 5\nwait\nframes 5\nwait\n";
        }

        /// <summary>The room names, walls, door, column, floors, cut pieces, patterned finish and sofa of the scene, without the ids made at run time.</summary>
        private static string[] Parts(string output)
        {
            // Run-time ids of 32 hex digits become id, and sorting makes the comparison
            // independent of dump order.
            return output.Split('\n').Select(l => Regex.Replace(l.Trim(), "[0-9a-f]{32}", "id"))
                .Where(l => Regex.IsMatch(l, "^(Room\\d_Floor|Room\\dwall\\d|DW3001_id |zhuzi\\d|id&1001|- Text text=\"客厅\"|.*texture=130x130)"))
                .OrderBy(l => l).ToArray();
        }

        [Fact]
        public void ASavedOrderReopensAsItWasSavedAndItsFloorsComeBackAsLastShown()
        {
            using (var service = new Service())
            {
                // The first run furnishes floor 1 and saves, builds floor 2 with a room, a window
                // and goods 1002, then returns to floor 1 for the Scene dump and saves again.
                var saved = PlayerRun.Run(PlayerRun.House + "wait\n" + Furnish + Save + "dump UIRoot/Canvas/Tips\n" + Floor(2) + Room3
                    + "uidown UIRoot/Canvas/UIHuxing/DoorWindow/window51\nwait\nworld 1.5 0\nup 0\nframes 2\n" + Place("12", "1002", "1 1") + Floor(1) + Scene
                    + "ui UIRoot/Canvas/Order/Save\nframes 3\nwait\n", service);
                Assert.Contains("- Text text=\"保存成功\"", saved);
                Assert.Contains("- Text text=\"订单 1 楼层 1/2\"", saved);
                // The reopen shows floor 1, then floor 2, places 1005 on floor 2, and then shows
                // floor 1 and floor 2 again.
                var reopened = PlayerRun.Run(string.Format(Open, 1) + Scene + Floor(2) + "dump UIRoot/Canvas/Order/OrderNo\ndump ROOT\ndump Model\n"
                    + Place("14", "1005", "2 2") + Floor(1) + Scene + Floor(2) + "dump UIRoot/Canvas/Order/OrderNo\ndump Model\n", service);
                // Splitting on the floor label puts floor 1's dumps in chunks 1 and 3 and floor
                // 2's in chunks 2 and 4.
                var floors = Regex.Split(reopened, "楼层 [12]/2");
                Assert.Equal(Parts(saved), Parts(floors[1]));
                Assert.Equal(Parts(saved), Parts(floors[3]));
                // The 17 kept lines keep the two comparisons above from passing on two empty
                // lists.
                Assert.Equal(17, Parts(saved).Length);
                // Floor 1's pattern doesn't show on floor 2's Room0_Floor.
                Assert.DoesNotContain("texture=130x130", floors[2]);
                // Floor 2 holds its own room, the window DW3101_ and goods 1002, in that dump
                // order.
                Assert.Matches("(?s)Wall1 active layer=WallLayer tag=WALL pos=\\(3, 0, 1.5\\).*DW3101_.*&1002 active", floors[2]);
                // Both goods come back on floor 2, in the order their downloads end.
                Assert.Contains("&1002 active", floors[4]);
                Assert.Contains("&1005 active", floors[4]);
                // The hole deleted with the Delete key is not saved; the one kept opens its wall again.
                var order = JsonDocument.Parse(File.ReadAllText(Path.Combine(service.Orders, "order-1.json"))).RootElement;
                string detail = order.GetProperty("order_detail").GetString();
                // order_detail is a JSON string nested in the file and is parsed a second time;
                // the px of its single wallHole entry is checked as the string "2".
                Assert.Equal("2", Assert.Single(JsonDocument.Parse(detail).RootElement.GetProperty("FloorLayer1").GetProperty("wallHole").EnumerateArray()).GetProperty("px").GetString());
                // Back on floor 1 after the floor switches, the pattern keeps its 0.6 m tiles.
                Assert.Contains("\"stitchingIDs\":[\"4253\",\"4257\"],\"otherInfo\":[\"0\",\"0.6\",\"0.6\"", detail);
                // A cut region's edges keep their types (the outline's) through the reopen and the saves after it.
                Assert.Contains("{\"type\":\"outLine\",", detail);
                Assert.Matches("Room0wall3 [^\n]*\n *- MeshFilter vertices=8 ", reopened);
                // The reopened order keeps its name, so its saves reach the service: the bed placed after reopening is kept.
                Assert.Contains("1005|1|", order.GetProperty("buy_info").GetString());
                // The wait panel shown during the open is gone by the end of the run.
                Assert.Contains("dump: UIRoot/Canvas/UIWaitFor not found", reopened);
                Assert.DoesNotContain("Exception", saved + reopened);
            }
        }

        [Fact]
        public void ANewFloorStartsEmptyTheFirstComesBackAndADeletedFloorGoesAway()
        {
            using (var service = new Service())
            {
                // Floor 2 is shown before anything is drawn on it, so its ROOT dump finds nothing;
                // then it gets Room3 and a sofa.
                var output = PlayerRun.Run(PlayerRun.House + "wait\n" + Sofa + "type UIRoot/Canvas/Order/Name Plan A\n"
                    + "type UIRoot/Canvas/Order/Floor 2\nui UIRoot/Canvas/Order/ShowFloor\nframes 3\nwait\nframes 70\ndump ROOT\n"
                    + Room3 + Sofa
                    + "type UIRoot/Canvas/Order/Floor 1\nui UIRoot/Canvas/Order/ShowFloor\nframes 3\nwait\nframes 70\nwait\n" + Scene
                    + "type UIRoot/Canvas/Order/Floor 5\nui UIRoot/Canvas/Order/DelFloor\nframes 70\nwait\ndump UIRoot/Canvas/Order/OrderNo\n"
                    + "type UIRoot/Canvas/Order/Floor 1\nui UIRoot/Canvas/Order/DelFloor\nframes 5\nwait\ndump UIRoot/Canvas/Order/OrderNo\ndump ROOT/Draft2D\n", service);
                Assert.Contains("dump: ROOT not found", output);
                // Floor 5 isn't there: deleting it leaves the two floors.
                Assert.Equal(2, Regex.Matches(output, "- Text text=\"订单 1 楼层 1/2\"").Count);
                // Counts the Room lines in floor 1's dumps, all taken before the last OrderNo
                // dump.
                Assert.Equal(10, Parts(output.Substring(0, output.LastIndexOf("OrderNo"))).Count(l => l.StartsWith("Room")));
                // Only floor 1's Scene dumps Model, so one sofa appears although each floor has
                // one.
                Assert.Single(Regex.Matches(output, "&1001 active"));
                // The goods string holds both floors' sofas in one record: id|count|[{..},{..}].
                string buyInfo = JsonDocument.Parse(File.ReadAllText(Path.Combine(service.Orders, "order-1.json"))).RootElement.GetProperty("buy_info").GetString();
                Assert.Matches("^1001\\|2\\|\\[\\{[^{}]*\\},\\{[^{}]*\\}\\]$", buyInfo);
                Assert.Contains("\"FloorLayer\":\"FloorLayer1\"", buyInfo);
                Assert.Contains("\"FloorLayer\":\"FloorLayer2\"", buyInfo);
                // The dumps after floor 1 is deleted: one floor is left, and it is the former
                // floor 2, with Room3's Wall1.
                string deleted = output.Substring(output.LastIndexOf("OrderNo"));
                Assert.Contains("- Text text=\"订单 1 楼层 1/1\"", deleted);
                Assert.Contains("Wall1 active layer=WallLayer tag=WALL pos=(3, 0, 1.5)", deleted);
            }
        }

        [Fact]
        public void TheDoorsOfADeletedFloorDoNotComeBackOnTheFloorThatTakesItsNumber()
        {
            using (var service = new Service())
            {
                // The door goes on floor 1 at (4, 0) and floor 2 gets Room3; deleting floor 1
                // makes floor 2 the first.
                var output = PlayerRun.Run(PlayerRun.House + "wait\nuidown UIRoot/Canvas/UIHuxing/DoorWindow/door41\nwait\nworld 4 0\nup 0\nframes 2\n"
                    + "type UIRoot/Canvas/Order/Floor 2\nui UIRoot/Canvas/Order/ShowFloor\nframes 3\nwait\nframes 70\n" + Room3
                    + "type UIRoot/Canvas/Order/Floor 1\nui UIRoot/Canvas/Order/DelFloor\nframes 5\nwait\nframes 5\ndump ROOT\n", service);
                Assert.Contains("Wall1 active layer=WallLayer tag=WALL pos=(3, 0, 1.5)", output);
                // No door object DW3001_ appears on the renumbered floor.
                Assert.DoesNotContain("DW3001_", output);
            }
        }

        [Fact]
        public void AnOrderIsSavedAgainAfterAMinuteWhileModelsArePlacedIn3D()
        {
            using (var service = new Service())
            {
                // A third string of frames and waits is passed to Run. buy_info holds 1002, placed
                // in 3D after the only explicit Save, which is how the test detects the later
                // save.
                PlayerRun.Run(PlayerRun.House + "wait\n" + Sofa + Save + "ui UIRoot/Canvas/ViewMode/3D\nframes 20\n" + Place("12", "1002", "4 1"), service, "frames 2\nwait\nframes 3\n");
                string buyInfo = JsonDocument.Parse(File.ReadAllText(Path.Combine(service.Orders, "order-1.json"))).RootElement.GetProperty("buy_info").GetString();
                Assert.Contains("1002|1|", buyInfo);
            }
        }

        [Fact]
        public void AnOrderTheServiceDoesNotHaveClosesTheWaitPanelAndKeepsNoOrder()
        {
            using (var service = new Service())
            {
                // Order 7 was never saved to this service.
                var output = PlayerRun.Run(string.Format(Open, 7) + Scene, service);
                // The failed open reports code == 100, and the label shows no order number with
                // floor 1/1.
                Assert.Contains("code == 100", output);
                Assert.Contains("- Text text=\"订单  楼层 1/1\"", output);
                Assert.Contains("dump: UIRoot/Canvas/UIWaitFor not found", output);
            }
        }

        [Fact]
        public void WithTheServiceDownAnOpenClosesItsWaitPanelAndAFailedSaveSaysWhyAndKeepsTheDesign()
        {
            // Created and disposed at once, so this run works against a service that is already
            // down.
            var down = new Service();
            down.Dispose();
            var output = PlayerRun.Run(string.Format(Open, 1) + "dump UIRoot/Canvas/UIWaitFor\n" + PlayerRun.House + Save + "dump UIRoot/Canvas/Tips\nframes 70\n"
                + "key Escape\nframes 2\nui UIRoot/Canvas/UICommonTips/Func2\nframes 3\nwait\nframes 100\nui UIRoot/Canvas/Order/Open\nframes 3\nwait\nframes 100\ndump ROOT/Draft2D\n", down);
            Assert.Contains("dump: UIRoot/Canvas/UIWaitFor not found", output);
            // The Tips panel shown after the failed save carries a non-empty text.
            Assert.Matches("Tips active[^\n]*\n[^\n]*\n *- Text text=\"[^\"]+\"", output);
            // Neither save and quit nor opening an order drops the design its failed save didn't keep.
            Assert.Contains("Wall6 active layer=WallLayer tag=WALL pos=(2, 0, 2)", output);
        }

        [Fact]
        public void APictureIsUploadedEscapeClosesItsEnlargementThenSaveAndQuitSavesTheOrder()
        {
            using (var service = new Service())
            {
                // After a save, a picture is uploaded and opened large. The first Escape closes
                // the enlargement, the second brings up UICommonTips, and Func2 saves and quits.
                var output = PlayerRun.Run(PlayerRun.House + "wait\n" + Save + "ui UIRoot/Canvas/Pictures/Upload\nwait\nframes 2\ndump UIRoot/Canvas/Pictures/Status\n"
                    + "ui UIRoot/Canvas/Pictures/Picture\ndump UIRoot/Canvas/Pictures/BigTexture\nkey Escape\nframes 2\ndump UIRoot/Canvas/Pictures/BigTexture\n"
                    + "dump UIRoot/Canvas/UICommonTips\nkey Escape\nframes 2\nui UIRoot/Canvas/UICommonTips/Func2\nframes 3\nwait\nframes 100\ndump ROOT\n", service);
                Assert.Contains("- Text text=\"已上传 1\"", output);
                Assert.Contains("BigTexture active layer=UI tag=Untagged pos=(0, 0, -900)\n  - RawImage texture=752x530", output);
                Assert.Contains("BigTexture inactive", output);
                // No UICommonTips was open after the first Escape, because that Escape only closed
                // the enlargement.
                Assert.Contains("dump: UIRoot/Canvas/UICommonTips not found", output);
                // Two output lines end in the save message, one for Save and one for save and
                // quit.
                Assert.Equal(2, Regex.Matches(output, "保存成功\n").Count);
                // After the quit, ROOT no longer dumps as active.
                Assert.DoesNotContain("ROOT active", output);
                // The uploaded picture is stored as images/1.jpg under the Orders folder.
                Assert.True(File.Exists(Path.Combine(service.Orders, "images", "1.jpg")));
            }
        }
    }
}
