/*
 * Checks that NoticeCollection.Copy replaces its contents with the strings of a JSON array,
 * numbering items by their position in that array. It also checks that listeners get the whole
 * change as one Reset event rather than one event per item.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Launcher.src.collection.notice;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Launcher
{
    public class NoticeCollectionTests
    {
        [Fact]
        public void CopyReplacesItemsWithPositionsAndRaisesOneReset()
        {
            // The old Index of 5 shows that Copy numbers the new items from zero instead of
            // carrying on from existing indexes.
            var notices = new NoticeCollection { new NoticeItem { Index = 5, Text = "old" } };
            var actions = new List<NotifyCollectionChangedAction>();
            notices.CollectionChanged += (sender, e) => actions.Add(e.Action);

            notices.Copy(JArray.Parse("[\"first\", \"second\"]"));

            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(actions));
            Assert.Equal(2, notices.Count);
            Assert.Equal(0, notices[0].Index);
            Assert.Equal(1, notices[1].Index);
            Assert.Equal("second", notices[1].Text);
        }
    }
}
