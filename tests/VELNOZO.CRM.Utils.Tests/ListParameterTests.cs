/*
 * Tests private static helpers of SQLUtils and QBHelper through reflection, since they are not
 * public. The helpers turn a picker's comma list into command parameters or a checked id list. The
 * list helpers add one parameter per item and return the placeholder names. Quoted items become
 * text, while number items become typed values. A blank list gives "NULL" rather than an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;
using Xunit;

// Mono crashes when test classes load these assemblies' types on several threads at once: one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELNOZO.CRM.Utils.Tests
{
    // the helpers that turn a comma list from the pickers into SQL parameters / a checked id list
    public class ListParameterTests
    {
        private static object Call(Type type, string name, params object[] args)
        {
            try
            {
                // the overload is chosen by the arguments' runtime types, so no argument may be
                // null (GetType would throw) and the types must match the helper's signature.
                return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static, null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                // unwraps the reflection wrapper so Assert.Throws sees the helper's own exception,
                // e.g. FormatException.
                throw e.InnerException;
            }
        }

        [Fact]
        public void InListUnquotesTextKeepsNumbersAsIntAndAcceptsEitherPrefix()
        {
            // one command collects the parameters of every call; "m" and "@y" both give
            // "@"-prefixed names, so either prefix form works.
            var cmd = new SqlCommand();
            Assert.Equal("@m0, @m1", Call(typeof(SQLUtils), "AddInListParameters", cmd, "m", "'O''Neil', 12"));
            Assert.Equal("@y0", Call(typeof(SQLUtils), "AddInListParameters", cmd, "@y", "2024"));
            Assert.Equal("O'Neil", cmd.Parameters["@m0"].Value);
            Assert.Equal(12, cmd.Parameters["@m1"].Value);
            // a blank list yields the literal "NULL", so an "in (NULL)" clause matches no row
            // instead of being invalid SQL.
            Assert.Equal("NULL", Call(typeof(SQLUtils), "AddInListParameters", cmd, "c", " "));
        }

        [Fact]
        public void ListKeepsACommaInsideQuotes()
        {
            var cmd = new SqlCommand();
            Assert.Equal("@camp0, @camp1", Call(typeof(SQLUtils), "AddListParameters", cmd, "camp", "'Print, Solo',GTA"));
            Assert.Equal("Print, Solo", cmd.Parameters["@camp0"].Value);
        }

        [Fact]
        public void IdListRefusesWhatIsNotANumber()
        {
            Assert.Equal("1,2", Call(typeof(SQLUtils), "ToIdList", "'1', 2"));
            Assert.Throws<FormatException>(() => Call(typeof(SQLUtils), "ToIdList", "1) or 1=1 --"));
            // unlike ToIdList, this drops the part that is not a number ("7,x" gives "7") and
            // gives "NULL" for an empty list.
            Assert.Equal("7", Call(typeof(SQLUtils), "ToSafeIdList", "7,x"));
            Assert.Equal("NULL", Call(typeof(SQLUtils), "ToSafeIdList", ""));
        }

        [Fact]
        public void RepIdsSkipEmptyParts()
        {
            Assert.Equal(new List<int> { 1, 2, 3 }, Call(typeof(SQLUtils), "ParseRepIds", " 1, 2,,3"));
        }

        [Fact]
        public void QuickBooksIdListTypesNumbersAndKeepsQuotedIdsAsText()
        {
            var cmd = new SqlCommand();
            Assert.Equal("@id0,@id1", Call(typeof(QBHelper), "AddIdListParameters", cmd, "'80000001-1', 15"));
            Assert.Equal("80000001-1", cmd.Parameters["@id0"].Value);
            // here numbers are typed long (15L), not int, and the placeholders are joined without
            // a space.
            Assert.Equal(15L, cmd.Parameters["@id1"].Value);
        }
    }
}
