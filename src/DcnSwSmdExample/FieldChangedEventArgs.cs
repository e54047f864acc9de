/*
 * Event data holding two integers, a field and its value. Both are fixed by the constructor and
 * exposed as read-only properties.
 */
using System;

namespace DcnSwSmdExample
{
    public class FieldChangedEventArgs : EventArgs
    {
        private int _field;
        private int _value;

        public FieldChangedEventArgs(int field, int value)
        {
            _field = field;
            _value = value;
        }

        public int Field { get { return _field; } }
        public int Value { get { return _value; } }
    }
}
