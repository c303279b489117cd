/*
 * Holds the outcome of an operation: Status is true on success and starts out false, Message
 * carries a readable explanation, and Anything can hold any extra result object.
 */
using System;

namespace DranoRen.SecurityManager.BO
{
    [Serializable]
    public class ExecutionResult
    {
        private bool _statusField=false;
        public bool Status
        {
            get { return _statusField; }
            set { _statusField = value; }
        }

        private string _messageField;

        public string Message
        {
            get { return _messageField; }
            set { _messageField = value; }
        }

        private object _anythingField;
        public object Anything
        {
            get { return _anythingField; }
            set { _anythingField = value; }
        }
    }
}
