using System;
using System.Linq;
using System.Collections.Generic;
using ValleTia.EnvironmentAPI;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// A abstract component that is a part of a <see cref="Notification"/>
    /// 
    /// Either a <see cref="NotificationText"/> or a <see cref="NotificationLink"/>.
    /// </summary>
    public abstract class NotificationItem
    {
        /// <summary>
        /// Value equality between items of the same concrete type. An item of a different subtype
        /// is never equal.
        /// </summary>
        internal abstract bool Equals(NotificationItem other);

        internal static bool Equals(NotificationItem n1, NotificationItem n2)
        {
            // n1 must not be null; a null n2 gives false, because the type checks in the overrides
            // fail.
            return n1.Equals(n2);
        }
    }

    /// <summary>
    /// Representing simple text.
    /// </summary>
    public sealed class NotificationText : NotificationItem
    {
        /// <summary>
        /// Create a NotificationText object
        /// </summary>
        /// <param name="text"></param>
        public NotificationText(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            Text = text;
        }

        /// <summary>
        /// Text payload of the NotificationText object
        /// </summary>
        public string Text { get; }

        internal override bool Equals(NotificationItem other)
        {
            // Ordinal, case-sensitive comparison of the text.
            return other is NotificationText t && Text.Equals(t.Text);
        }

        /// <summary>
        /// Returns the payload of the NotificationText object
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// Object representing formatted text
    /// </summary>
    public sealed class NotificationTextRun
    {
        /// <summary>
        /// Create a NotificationTextRun
        /// </summary>
        /// <param name="text"></param>
        /// <param name="color"></param>
        /// <param name="bold"></param>
        /// <param name="italic"></param>
        public NotificationTextRun(string text, System.Drawing.Color? color = null, bool bold = false, bool italic = false)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            Text = text;
            Color = color;
            Bold = bold;
            Italic = italic;
        }

        /// <summary>
        /// The text payload of the text run
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Color for text run. If <c>null</c>, color will be same as notification color.
        /// </summary>
        public System.Drawing.Color? Color { get; }

        /// <summary>
        /// Set the notification text to bold style
        /// </summary>
        public Boolean Bold { get; }

        /// <summary>
        /// Set the notification text to italic style
        /// </summary>
        public Boolean Italic { get; }

        internal static bool Equals(NotificationTextRun r1, NotificationTextRun r2)
        {
            // Both runs must be non-null. Color compares as a nullable, so null equals only null.
            return r1.Text == r2.Text && r1.Color == r2.Color && r1.Bold == r2.Bold && r1.Italic == r2.Italic;
        }

        /// <summary>
        /// Returns the text payload of the notification text run
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// Notification text with different formatting
    /// </summary>
    public sealed class NotificationFormattedText : NotificationItem
    {
        /// <summary>
        /// Create a NotificationFormattedText object
        /// </summary>
        /// <param name="runs"></param>
        public NotificationFormattedText(params NotificationTextRun[] runs)
        {
            // Null elements are rejected together with a null array, so the Runs list never holds
            // null.
            if (runs == null || runs.Any(r => r == null))
            {
                throw new ArgumentNullException(nameof(runs));
            }

            if (runs.Length == 0)
            {
                throw new ArgumentException("runs must contain at least one element");
            }

            // The array is copied, so later changes to the caller's params array do not reach this
            // object.
            Runs = runs.ToArray();
        }

        /// <summary>
        /// The NotificationTextRun elements in this notification text
        /// </summary>
        public IReadOnlyList<NotificationTextRun> Runs { get; }

        internal override bool Equals(NotificationItem other)
        {
            return other is NotificationFormattedText n && Runs.SequenceEqual(n.Runs, NotificationTextRun.Equals);
        }

        /// <summary>
        /// Returns the text payload of this NotificationFormattedText object
        /// </summary>
        public override string ToString()
        {
            // Formatting is dropped; only the run texts are joined, with no separator.
            return string.Join("", Runs.Select(r => r.Text));
        }
    }

    /// <summary>
    /// A link in a <see cref="NotificationText"/>
    /// 
    /// Either a <see cref="NotificationUrlLink"/> or a <see cref="NotificationActionLink"/>
    /// </summary>
    public abstract class NotificationLink : NotificationItem
    {
        /// <summary>
        /// Creates a NotificationLink object
        /// </summary>
        /// <param name="text"></param>
        protected NotificationLink(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            Text = text;
        }

        /// <summary>
        /// The text payload of the link
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Returns the text payload of this NotificationLink object
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// A link to a external website.
    /// </summary>
    public sealed class NotificationUrlLink : NotificationLink
    {
        /// <summary>
        /// Creates a NotificationUrlLink object
        /// </summary>
        /// <param name="text">The link text</param>
        /// <param name="url">Url to navigate to</param>
        public NotificationUrlLink(string text, string url)
            : base(text)
        {
            if (url == null)
            {
                throw new ArgumentNullException(nameof(url));
            }

            Url = url;
        }

        /// <summary>
        /// The URL of the notification link
        /// </summary>
        public string Url { get; }

        internal override bool Equals(NotificationItem other)
        {
            return other is NotificationUrlLink n && Text == n.Text && Url == n.Url;
        }
    }

    /// <summary>
    /// An action link
    /// 
    /// A notification containing an <see cref="NotificationActionLink"/> must be added to an <see cref="Environment.NotificationCollection"/> to handle clicks (link clicks are reported via <see cref="Environment.NotificationCollection.LinkClicked"/>.
    /// </summary>
    public sealed class NotificationActionLink : NotificationLink
    {
        /// <summary>
        /// Creates a NotificationActionLink object
        /// </summary>
        /// <param name="text">Link text</param>
        /// <param name="tag">Link tag, reported via <see cref="Environment.NotificationCollection.LinkClicked"/></param>
        public NotificationActionLink(string text, string tag)
            : base(text)
        {
            // Tag is not null-checked, so a null tag is allowed and is passed on as-is to
            // LinkClicked.
            Tag = tag;
        }

        /// <summary>
        /// The tag payload of the NotificationActionLink object
        /// </summary>
        public string Tag { get; }

        internal override bool Equals(NotificationItem other)
        {
            return other is NotificationActionLink n && Text == n.Text && Tag == n.Tag;
        }
    }
}
