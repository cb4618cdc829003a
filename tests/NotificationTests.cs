/*
 * Exercises notification collections: tag-based replacement, change events, removal rules and
 * expiry on standalone collections, and persistence of User notifications. Persistence is checked
 * by building a fresh NotificationCollection(false) that must read back what the shared
 * UIEnvironment.Notifications received. Tests that touch the shared collection run inside Host.Run
 * and remove what they add in finally blocks, so later tests see no leftovers.
 */
using System;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using ValleTia.EnvironmentAPI;
using Xunit;

public class NotificationTests
{
    /// <summary>
    /// Builds an Information notification whose text repeats the title; persistence defaults to
    /// None so the in-memory tests write nothing out.
    /// </summary>
    static Notification Note(string title, string tag, NotificationPersistence persistence = NotificationPersistence.None)
    {
        return new Notification(title, NotificationIcon.Information, persistence, tag, new NotificationText(title));
    }

    [Fact]
    public void AddReplacesTheSameTagAndRaisesCollectionChanged()
    {
        var notifications = new NotificationCollection(true);
        int changed = 0;
        notifications.CollectionChanged += (s, e) => changed++;
        // Trace: "first" and "second" share tag "t", so the second replaces the first, while the
        // null-tagged note stands alone; three adds leave Count at 2 but raise CollectionChanged
        // three times, so a replacement still raises one event.
        notifications.Add(Note("first", "t"));
        notifications.Add(Note("untagged", null));
        notifications.Add(Note("second", "t"));

        Assert.Equal(2, notifications.Count);
        Assert.Equal("second", notifications["t"].Title);
        Assert.Equal(3, changed);
    }

    [Fact]
    public void RemoveByTagRefusesAnEmptyTagAndRemoveExpiredDropsOldOnes()
    {
        var notifications = new NotificationCollection(true);
        notifications.Add(Note("a", "a"));
        // A lifetime of minus one day makes this note expired at once, so RemoveExpired below
        // removes just it and returns 1.
        notifications.Add(new Notification("old", NotificationIcon.Warning, NotificationPersistence.None, "old", TimeSpan.FromDays(-1)));

        // An empty tag throws ArgumentException, while an unknown tag only returns false.
        Assert.Throws<ArgumentException>(() => notifications.Remove(""));
        Assert.False(notifications.Remove("missing"));
        Assert.Equal(1, notifications.RemoveExpired());
        Assert.True(notifications.Remove("a"));
        Assert.Equal(0, notifications.Count);
    }

    [Fact]
    public void UserNotificationsAreReadBackByANewCollection()
    {
        Host.Run(() =>
        {
            var note = new Notification("Saved", NotificationIcon.Update, NotificationPersistence.User, "NotificationTests.Saved",
                new NotificationFormattedText(new NotificationTextRun("bold", System.Drawing.Color.Red, bold: true)),
                new NotificationUrlLink("link", "https://localhost/"),
                new NotificationActionLink("act", "tag"));
            UIEnvironment.Notifications.Add(note);
            try
            {
                // Finding the tag in a newly built collection shows the add was already saved;
                // Equals must hold across the round trip, formatted run and both links included.
                Notification loaded = new NotificationCollection(false)["NotificationTests.Saved"];
                Assert.NotNull(loaded);
                Assert.True(note.Equals(loaded));
            }
            finally
            {
                UIEnvironment.Notifications.Remove(note);
            }

            // A link type of another assembly can't be saved: that is reported, and the add stands.
            var addIn = new Notification("AddIn", NotificationIcon.Information, NotificationPersistence.User, "NotificationTests.AddIn", new AddInLink());
            // The add-in link type lives in the test assembly, so saving it is expected to fail;
            // the failure surfaces through UIEnvironmentInternal.Exception as an ArgumentException
            // while the note stays in the live collection under its tag.
            Exception reported = null;
            ExceptionEventHandler handler = (s, e) => reported = e.Exception;
            UIEnvironmentInternal.Exception += handler;
            try
            {
                UIEnvironment.Notifications.Add(addIn);
                Assert.IsType<ArgumentException>(reported);
                Assert.Same(addIn, UIEnvironment.Notifications["NotificationTests.AddIn"]);
            }
            finally
            {
                UIEnvironmentInternal.Exception -= handler;
                UIEnvironment.Notifications.Remove(addIn);
            }
        });
    }

    class AddInLink : NotificationLink
    {
        public AddInLink() : base("add-in") { }

        /// <summary>
        /// Any other AddInLink counts as equal, since this link carries nothing beyond its fixed
        /// text.
        /// </summary>
        internal override bool Equals(NotificationItem other) => other is AddInLink;
    }

    [Fact]
    public void EachChangeIsOnDiskWhenItReturns()
    {
        Host.Run(() =>
        {
            // Each of five rounds checks a new collection straight after Add and after Remove, so
            // a save that lagged behind either call would fail a round.
            for (int i = 0; i < 5; i++)
            {
                var note = Note("Round", "NotificationTests.Round", NotificationPersistence.User);
                UIEnvironment.Notifications.Add(note);
                Assert.NotNull(new NotificationCollection(false)["NotificationTests.Round"]);
                UIEnvironment.Notifications.Remove(note);
                Assert.Null(new NotificationCollection(false)["NotificationTests.Round"]);
            }
        });
    }
}
