using ValleTia.EnvironmentAPI;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// A collection of notifications
    /// </summary>
    public sealed class NotificationCollection : IEnumerable<Notification>
    {
        // per-user persistent notifications, stored in local app data
        private string _perUserFile;
        // per-machine persistent notifications, stored in C:\ProgramData\DRAVEVIO\RobotStudio
        private string _perMachineFile;

        // Json Serializer Settings
        private readonly JsonSerializerSettings _jsonSettings;

        /// <summary>
        /// Holds both per-user and per-machine notifications; each save writes only the entries
        /// whose Persistence matches the file's type.
        /// </summary>
        private List<Notification> _list = new List<Notification>();

        // Don't write to disk in test mode
        internal NotificationCollection(bool testMode = false)
        {
            // Test mode skips both loading and saving, so the collection lives only in memory and
            // the file paths stay null.
            TestMode = testMode;

            // specify JSON type name handling in order
            // to be able to store information about subtypes
            // (NotificationUrlLink)
            _jsonSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                SerializationBinder = new LocalAssemblySerializationBinder()
            };

            // Returning here leaves _perUserFile and _perMachineFile null; SaveToDisk() checks
            // TestMode before using them.
            if (TestMode)
            {
                return;
            }

            // The file name carries the assembly major version, so for a major version 7 the files
            // are Notifications7.json, and another major version reads different files.
            string majorVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString();
            _perUserFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), @"DRAVEVIO\RobotStudio", String.Format(@"Notifications{0}.json", majorVersion));
            _perMachineFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"DRAVEVIO\RobotStudio", String.Format(@"Notifications{0}.json", majorVersion));

            // User notifications load first, so they come before machine notifications in the list
            // and are found first by the tag indexer.
            LoadFromDisk(_perUserFile);
            LoadFromDisk(_perMachineFile);
            // Expired entries are dropped right after loading, and if any were removed the files
            // are rewritten at once.
            RemoveExpired();
        }

        bool TestMode { get; }

        /// <summary>
        /// A missing file counts as an empty list. A read or parse error is reported and not
        /// thrown, so construction still finishes.
        /// </summary>
        internal void LoadFromDisk(string file)
        {
            if (!File.Exists(file))
            {
                return;
            }

            try
            {
                List<Notification> loaded = JsonConvert.DeserializeObject<List<Notification>>(File.ReadAllText(file), _jsonSettings);
                // AddRange throws on null, so a file whose JSON is "null" ends up in the catch
                // block and is reported.
                _list.AddRange(loaded);
            }
            catch (Exception e)
            {
                UIEnvironmentInternal.RaiseException(e);
            }
        }

        /// <summary>
        /// Writes on the caller's thread, so saves happen one at a time in the order of the changes
        /// and the file is on disk when the change returns. Exceptions are caught here.
        /// </summary>
        internal void SaveToDisk(string file, NotificationPersistence type)
        {
            try
            {
                IEnumerable<Notification> notifications = _list.Where(n => n.Persistence == type);
                string json = JsonConvert.SerializeObject(notifications, _jsonSettings);
                FileInfo fileInfo = new FileInfo(file);

                // The DRAVEVIO\RobotStudio folder may not exist on first run; WriteAllText would
                // throw without it.
                if (!fileInfo.Directory.Exists)
                {
                    fileInfo.Directory.Create();
                }

                File.WriteAllText(file, json);
            }
            catch (Exception e)
            {
                UIEnvironmentInternal.RaiseException(e);
            }
        }

        /// <summary>
        /// Both files are rewritten on every change, whichever persistence type the change touched.
        /// </summary>
        void SaveToDisk()
        {
            if (TestMode)
            {
                return;
            }

            SaveToDisk(_perUserFile, NotificationPersistence.User);
            SaveToDisk(_perMachineFile, NotificationPersistence.Machine);
        }

        /// <summary>
        /// Add a notification.
        /// 
        /// To prevent a specific notification repeatedly appear every time RobotStudio is launched, classify it with a tag.
        /// 
        /// A notification that has been added with a particular tag may be removed using <see cref="Remove(string)"/>
        /// </summary>
        /// <param name="notification">The notification to be added</param>
        public void Add(Notification notification)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            // DateAdded is stamped here and overwrites any value the caller set, so Expiration is
            // counted from the moment of adding.
            notification.DateAdded = DateTime.Now;

            // Remove notifications with the exact same tag
            _list.RemoveAll(n => !string.IsNullOrEmpty(n.Tag) && n.Tag == notification.Tag);

            // This runs after the tag cleanup, so at most one entry keeps a given non-empty tag,
            // and the newest one wins. Null or empty tags are never deduplicated.
            _list.Add(notification);
            SaveToDisk();
            RaiseCollectionChanged();
        }

        /// <summary>
        /// Removes a notification
        /// </summary>
        /// <param name="notification">The notification to remove</param>
        /// <returns>Returns true if the notification was found and successfully removed, otherwise false</returns>
        public bool Remove(Notification notification)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            // List.Remove uses Equals; Notification's equality is not shown here.
            bool success = _list.Remove(notification);

            if (success)
            {
                SaveToDisk();
                RaiseCollectionChanged();
            }

            return success;
        }

        /// <summary>
        /// Removes a notification by a tag
        /// </summary>
        /// <param name="tag">The notification tag</param>
        /// <returns>Returns true if the notification was found and successfully removed, otherwise false</returns>
        public bool Remove(string tag)
        {
            if (tag == null)
            {
                throw new ArgumentNullException(nameof(tag));
            }

            // Empty tags are rejected because untagged notifications could otherwise be matched as
            // a group.
            if (tag.Length == 0)
            {
                throw new ArgumentException("Empty tag is not valid", "tag");
            }

            return RemoveWhere(n => n.Tag == tag) > 0;
        }

        /// <summary>
        /// Removes notifications that have expired.
        /// 
        /// This method is called automatically when the notification collection is initialized. It may additionally be used
        /// by application code to ensure that no expired notifications are stored in the collection.
        /// </summary>
        /// <returns>Returns the number of notifications that was removed</returns>
        public int RemoveExpired()
        {
            // DateTime.Now is read for each item. If DateAdded + Expiration goes past
            // DateTime.MaxValue, the addition throws.
            return RemoveWhere(n => { return DateTime.Now > (n.DateAdded + n.Expiration); });
        }

        /// <summary>
        /// Saves and raises the change event only when something was removed, so a predicate that
        /// matches nothing causes no disk write.
        /// </summary>
        private int RemoveWhere(Predicate<Notification> pred)
        {
            int count = _list.RemoveAll(pred);

            if (count > 0)
            {
                SaveToDisk();
                RaiseCollectionChanged();
            }

            return count;
        }

        /// <summary>
        /// Returns the number of notifications in the collection
        /// </summary>
        public int Count { get => _list.Count; }

        /// <summary>
        /// Returns the notification at index <paramref name="idx"/>
        /// </summary>
        /// <param name="idx">the desired index</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if given index is out of range</exception>
        public Notification this[int idx] { get => _list[idx]; }

        /// <summary>
        /// Returns the notification with tag <paramref name="tag"/>
        /// </summary>
        /// <param name="tag">the desired tag</param>
        public Notification this[string tag] { get => _list.FirstOrDefault(n => n.Tag == tag); }

        /// <summary>
        /// Returns an enumerator for the notifications in the collection
        /// </summary>
        public IEnumerator<Notification> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Is raised when the notificaiton collection has been changed.
        /// 
        /// This event may also be raised when notifications have been marked as read (<see cref="Notification.IsNew"/>) or expired (see <see cref="Notification.Expiration"/>).
        /// </summary>
        public event EventHandler<EventArgs> CollectionChanged;


        /// <summary>
        /// Is raised when an <see cref="NotificationActionLink"/> has been clicked by the user.
        /// </summary>
        public event EventHandler<NotificationLinkEventArgs> LinkClicked;

        internal void RaiseLinkClicked(Notification notification, string linkTag)
        {
            try
            {
                LinkClicked?.Invoke(this, new NotificationLinkEventArgs(notification, linkTag));
            }
            catch (Exception e)
            {
                UIEnvironment.RaiseException(e);
            }
        }

        /// <summary>
        /// Handler exceptions are reported, not thrown, so a faulty subscriber cannot undo or
        /// interrupt a change that was already saved.
        /// </summary>
        void RaiseCollectionChanged()
        {
            try
            {
                CollectionChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                UIEnvironment.RaiseException(e);
            }
        }

        /// <summary>
        /// A null argument marks every notification as read. Otherwise only the given one is
        /// marked, even if it is not in the list.
        /// </summary>
        internal void SetNotificationsRead(Notification notification = null)
        {
            bool save = false;

            if (notification == null)
            {
                foreach (var n in _list.Where(n => n.IsNew))
                {
                    n.IsNew = false;
                    save = true;
                }
            }
            else
            {
                if (notification.IsNew)
                {
                    notification.IsNew = false;
                    save = true;
                }
            }

            if (save)
            {
                SaveToDisk();
                RaiseCollectionChanged();
            }
        }
    }

    /// <summary>
    /// Arguments for events related to <see cref="Notification"/>s
    /// </summary>
    public abstract class NotificationEventArgs : EventArgs
    {
        internal NotificationEventArgs(Notification notification)
        {
            Notification = notification;
        }

        /// <summary>
        /// The notification that this event is about.
        /// </summary>
        public Notification Notification { get; }
    }

    /// <summary>
    /// Arguments for <see cref="NotificationCollection.LinkClicked"/>
    /// </summary>
    public class NotificationLinkEventArgs : NotificationEventArgs
    {
        internal NotificationLinkEventArgs(Notification notification, string linkTag)
            : base(notification)
        {
            LinkTag = linkTag;
        }

        /// <summary>
        /// Tag of the link that was clicked
        /// </summary>
        public string LinkTag { get; }
    }

    // Allow deserialization to subtypes in same assembly (necessary since we
    // are using TypeNameHandling = TypeNameHandling.Auto)
    internal class LocalAssemblySerializationBinder : Newtonsoft.Json.Serialization.ISerializationBinder
    {
        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            // Only types from this assembly may be written with a type name. Anything else fails
            // the whole serialization, which lands in SaveToDisk's catch block.
            if (serializedType.Assembly != Assembly.GetExecutingAssembly())
            {
                throw new ArgumentException($"Not allowed: {serializedType}");
            }

            // The fixed "local" marker stands in for the assembly name; BindToType accepts only
            // this marker.
            assemblyName = "local";
            typeName = serializedType.FullName;
        }

        public Type BindToType(string assemblyName, string typeName)
        {
            // A null return means any other assembly name fails to deserialize, so the file's load
            // is reported as an error.
            if (assemblyName != "local")
            {
                // Don't serialize types from non-local assemblies
                return null;
            }
            else
            {
                // GetType returns null for unknown names, which also makes deserialization fail.
                return Assembly.GetExecutingAssembly().GetType(typeName);
            }
        }
    }
}
