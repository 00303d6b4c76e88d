// The start: plays the host form's part. It loads the draw method, picks its action by the type name
// given first, passes the key=value arguments in (numbers in d, text in s) and prints the drawing.
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The plug-in is created directly rather than loaded; DrawMethod hands back the list
            // of type names it serves together with the one action that draws them.
            MainFormWithIterface.IDrawMethod method = new DrawMethod_FBT_Z_TS_N.DrawMethod_FBT_Z_TS_N();
            var (types, draw) = method.DrawMethod();
            if (args.Length == 0 || !types.Contains(args[0]))
            {
                Console.Error.WriteLine("This draw method serves only: " + string.Join(", ", types));
                return 1;
            }

            var s = new Dictionary<string, string>();
            var d = new Dictionary<string, double>();
            foreach (var arg in args.Skip(1))
            {
                // Only the first '=' splits, so "a=b=c" gives key "a" and value "b=c"; each
                // argument is expected to contain an '='.
                int eq = arg.IndexOf('=');
                string key = arg.Substring(0, eq), value = arg.Substring(eq + 1);
                // Invariant culture makes "0.2" a number on any machine; a value that parses, such
                // as "5" or "1e3", goes to d, anything else to s, and a repeated key keeps its
                // last value.
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                {
                    d[key] = number;
                }
                else
                {
                    s[key] = value;
                }
            }
            // The action returns nothing; its result is read afterwards from the static
            // Drawing.Objects that the Mrx.Plugin calls fill.
            draw(s, d, new List<ulong>());

            // Objects is a SortedDictionary, so objects print in ascending id order.
            foreach (var item in Drawing.Objects)
            {
                var color = item.Value.Color;
                Console.WriteLine("#" + item.Key + " " + item.Value.Kind + ", colour " + (color.HasValue ? color.Value.R + "," + color.Value.G + "," + color.Value.B : "none"));
                foreach (var p in item.Value.Points)
                {
                    // "0.######" prints at most six decimals and drops trailing zeros, so
                    // 9.5953881 prints as 9.595388 and 97.0 as 97.
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  ({0:0.######}, {1:0.######}, {2:0.######})", p.X, p.Y, p.Z));
                }
                foreach (var pair in item.Value.XData)
                {
                    Console.WriteLine("  " + pair.Key + " = " + pair.Value);
                }
            }
            return 0;
        }
    }
}
