// Stand-in for the Android platform: Android.Graphics float rectangles, paths and the canvas's saved clip states, for
// views that clip what they draw (the job detail's rounded map frame). Nothing is drawn here; a path keeps its shapes.
using System.Collections.Generic;

namespace Android.Graphics
{
    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom)
        {
            (Left, Top, Right, Bottom) = (left, top, right, bottom);
        }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
    }

    public class Path : Java.Lang.Object
    {
        /// <summary>Stand-in hook: the rounded rectangles added since the last reset, with their corner radii.</summary>
        public List<(RectF Rect, float[] Radii)> RoundRects { get; } = new List<(RectF, float[])>();

        public bool IsClosed { get; private set; }

        public void Reset()
        {
            RoundRects.Clear();
            IsClosed = false;
        }

        public void AddRoundRect(RectF rect, float[] radii, Direction dir) => RoundRects.Add((rect, radii));

        public void Close() => IsClosed = true;

        public enum Direction
        {
            Cw,
            Ccw
        }
    }

    public partial class Canvas
    {
        private readonly Stack<Path> clips = new Stack<Path>();
        private readonly Stack<int> saves = new Stack<int>();

        /// <summary>The clip in force (the last path clipped to since the matching save), or null.</summary>
        public Path Clip => clips.Count > 0 ? clips.Peek() : null;

        public int Save()
        {
            saves.Push(clips.Count);
            return saves.Count;
        }

        public bool ClipPath(Path path)
        {
            clips.Push(path);
            return true;
        }

        public void RestoreToCount(int saveCount)
        {
            while (saves.Count >= saveCount && saves.Count > 0)
            {
                var depth = saves.Pop();
                while (clips.Count > depth)
                    clips.Pop();
            }
        }
    }
}
