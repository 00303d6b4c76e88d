/*
 * Tests run the plug-in's single action against the in-memory drawing and check what it leaves
 * there. The Draw helper records the ids already present, runs the action, catches any exception
 * and returns only the objects that were added. Drawing.Objects is static and is never cleared
 * between tests, so that snapshot keeps each test's results apart. The tests check the offered
 * type name, the points, colour and XData of the unioned solid for input A, the turn and shift
 * caused by slope, skew, north angle and z, and what remains when an input is missing or the
 * colour is unreadable.
 */
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    // One class, so the tests that share the stand-in drawing run one at a time.
    public class DrawMethodTests
    {
        /// <summary>
        /// This is fetched once and shared by every test, so each test calls the same action.
        /// </summary>
        static readonly (string[] Types, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> Draw) Method =
            ((MainFormWithIterface.IDrawMethod)new DrawMethod_FBT_Z_TS_N.DrawMethod_FBT_Z_TS_N()).DrawMethod();

        // Worked input A of shared/JOBS.md.
        static Dictionary<string, double> InputA() => new Dictionary<string, double>
        {
            ["GLH"] = 1, ["TSH"] = 0.2, ["GLL2"] = 5, ["TSL1"] = 2, ["TSL2"] = 3, ["TSL3"] = 4, ["TSW1"] = 1, ["TSW2"] = 2,
            ["TSW3"] = 1, ["W"] = 6, ["P"] = 0, ["a"] = 90, ["北偏角"] = 0, ["x"] = 100, ["y"] = 200, ["z"] = 0,
        };

        // Runs the action picked by type name and returns the objects it left in the drawing, and what
        // it threw, if anything.
        static List<DrawingObject> Draw(Dictionary<string, string> s, Dictionary<string, double> d, out Exception error)
        {
            // Ids keep counting up across tests because lastId is never reset, so this id snapshot
            // is what separates this run's objects from earlier ones.
            var before = Drawing.Objects.Keys.ToList();
            error = null;
            try
            {
                Method.Draw(s, d, new List<ulong>());
            }
            catch (Exception e)
            {
                error = e;
            }
            // Objects the action removes again, such as the parts BoolUnion merges, are not
            // returned, which is why a successful run yields just the union.
            return Drawing.Objects.Where(o => !before.Contains(o.Key)).Select(o => o.Value).ToList();
        }

        [Fact]
        public void OffersTheTypeAndDrawsInputA()
        {
            Assert.Equal(new[] { "FBT_Z_TS_N" }, Method.Types);
            var s = new Dictionary<string, string> { ["color"] = "red" };
            var d = InputA();

            var solid = Assert.Single(Draw(s, d, out var error));
            Assert.Null(error);

            Assert.Equal("union", solid.Kind);
            Assert.Equal(24, solid.Points.Count);
            // Point is a struct without its own Equals, so this compares X, Y and Z exactly.
            Assert.Equal(new Point(97, 197, -1), solid.Points[0]);
            // A precision of 9 rounds both values to nine decimals before comparing.
            Assert.Equal(97, solid.Points.Min(p => p.X), 9);
            Assert.Equal(99, solid.Points.Max(p => p.X), 9);
            Assert.Equal(197, solid.Points.Min(p => p.Y), 9);
            Assert.Equal(204, solid.Points.Max(p => p.Y), 9);
            Assert.Equal(-1.2, solid.Points.Min(p => p.Z), 9);
            Assert.Equal(-1, solid.Points.Max(p => p.Z), 9);
            Assert.Equal(((byte)255, (byte)0, (byte)0), solid.Color);
            // The expected XData is every text entry followed by every number in dictionary order,
            // with each number formatted by ToString in the current culture.
            var expected = s.Concat(d.Select(p => new KeyValuePair<string, string>(p.Key, p.Value.ToString())));
            Assert.Equal(expected, solid.XData);
        }

        [Fact]
        public void SkewSlopeAndNorthAngleTurnAndMoveTheSolid()
        {
            var d = InputA();
            d["P"] = 10;
            d["a"] = 60;
            d["北偏角"] = Math.PI / 2;
            d["z"] = 10;

            var first = Assert.Single(Draw(new Dictionary<string, string> { ["color"] = "#00FF00" }, d, out var error)).Points[0];
            Assert.Null(error);

            Assert.Equal(100, first.X, 6);
            Assert.Equal(194, first.Y, 6);
            // A precision of 6 allows for rounding error after the rotation by π/2.
            Assert.Equal(9.595388, first.Z, 6);
        }

        [Fact]
        public void MissingInputDrawsNothingAndBadColourLeavesTheSolidUncoloured()
        {
            var d = InputA();
            d.Remove("W");
            Assert.Empty(Draw(new Dictionary<string, string> { ["color"] = "red" }, d, out var missing));
            // When "W" is missing, the run ends in a KeyNotFoundException whose message names the
            // key, and nothing that was added stays in the drawing.
            Assert.IsType<KeyNotFoundException>(missing);
            Assert.Contains("W", missing.Message);

            var solid = Assert.Single(Draw(new Dictionary<string, string> { ["color"] = "not a colour" }, InputA(), out var refused));
            // An unreadable colour still throws, but the union solid stays in the drawing without
            // a colour.
            Assert.NotNull(refused);
            Assert.Equal("union", solid.Kind);
            Assert.Null(solid.Color);
            // The count is 17, made up of the one text entry "color" plus the 16 numbers of input
            // A.
            Assert.Equal(17, solid.XData.Count);
        }
    }
}
