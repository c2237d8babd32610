using System;
using System.Linq;

namespace Module.Portable.Commands
{
    /// <summary>
    /// One setting of the instrument, by name. Requests are "read,&lt;name&gt;,end." and
    /// "write,&lt;name&gt;,&lt;value&gt;,...,end."; a read reply is "&lt;name&gt;,&lt;value&gt;,end." and a
    /// write reply "&lt;name&gt;,OK,end.", like the "BGK,&lt;n&gt;,end." reply of the channel state.
    /// </summary>
    public class Command : ICommand
    {
        protected const string Separator = ",";

        protected const string End = "end.";

        protected const string WriteAcknowledge = "OK";

        /// <summary>
        /// 命令名称
        /// </summary>
        internal readonly string _commandName;

        public Command(string name)
        {
            _commandName = name;
        }

        public string BuildRead()
        {
            return string.Join(Separator, "read", _commandName, End);
        }

        public string BuildWrite(params string[] values)
        {
            return string.Join(Separator, new[] { "write", _commandName }.Concat(values).Concat(new[] { End }));
        }

        /// <summary>
        /// Only a reply that starts with this command's own name followed by the separator counts,
        /// so "01SC" never takes the reply of "01SCX" or of another channel.
        /// </summary>
        public bool IsReadResponse(string text)
        {
            return IsOwnReply(text) && !IsWriteResponse(text);
        }

        public virtual bool IsWriteResponse(string text)
        {
            return string.Equals(text, string.Join(Separator, _commandName, WriteAcknowledge, End), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The value between the name and the closing ",end.". A reply whose value runs into "end."
        /// without a separator keeps it, and the caller strips it.
        /// </summary>
        public string Extract(string text)
        {
            string value = text.Substring(_commandName.Length + Separator.Length);
            string close = Separator + End;
            return value.EndsWith(close, StringComparison.OrdinalIgnoreCase)
                ? value.Substring(0, value.Length - close.Length)
                : value;
        }

        protected bool IsOwnReply(string text)
        {
            return text != null && IsReply(text, _commandName);
        }

        /// <summary>
        /// A line "&lt;name&gt;,...,end." of the instrument, such as a reply or a stored record.
        /// </summary>
        internal static bool IsReply(string text, string name)
        {
            return text.StartsWith(name + Separator, StringComparison.Ordinal)
                && text.EndsWith(End, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The name in a request built by BuildRead or BuildWrite; a line of another form, such as
        /// "uprecord", is its own name.
        /// </summary>
        public static string ExtractCommandName(string requestText)
        {
            string[] parts = requestText.Split(Separator[0]);
            return parts.Length > 1 ? parts[1] : requestText;
        }
    }
}
