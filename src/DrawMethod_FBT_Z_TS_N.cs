/*
 * Builds a sloped, three-part floor slab as one solid from the numeric parameters in d, then
 * places, tags and colours it. The returned action first works out the edge positions. It then
 * draws six closed four-point profiles in planes of constant Y, lofts them in pairs into three
 * boards, unions the boards and deletes the profiles. The slab is then rotated about Z, moved to
 * (x, y, z), given every entry of s and d as XData, and coloured from s["color"]. The steps must
 * run in this order because each one uses the object ids made by the step before.
 */
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI.WebControls;

namespace DrawMethod_FBT_Z_TS_N
{
    /// <summary>
    /// Provides one drawing routine through the IDrawMethod interface and keeps no state between
    /// calls.
    /// </summary>
    public class DrawMethod_FBT_Z_TS_N : MainFormWithIterface.IDrawMethod
    {
        /// <summary>
        /// Returns a one-element name array paired with the drawing action. The action reads every
        /// d key before it draws anything, so a missing parameter name throws KeyNotFoundException
        /// before any object is created.
        /// </summary>
        public (string[], Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>) DrawMethod()
        {
            return (new string[] { "FBT_Z_TS_N" }, (s, d, tempIds) =>
            {

                double GLH = d["GLH"];
                double TSH = d["TSH"];
                double GLL2 = d["GLL2"];
                double TSL1 = d["TSL1"];
                double TSL2 = d["TSL2"];
                double TSL3 = d["TSL3"];
                double TSW1 = d["TSW1"];
                double TSW2 = d["TSW2"];
                double TSW3 = d["TSW3"];
                double W = d["W"];
                // P and a arrive in degrees and are turned into radians here, because every later
                // Sin, Tan and Cos call needs radians.
                double P = d["P"] * Math.PI / 180;
                double Angle = d["a"] * Math.PI / 180;
                double GH = GLH + TSH;//桁架高度+托梁层梁高度=GH

                //floor板宽度
                double FW1 = TSW1 / Math.Sin(Angle);
                // Dividing a width by sin(Angle) gives its length along the skewed edge. At a = 90
                // the widths pass through unchanged; at a = 45 a width of 100 becomes about 141.4.
                double FW2 = TSW2 / Math.Sin(Angle);
                double FW3 = TSW3 / Math.Sin(Angle);
                //桁架下弦端头的y1坐标
                double y11 = FW1 + FW2 + ((GLL2 - TSL1) * Math.Tan(Math.PI / 2 - Angle));
                // Each y1k equals FW1 + FW2 minus the profile's Y coordinate times cot(Angle), so
                // the board edge shifts as Y grows. Example with a = 45 and FW1 = FW2 = 141.4: at
                // Y = 0 the value is 282.8, and at Y = 500 it is -217.2.
                double y12 = FW1 + FW2 - (TSL1 + TSL2 - GLL2) * Math.Tan(Math.PI / 2 - Angle);
                double y13 = FW1 + FW2 - (TSL1 + TSL2 + TSL3 - GLL2) * Math.Tan(Math.PI / 2 - Angle);
                //托梁端头的y2坐标
                double y21 = W / Math.Sin(Angle) + (GLL2 - TSL1) * Math.Tan(Math.PI / 2 - Angle);
                // The y2k values follow the same rule, starting from W / sin(Angle). Only the
                // difference y1k − y2k enters the top heights, and that difference is the same in
                // all three Y planes.
                double y22 = W / Math.Sin(Angle) - (TSL1 + TSL2 - GLL2) * Math.Tan(Math.PI / 2 - Angle);
                double y23 = W / Math.Sin(Angle) - (TSL1 + TSL2 + TSL3 - GLL2) * Math.Tan(Math.PI / 2 - Angle);
                // All six yaw values equal P, so every profile's top edge has the same slope.
                double yaw1 = P;
                double yaw2 = P;
                double yaw3 = P;
                double yaw4 = P;
                double yaw5 = P;
                double yaw6 = P;
                double x = d["x"];
                double y = d["y"];
                double z = d["z"];
                // With a = 90 the rotation is just d["北偏角"]; unlike P and a, that value is not
                // converted from degrees here.
                double angle = d["北偏角"] + Angle - Math.PI / 2;

                // Each profile is a rectangle in the XZ plane at a fixed Y. Its bottom is at -(GLH
                // + TSH), and its top is at -GLH/cos(P) + (X + y2k)·tan(P) for the point's X. With
                // P = 0 the top is -GLH and the profile is TSH tall.
                Mrx.Plugin.Point[] point6 = new Mrx.Plugin.Point[]
                  {
                         new Mrx.Plugin.Point(-y11, -(GLL2 - TSL1),-GLH/Math.Cos(yaw1)-(y11-y21)*Math.Tan(yaw1)),
                         new Mrx.Plugin.Point(-y11, -(GLL2-TSL1),-(GLH + TSH)),
                         new Mrx.Plugin.Point(-y11+FW2, -(GLL2-TSL1),-(GLH + TSH)),
                         new Mrx.Plugin.Point(-y11+FW2, -(GLL2-TSL1),-GLH/Math.Cos(yaw1)-(y11-FW2-y21)*Math.Tan(yaw1)),
                };

                ulong tempid33 = CCreateObject.CreatePline(ref point6[0], point6.Length, true);

                Mrx.Plugin.Point[] point7 = new Mrx.Plugin.Point[]
                {
                   new Mrx.Plugin.Point(-y12, TSL1+TSL2-GLL2, -GLH/Math.Cos(yaw2)-(y12-y22)*Math.Tan(yaw2)),
                   new Mrx.Plugin.Point(-y12, TSL1+TSL2-GLL2, -(GLH + TSH)),
                   new Mrx.Plugin.Point(-y12+FW2, TSL1+TSL2-GLL2, -(GLH + TSH)),
                   new Mrx.Plugin.Point(-y12+FW2, TSL1+TSL2-GLL2, -GLH/Math.Cos(yaw2)-(y12-FW2-y22)*Math.Tan(yaw2)),
                };

                ulong tempid34 = CCreateObject.CreatePline(ref point7[0], point7.Length, true);


                // Lies in the same plane as point7 but is FW3 wide; it starts the second board,
                // which is lofted toward point8 over the TSL3 span.
                Mrx.Plugin.Point[] point70 = new Mrx.Plugin.Point[]
                {
                   new Mrx.Plugin.Point(-y12, TSL1+TSL2-GLL2, -GLH/Math.Cos(yaw3)-(y12-y22)*Math.Tan(yaw3)),
                   new Mrx.Plugin.Point(-y12, TSL1+TSL2-GLL2, -(GLH + TSH)),
                   new Mrx.Plugin.Point(-y12+FW3, TSL1+TSL2-GLL2, -(GLH + TSH)),
                    new Mrx.Plugin.Point(-y12+FW3, TSL1+TSL2-GLL2, -GLH/Math.Cos(yaw3)-(y12-FW3-y22)*Math.Tan(yaw3)),
                };

                ulong tempid340 = CCreateObject.CreatePline(ref point70[0], point70.Length, true);

                Mrx.Plugin.Point[] point8 = new Mrx.Plugin.Point[]
                {
                   new Mrx.Plugin.Point(-y13, TSL1+TSL2+TSL3-GLL2,-GLH/Math.Cos(yaw4)-(y13-y23)*Math.Tan(yaw4)),
                   new Mrx.Plugin.Point(-y13, TSL1+TSL2+TSL3-GLL2, -(GLH + TSH)),
                   new Mrx.Plugin.Point(-y13+FW3, TSL1+TSL2+TSL3-GLL2, -(GLH + TSH)),
                   new Mrx.Plugin.Point(-y13+FW3, TSL1+TSL2+TSL3-GLL2, -GLH/Math.Cos(yaw4)-(y13-FW3-y23)*Math.Tan(yaw4)),
                };

                ulong tempid35 = CCreateObject.CreatePline(ref point8[0], point8.Length, true);


                // This pair is FW3 wide but ends at -y1k + FW2, flush with the right edge of the
                // FW2 profiles, while point70 and point8 start at the left edge -y1k.
                Mrx.Plugin.Point[] point9 = new Mrx.Plugin.Point[]
                {
                   new Mrx.Plugin.Point(-y12+FW2-FW3, TSL1+TSL2-GLL2,-  GLH/Math.Cos(yaw5)-(y12-FW2+FW3-y22)*Math.Tan(yaw5)),
                   new Mrx.Plugin.Point(-y12+FW2-FW3, TSL1+TSL2-GLL2,  -(GLH + TSH)),
                   new Mrx.Plugin.Point(-y12+FW2, TSL1+TSL2-GLL2,  -(GLH + TSH)),
                   new Mrx.Plugin.Point(-y12+FW2, TSL1+TSL2-GLL2,-  GLH/Math.Cos(yaw5)-(y12-FW2-y22)*Math.Tan(yaw5)),
                };

                ulong tempid36 = CCreateObject.CreatePline(ref point9[0], point9.Length, true);

                Mrx.Plugin.Point[] point10 = new Mrx.Plugin.Point[]
                {
                     new Mrx.Plugin.Point(-y13+FW2-FW3, TSL1+TSL2+TSL3-GLL2, -GLH/Math.Cos(yaw6)-(y13-FW2+FW3-y23)*Math.Tan(yaw6)),
                     new Mrx.Plugin.Point(-y13+FW2-FW3, TSL1+TSL2+TSL3-GLL2, -(GLH + TSH)),
                     new Mrx.Plugin.Point(-y13+FW2, TSL1+TSL2+TSL3-GLL2, -(GLH + TSH)),
                     new Mrx.Plugin.Point(-y13+FW2, TSL1+TSL2+TSL3-GLL2, -GLH/Math.Cos(yaw6)-(y13-FW2-y23)*Math.Tan(yaw6)),
                };

                ulong tempid37 = CCreateObject.CreatePline(ref point10[0], point10.Length, true);



                // Board1 spans Y from TSL1 − GLL2 to TSL1 + TSL2 − GLL2; board2 and board3 both
                // span the next TSL3 length, one at each side.
                ulong[] loftInfo = new ulong[] { tempid33, tempid34 };
                ulong[] loftInfo2 = new ulong[] { tempid340, tempid35 };
                ulong[] loftInfo3 = new ulong[] { tempid36, tempid37 };
                var board1 = CCreateObject.LoftSolid(ref loftInfo[0], loftInfo.Length);
                var board2 = CCreateObject.LoftSolid(ref loftInfo2[0], loftInfo2.Length);
                var board3 = CCreateObject.LoftSolid(ref loftInfo3[0], loftInfo3.Length);
                ulong[] boards = new ulong[] { board1, board2, board3 };
                // The union needs all three boards, so every loft must come before it; only
                // the slab is kept after this.
                var slab = CCreateObject.BoolUnion(ref boards[0], boards.Length);

                // The profiles are deleted only after lofting, since LoftSolid reads them; once
                // the union exists they are no longer needed.
                CCreateObject.ObjectDelete(tempid33);
                CCreateObject.ObjectDelete(tempid34);
                CCreateObject.ObjectDelete(tempid340);
                CCreateObject.ObjectDelete(tempid35);
                CCreateObject.ObjectDelete(tempid36);
                CCreateObject.ObjectDelete(tempid37);



                // The slab is built around the local origin, so it is rotated before ObjectMove
                // carries it from (0, 0, 0) to (x, y, z).
                CCreateObject.ObjectTransform_Z(slab, angle);
                CCreateObject.ObjectMove(slab, new Mrx.Plugin.Point(0, 0, 0), new Mrx.Plugin.Point(x, y, z));






                ////在对象上绑定XData
                foreach (var item in s)
                {
                    // Every string parameter, color included, is stored on the slab as XData; the
                    // numeric parameters follow as their ToString text.
                    Mrx.Plugin.Tools.AddXData(slab, item.Key, item.Value);
                }
                foreach (var item in d)
                {
                    Mrx.Plugin.Tools.AddXData(slab, item.Key, item.Value.ToString());
                }
                // s must contain "color". WebColorConverter accepts colour names and #RRGGBB text,
                // and only the R, G and B bytes are passed on.
                Color color = (Color)new WebColorConverter().ConvertFromString(s["color"]);
                Tools.SetObjectColor(slab, color.R, color.G, color.B);
            });

        }


    }
}
