/*
 * Caches rendered gradient bitmaps keyed by two colours and a fill direction, with every entry
 * sharing one size. getBitmap records the requested size and empties the whole cache when it
 * differs from the last one, so a lookup at a new size misses. addBitmap evicts half the entries
 * once the count exceeds MAX, then stores the new bitmap. Removed bitmaps are disposed, so the
 * cache owns what it holds and Dispose releases every entry. _BitmapKey supplies value equality
 * over the two colours and the direction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace bControls
{
    public class _GradientBitmapsCache : IDisposable
    {
        private Dictionary<_BitmapKey, Bitmap> cache;
        private Size size;
        /// <summary>
        /// Eviction starts only when the count is above 50, so the cache can hold 51 entries before
        /// an add trims it.
        /// </summary>
        private readonly Int32 MAX = 50;

        public _GradientBitmapsCache()
        {
            cache = new Dictionary<_BitmapKey, Bitmap>();
        }

        private void Clear(Boolean all)
        {
            Int32 pos;
            if (all)
                pos = cache.Count;
            else
            {
                // Half is rounded down: with 51 entries pos is 25, so 25 bitmaps are disposed and
                // 26 stay, and after the pending add there are 27.
                pos = cache.Count / 2;
            }

            Int32 i = 0;
            List<_BitmapKey> removedKeys = new List<_BitmapKey>();

            // Entries go in dictionary enumeration order, which is not guaranteed to be insertion
            // order.
            foreach (KeyValuePair<_BitmapKey, Bitmap> pair in cache)
            {
                i++;
                if (i > pos)
                    break;
                pair.Value.Dispose();
                removedKeys.Add(pair.Key);
            }

            // Keys are removed in a second pass because a Dictionary cannot be changed while it is
            // being enumerated.
            if (!all)
            {
                i = 0;
                foreach (_BitmapKey key in removedKeys)
                {
                    i++;
                    if (i > pos)
                        break;
                    cache.Remove(key);
                }
            }
            else
            {
                cache.Clear();
            }
        }

        public Bitmap getBitmap(_BitmapKey key, Size bmpSize)
        {
            // size starts as Size.Empty, so the first call with a real size clears a cache that is
            // still empty.
            if (bmpSize != size)
                Clear(true);
            size = bmpSize;

            Bitmap bp;
            cache.TryGetValue(key, out bp);
            return bp;
        }

        public void addBitmap(_BitmapKey key, Bitmap bp)
        {
            //  Remove from cache half of the items when its max size is reached
            if (cache.Count > MAX)
                Clear(false);
            // The indexer is used instead of Add, so a key that is already present does not throw.
            cache[key] = bp;
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Clear(true);
        }

        #endregion
    }

    #region ColorsAndSize key

    public class _BitmapKey
    {
        private Color backColor1;
        private Color backColor2;
        private _Gradient._FillDirection dir;

        public _BitmapKey(Color bc1, Color bc2, _Gradient._FillDirection dir)
        {
            this.backColor1 = bc1;
            this.backColor2 = bc2;
            this.dir = dir;
        }

        public override int GetHashCode()
        {
            // Combines the same three fields that Equals compares, so equal keys always hash
            // alike.
            return backColor1.GetHashCode() ^ backColor2.GetHashCode() ^ dir.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is _BitmapKey))
                return false;

            _BitmapKey o = (_BitmapKey)obj;
            return backColor1.Equals(o.backColor1) && backColor2.Equals(o.backColor2) && dir.Equals(o.dir);
        }
    }

    #endregion
}
