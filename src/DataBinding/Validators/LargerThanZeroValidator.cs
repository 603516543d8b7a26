/*
 * Accepts values above zero after converting 0 to T; when that conversion fails, as for DateTime,
 * every value is rejected.
 */
using System;

namespace DataBinding.Validators
{
    public class LargerThanZeroValidator<T> : IValidator<T> where T:IComparable
    {
        public bool IsValid(T value)
        {
            T zero;

            if (GenericParser.Parse(0, out zero) == false)
                return false;

            return value.CompareTo(zero) > 0;
        }
    }
}
