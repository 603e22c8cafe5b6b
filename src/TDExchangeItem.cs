/*
 * Holds one entry of an exchange operation: whether it is a file, whether source and destination
 * may be edited, the action, name, source, destination, an error type with its message, and a
 * caller-supplied Tag. The four constructors fill different subsets of these properties, and any
 * property a constructor does not take keeps its default. One constructor copies the action, name,
 * source, destination and error type out of an IOSystemError, so an item can be built straight
 * from a reported error.
 */
using System;
using IOSystem;

namespace TDDrawUser
{
    public class TDExchangeItem
    {
        public bool IsFile { get; set; }
        public bool EditSource { get; set; }
        public bool EditDestination { get; set; }
        public IOSystemErrorType Error { get; set; }
        public IOSystemAction Action { get; set; }
        public string Name { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Typed as object, unlike Source, so a destination of any type can be stored.
        /// </summary>
        public object Destination { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// Leaves EditDestination false and Destination, Error and Message at their defaults, with
        /// null for the reference types.
        /// </summary>
        public TDExchangeItem(bool IsFile, bool EditSource, IOSystemAction Action, string Name, string Source, object Tag)
        {
            this.IsFile = IsFile;
            this.EditSource = EditSource;
            this.Action = Action;
            this.Name = Name;
            this.Source = Source;
            this.Tag = Tag;
        }

        public TDExchangeItem(bool IsFile, bool EditSource, bool EditDestination, IOSystemAction Action, string Name, string Source, object Destination, object Tag)
        {
            this.IsFile = IsFile;
            this.EditSource = EditSource;
            this.EditDestination = EditDestination;
            this.Action = Action;
            this.Name = Name;
            this.Source = Source;
            this.Destination = Destination;
            this.Tag = Tag;
        }

        /// <summary>
        /// Message comes from the parameter, not from Error. The other error details are read from
        /// Error's members, so Error must not be null.
        /// </summary>
        public TDExchangeItem(bool IsFile, bool EditSource, bool EditDestination, IOSystemError Error, string Message, object Tag)
        {
            this.IsFile = IsFile;
            this.EditSource = EditSource;
            this.EditDestination = EditDestination;
            this.Error = Error.Type;
            this.Action = Error.Action;
            this.Name = Error.Name;
            this.Source = Error.Source;
            this.Message = Message;
            this.Destination = Error.Destination;
            this.Tag = Tag;
        }

        public TDExchangeItem(bool IsFile, bool EditSource, bool EditDestination, IOSystemAction Action, IOSystemErrorType ErrorType, string Name, string Source, object Destination, string Message, object Tag)
        {
            this.IsFile = IsFile;
            this.EditSource = EditSource;
            this.EditDestination = EditDestination;
            this.Error = ErrorType;
            this.Action = Action;
            this.Name = Name;
            this.Source = Source;
            this.Message = Message;
            this.Destination = Destination;
            this.Tag = Tag;
        }
    }
}
