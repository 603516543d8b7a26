/*
 * Holds one value of a comparable type, with an optional validator and matcher, and raises Changed
 * when a newly assigned value differs from the stored one. Form-control validators subscribe to
 * Changed to copy the value back into their controls, so any write through Value can start that
 * round trip. IsValid and IsMatch pass the work to the validator and matcher and treat a missing
 * one as a pass. Equality and hashing compare only the stored values, not the validator or
 * matcher.
 */
using DataBinding.Validators;
using System;
using DataBinding.Matchers;

namespace DataBinding
{
    /// <summary>
    /// Handlers receive the field as sender and the value it now holds.
    /// </summary>
    public delegate void DataFieldChangedEventHandler<T>(object sender, DataChangedEventArgs<T> args) where T : IComparable;
    public interface IDataField<T> where T: IComparable
    {
        //Value
        T Value { get; set; }

        //check if value stored is valid
        bool IsValid();

        //Serialize to string?
        string ToString();

        //Serach match
        bool IsMatch(IDataField<T> searchField);

        //Event
        event DataFieldChangedEventHandler<T> Changed;
    }

    public class DataField<T> : IDataField<T> where T : IComparable
    {
        #region Data Members

        private T value;
        private readonly IValidator<T> validator;
        private readonly IMatcher<T> matcher;
        #endregion

        #region Constructors

        /// <summary>
        /// Starts at default(T) with no validator or matcher, so IsValid and IsMatch both return
        /// true.
        /// </summary>
        public DataField()
            : this(default(T))
        {
        }

        public DataField(T value)
            : this(null, null, value)
        {
        }

        public DataField(IValidator<T> validator, IMatcher<T> matcher)
            : this(validator, matcher, default(T))
        {
        }

        public DataField(IValidator<T> validator, IMatcher<T> matcher, T value)
        {
            this.validator = validator;
            this.matcher = matcher;
            this.value = value;
        }

        /// <summary>
        /// Shares the other field's validator and matcher instances; handlers on the other field's
        /// Changed are not carried over. Assigning through Value raises nothing here, because no
        /// handler can be attached yet.
        /// </summary>
        public DataField(DataField<T> otherField)
        {
            Value = otherField.Value;
            validator = otherField.validator;
            matcher = otherField.matcher;
        }

        #endregion

        #region Operators
        public static implicit operator T(DataField<T> dataField) { return dataField.Value; }
        #endregion
        
        #region IDataField<T> Members

        public event DataFieldChangedEventHandler<T> Changed;

        protected virtual void OnChanged(DataChangedEventArgs<T> args)
        {
            if (Changed != null) 
                Changed(this, args);
        }

        //Value
        public T Value
        {
            get { return value; }
            set
            {
                // A change is detected with Equals on the old value, and a null old value always
                // raises the event, even for null to null. Example: an int field holding 5 set to
                // 5 raises nothing; set to 6 it raises Changed with 6.
                bool raiseEvent = true;
                if (this.value != null && this.value.Equals(value))
                    raiseEvent = false;
 
                // Stored before the event, so handlers that read Value see the new value.
                this.value = value;
                if (raiseEvent)
                    OnChanged(new DataChangedEventArgs<T>(this.value));
            }
        }

        //check if value stored is valid
        public bool IsValid()
        {
            if (validator == null)
                return true;
            else
                return validator.IsValid(value);
        }

        /// <summary>
        /// With no matcher every search matches; otherwise the matcher gets this field's value
        /// first and the search field's value second.
        /// </summary>
        public virtual bool IsMatch(IDataField<T> searchField)
        {
            if (matcher == null)
                return true;
            else
                return matcher.IsMatch(Value, searchField.Value);
        }

        //Serialize to string?
        public override string ToString()
        {
            // A null value becomes an empty string, which is what text controls bound to the field
            // display.
            if (value == null)
                return string.Empty;
            else
                return value.ToString();
        }
        #endregion

        #region ==,!= operators implementation
        /// <summary>
        /// Only another DataField&lt;T&gt; can be equal; other IDataField implementations give
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            DataField<T> temp = obj as DataField<T>;
            if (temp == null)
                return false;

            return Equals(temp);
        }

        public bool Equals(DataField<T> otherField)
        {
            if (otherField == null)
                return false;

            // Two null values are equal; a null value never equals a set one.
            return object.Equals(value, otherField.value);
        }

        public override int GetHashCode()
        {
            // Follows Equals: fields with equal values get equal hash codes.
            return (value == null) ? 0 : value.GetHashCode();
        }

        #endregion
    }
}
