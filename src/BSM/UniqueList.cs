/*
 * Keeps a capped list that ignores duplicates and refuses new items once full.
 */
using System.Collections.Generic;

namespace BSM
{
    class UniqueList<T> : List<T>
    {
        private int maxNrOfItems;

        public UniqueList(int maxNrOfItems) : base(maxNrOfItems) {
            this.maxNrOfItems = maxNrOfItems;
        }

        /// <summary>
        /// Hides List.Add, so calls made through a List&lt;T&gt; reference skip both checks;
        /// returns false only for a new item when full.
        /// </summary>
        public new bool Add(T item) {
            if (Contains(item)) {
                return true;
            } else if (Count >= maxNrOfItems) {
                return false;
            }

            base.Add(item);
            return true;
        }
    }
}
