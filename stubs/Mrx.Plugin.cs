// Stand-in for the CAD host's plug-in API (namespace Mrx.Plugin): no CAD system is here, so this keeps
// an in-memory drawing of ids, kinds, points, XData and colours that the example and tests can read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mrx.Plugin
{
    public struct Point
    {
        public double X, Y, Z;

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class DrawingObject
    {
        public string Kind;
        public List<Point> Points = new List<Point>();
        public List<KeyValuePair<string, string>> XData = new List<KeyValuePair<string, string>>();
        public (byte R, byte G, byte B)? Color;
    }

    public static class Drawing
    {
        public static readonly SortedDictionary<ulong, DrawingObject> Objects = new SortedDictionary<ulong, DrawingObject>();
        static ulong lastId;

        internal static ulong Add(string kind, IEnumerable<Point> points)
        {
            var item = new DrawingObject { Kind = kind };
            item.Points.AddRange(points);
            Objects.Add(++lastId, item);
            return lastId;
        }
    }

    public static class CCreateObject
    {
        // The native API takes a reference to an array's first element and a count.
        static unsafe T[] Read<T>(ref T first, int count) where T : unmanaged
        {
            var items = new T[count];
            fixed (T* p = &first)
            {
                for (int i = 0; i < count; i++)
                {
                    items[i] = p[i];
                }
            }
            return items;
        }

        public static ulong CreatePline(ref Point first, int count, bool closed)
        {
            return Drawing.Add(closed ? "closed polyline" : "polyline", Read(ref first, count));
        }

        public static ulong LoftSolid(ref ulong first, int count)
        {
            return Drawing.Add("loft solid", Read(ref first, count).SelectMany(id => Drawing.Objects[id].Points));
        }

        public static ulong BoolUnion(ref ulong first, int count)
        {
            var parts = Read(ref first, count);
            var points = parts.SelectMany(id => Drawing.Objects[id].Points).ToList();
            foreach (var id in parts)
            {
                Drawing.Objects.Remove(id);
            }
            return Drawing.Add("union", points);
        }

        public static void ObjectDelete(ulong id)
        {
            if (!Drawing.Objects.Remove(id))
            {
                throw new KeyNotFoundException("No object " + id);
            }
        }

        public static void ObjectTransform_Z(ulong id, double angle)
        {
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            MovePoints(id, p => new Point(p.X * cos - p.Y * sin, p.X * sin + p.Y * cos, p.Z));
        }

        public static void ObjectMove(ulong id, Point from, Point to)
        {
            MovePoints(id, p => new Point(p.X + to.X - from.X, p.Y + to.Y - from.Y, p.Z + to.Z - from.Z));
        }

        static void MovePoints(ulong id, Func<Point, Point> move)
        {
            var points = Drawing.Objects[id].Points;
            for (int i = 0; i < points.Count; i++)
            {
                points[i] = move(points[i]);
            }
        }
    }

    public static class Tools
    {
        public static void AddXData(ulong id, string key, string value)
        {
            Drawing.Objects[id].XData.Add(new KeyValuePair<string, string>(key, value));
        }

        public static void SetObjectColor(ulong id, byte r, byte g, byte b)
        {
            Drawing.Objects[id].Color = (r, g, b);
        }
    }
}
