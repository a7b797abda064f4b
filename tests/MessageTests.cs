/*
 * Drives CalcMessageList, which keeps separate error and warning lists of CalcMessage entries. The
 * tests add entries with ids and arguments, find them by id, copy, delete and clear them, and
 * check the InitMessaging call that readies a list passed by ref.
 */
using System.Collections;
using Xunit;
using static CalcCommon.CCalcCommon;

namespace CalcCommon.Tests
{
    public class MessageTests
    {
        [Fact]
        public void CollectsErrorsAndWarningsWithArguments()
        {
            CalcMessageList list = new CalcMessageList();
            Assert.True(list.NoMessages());
            // A list that was never set up copies to another such list and finds nothing.
            Assert.False(list.GetCopy().Initialized());
            // Both IndexOf methods return -1 when no entry has the id, even before anything is
            // added.
            Assert.Equal(-1, list.IndexOfError(101));
            Assert.Equal(-1, list.IndexOfWarning(200));
            list.AddMessage(101, true, new[] { "FV-1", "250" });
            list.AddMessage(102, true, new string[] { }, "user value");
            // Ids may repeat, and IndexOfError finds the first one: index 0 for 101.
            list.AddMessage(101, true);
            list.AddMessage(200, false);
            Assert.True(list.HasErrors() && list.HasWarnings() && !list.NoMessages());
            Assert.Equal(0, list.IndexOfError(101));
            Assert.Equal(1, list.IndexOfError(102));
            Assert.Equal(-1, list.IndexOfError(200));
            Assert.Equal(0, list.IndexOfWarning(200));

            CalcMessage first = (CalcMessage)list.GetErrors()[0];
            // Each %n is replaced by the nth argument wherever it occurs, so %0 is filled in
            // twice.
            Assert.Equal("Valve FV-1 at 250 psig, FV-1", first.ProcessArgs("Valve %0 at %1 psig, %0"));
            Assert.Equal("user value", ((CalcMessage)list.GetErrors()[1]).altMsg);

            // The copy keeps its own lists; DeleteMessage removes every match, adjacent or not.
            CalcMessageList copy = list.GetCopy();
            // The list now holds 101, 102, 101, 101. Deleting 101 leaves only 102, while the copy
            // taken earlier keeps its three errors and one warning.
            list.AddMessage(101, true);
            list.DeleteMessage(101);
            list.DeleteMessage(200);
            ArrayList errors = list.GetErrors();
            Assert.Single(errors);
            Assert.Equal(102, ((CalcMessage)errors[0]).msgId);
            Assert.False(list.HasWarnings());
            Assert.Equal(3, copy.GetErrors().Count);
            Assert.Single(copy.GetWarnings());

            // ClearErrors and ClearWarnings each empty one list. NoMessages is true only once both
            // are empty.
            copy.ClearErrors();
            Assert.False(copy.HasErrors());
            Assert.True(copy.HasWarnings());
            copy.ClearWarnings();
            Assert.True(copy.NoMessages());
        }

        [Fact]
        public void InitMessagingClearsTheListForEveryCopy()
        {
            CalcMessageList list = new CalcMessageList();
            new TestSizing().InitMessaging(ref list);
            Assert.True(list.Initialized());
            list.AddMessage(new CalcMessage { msgId = 7 }, false);
            CalcMessageList shared = list;

            // shared still refers to the object that list held before this call, and it is empty
            // too, so the call clears that object in place.
            new TestSizing().InitMessaging(ref list);
            Assert.True(list.NoMessages());
            Assert.True(shared.NoMessages());
        }
    }
}
