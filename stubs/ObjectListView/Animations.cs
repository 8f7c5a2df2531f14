// Stand-in for the animation part of ObjectListView (namespace BrightIdeasSoftware; see
// ObjectListView.cs), only what Model/XvcUtil uses: an AnimatedDecoration draws its Animation's sprites
// over one cell of a list; the Animation ticks every Interval ms while started, lets each sprite's
// effects act (Effects.Blink switches the opacity between two values) and redraws the cell.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// In this stub, each sprite's clock is the animation clock minus the sprite's start, and an
    /// effect acts only while that value falls inside its own start and duration window. Start
    /// attaches the decoration and runs one tick at once, so the first frame is drawn without
    /// waiting for the timer. Stop takes the decoration off the list and invalidates the row, so
    /// the last frame is cleared.
    /// </summary>
    public interface IEffect
    {
        void Apply(Sprite sprite);
    }

    public interface IRectangleLocator
    {
        Rectangle GetRectangle(Rectangle cellBounds);
    }

    public static class Effects
    {
        /// <summary>Switches the opacity between the two percentages on each tick, count times each.</summary>
        public static IEffect Blink(int count, int firstOpacity, int secondOpacity)
        {
            return new BlinkEffect { Count = count, First = firstOpacity / 100f, Second = secondOpacity / 100f };
        }

        private class BlinkEffect : IEffect
        {
            public int Count;
            public float First, Second;
            private long _ticks;

            public void Apply(Sprite sprite)
            {
                if (_ticks < 2L * Count)
                {
                    sprite.Opacity = _ticks++ % 2 == 0 ? First : Second;
                }
            }
        }
    }

    public static class Locators
    {
        /// <summary>The cell's bounds grown by dx, dy on each side (shrunk when negative).</summary>
        public static IRectangleLocator AnimationBounds(int dx, int dy)
        {
            return new InflateLocator { Dx = dx, Dy = dy };
        }

        private class InflateLocator : IRectangleLocator
        {
            public int Dx, Dy;

            public Rectangle GetRectangle(Rectangle cellBounds)
            {
                Rectangle r = cellBounds;
                r.Inflate(Dx, Dy);
                return r;
            }
        }
    }

    public class Sprite
    {
        private readonly List<Tuple<long, long, IEffect>> _effects = new List<Tuple<long, long, IEffect>>();

        public float Opacity { get; set; } = 1f;
        public Size Size { get; set; }
        public IRectangleLocator FixedBounds { get; set; }

        /// <summary>The effect acts from start ms after Animation.Start for duration ms.</summary>
        public void Add(long start, long duration, IEffect effect)
        {
            _effects.Add(Tuple.Create(start, duration, effect));
        }

        internal void Tick(long elapsed)
        {
            foreach (var e in _effects)
            {
                if (elapsed >= e.Item1 && elapsed - e.Item1 < e.Item2)
                {
                    e.Item3.Apply(this);
                }
            }
        }

        internal virtual void Draw(Graphics g, Rectangle cellBounds)
        {
        }
    }

    public class ImageSprite : Sprite
    {
        private readonly Image _image;

        public ImageSprite(Image image)
        {
            _image = image;
            Size = image?.Size ?? Size.Empty;
        }

        internal override void Draw(Graphics g, Rectangle cellBounds)
        {
            Rectangle r = FixedBounds?.GetRectangle(cellBounds) ?? cellBounds;
            int side = Math.Min(Math.Min(Size.Width, Size.Height), Math.Min(r.Width, r.Height));
            if (_image == null || side <= 0 || Opacity <= 0)
            {
                return;
            }
            using (ImageAttributes attr = new ImageAttributes())
            {
                attr.SetColorMatrix(new ColorMatrix { Matrix33 = Math.Min(1f, Opacity) });
                g.DrawImage(_image, new Rectangle(r.X, r.Y, side, side), 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel, attr);
            }
        }
    }

    public class Animation
    {
        private readonly List<Tuple<long, Sprite>> _sprites = new List<Tuple<long, Sprite>>();
        private readonly Timer _timer = new Timer();
        private readonly Stopwatch _clock = new Stopwatch();
        internal AnimatedDecoration Decoration;

        public Animation()
        {
            _timer.Tick += (s, e) => Tick();
        }

        public int Interval
        {
            get { return _timer.Interval; }
            set { _timer.Interval = value; }
        }

        /// <summary>The sprite shows from start ms after Start.</summary>
        public void Add(long start, Sprite sprite)
        {
            _sprites.Add(Tuple.Create(start, sprite));
        }

        public void Start()
        {
            _clock.Restart();
            Decoration?.Attach();
            _timer.Start();
            Tick();
        }

        public void Stop()
        {
            _timer.Stop();
            _clock.Stop();
            Decoration?.Detach();
        }

        private void Tick()
        {
            foreach (var s in _sprites)
            {
                s.Item2.Tick(_clock.ElapsedMilliseconds - s.Item1);
            }
            Decoration?.Redraw();
        }

        internal void Draw(Graphics g, Rectangle cellBounds)
        {
            foreach (var s in _sprites)
            {
                if (_clock.ElapsedMilliseconds >= s.Item1)
                {
                    s.Item2.Draw(g, cellBounds);
                }
            }
        }
    }

    /// <summary>An animation drawn over the cell of the given model and column while it runs.</summary>
    public class AnimatedDecoration
    {
        private readonly ObjectListView _olv;

        public AnimatedDecoration(ObjectListView olv, object model, OLVColumn column)
        {
            _olv = olv;
            Model = model;
            Column = column;
            Animation = new Animation { Decoration = this };
        }

        public Animation Animation { get; }
        public object Model { get; }
        public OLVColumn Column { get; }

        internal void Attach()
        {
            if (!_olv.Decorations.Contains(this))
            {
                _olv.Decorations.Add(this);
            }
        }

        internal void Detach()
        {
            _olv.Decorations.Remove(this);
            Redraw();
        }

        internal void Redraw()
        {
            OLVListItem item = _olv.ItemOf(Model);
            if (item != null && !_olv.IsDisposed)
            {
                _olv.Invalidate(item.Bounds);
            }
        }

        internal void Draw(Graphics g, Rectangle cellBounds)
        {
            Animation.Draw(g, cellBounds);
        }
    }
}
