using System;
using System.Collections.Generic;
using System.Linq;
using ValleTia.EnvironmentAPI;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// Represents a notification messsage.
    /// </summary>
    public sealed class Notification
    {
		/// <summary>
		/// Create a new Notification instance holding the key notification information
		/// </summary>
		/// <param name="title">Title of notification</param>
		/// <param name="icon">Type of notification: Exclamation, Error, Warning, Information</param>
		/// <param name="persistence">Notification persistence</param>
		/// <param name="tag">User specified tag string.</param>
		/// <param name="items">Items in the notification. Each notification has at least one item.
		/// If not enough items are passed in, just add empty <see cref="NotificationItem"/></param>
		public Notification(string title, NotificationIcon icon, NotificationPersistence persistence, string tag, params NotificationItem[] items)
            : this(title, icon, persistence, tag, TimeSpan.FromDays(90), items) { }

		/// <summary>
		/// Create a new Notification instance holding the key notification information
		/// </summary>
		/// <param name="title">Title of notification</param>
		/// <param name="icon">Type of notification: Exclamation, Error, Warning, Information</param>
		/// <param name="persistence">Notification persistence</param>
		/// <param name="tag">User specified tag string.</param>
		/// <param name="expiration">Notification expiration time; after expiration, a non-persistent notification will be removed 
		/// if not enough space for new notifications</param>
		/// <param name="items">Items in the notification. Each notification has at least one item.
		/// If not enough items are passed in, just add empty <see cref="NotificationItem"/></param>
		public Notification(string title, NotificationIcon icon, NotificationPersistence persistence, string tag,
			TimeSpan expiration, params NotificationItem[] items)
			: this(DateTime.Now, title, icon, persistence, tag, expiration, items, true) { }

		/// <summary>
		/// Whether this Notification is newly added, will be flagged when it is fetched from SystemNotification
		/// </summary>
		public bool IsNew { get; internal set; } = true;

		/// <summary>
		/// Json.NET uses this constructor when deserializing. The public constructors also come
		/// here with DateTime.Now and isNew set to true.
		/// </summary>
		[Newtonsoft.Json.JsonConstructor]
		internal Notification(DateTime dateAdded, string caption, NotificationIcon icon,
			NotificationPersistence persistence, string tag, TimeSpan expiration, NotificationItem[] items, bool isNew)
        {
			//Arguments sanity check
            if (caption == null) { throw new ArgumentNullException("title"); }
			// At least one item is not required. An empty array passes, but a null array or any
			// null entry is rejected.
			if (items == null ||
				items.Any(i => i == null))
			{
				throw new ArgumentNullException(nameof(items));
			}
			// A null tag is allowed and an empty tag is not. Tags are used as lookup keys, so no
			// tag is stored as null rather than as an empty string.
			if(tag == "") { throw new ArgumentException("Empty string is not allowed", nameof(tag)); }

			DateAdded = dateAdded;
			Title = caption;
            Icon = icon;
            Persistence = persistence;
            Tag = tag;
            // The array is copied so that later changes to the caller's array do not show in
            // Items.
            Items = items.ToArray();
			IsNew = isNew;
			Expiration = expiration;
        }

		/// <summary>
		/// Returns the date when this Notification is added
		/// </summary>
		public DateTime DateAdded { get; internal set; }

		/// <summary>
		/// Returns the expiration of a Notification
		/// </summary>
		public TimeSpan Expiration { get; }

        /// <summary>
        /// Returns title of the notification. Internally notification title is stored as "Caption".
		/// </summary>
		[Newtonsoft.Json.JsonProperty("Caption")]
		public string Title { get; }

        /// <summary>
        /// Returns icon of the notification.
        /// </summary>
        public NotificationIcon Icon { get; }

        /// <summary>
        /// Returns items of the notification, which are displayed in the drop-down message window.
        /// </summary>
        public IReadOnlyList<NotificationItem> Items { get; }

        /// <summary>
        /// Whether this notification is persistent, for future application launches.
        /// </summary>
        public NotificationPersistence Persistence { get; }

        /// <summary> Returns a user specified tag. This tag should be unique to make it convenient to
		/// delete or update notification by tag.
        /// </summary>
        public string Tag { get; }

		/// <summary>
		/// This does not override object.Equals. Every field, including DateAdded and IsNew, must
		/// match, so the same content added at two different times does not compare equal.
		/// </summary>
		internal bool Equals(Notification other)
		{
			return this.Title == other.Title && this.Icon == other.Icon &&
				this.Persistence == other.Persistence && this.Tag == other.Tag && this.Expiration == other.Expiration
				&& this.DateAdded == other.DateAdded && this.IsNew == other.IsNew &&
				this.Items.SequenceEqual(other.Items, NotificationItem.Equals);
		}

        /// <summary>
        /// Produces the title followed by one item per line. For example, a title and two items
        /// give three lines.
        /// </summary>
        public override string ToString()
        {
            return $"{Title}{System.Environment.NewLine}{string.Join($"{System.Environment.NewLine}", Items.Select(i => i.ToString()))}";
        }
    }
}
