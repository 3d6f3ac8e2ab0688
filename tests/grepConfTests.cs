/*
 * Tests for grepConf that pin down its defaults, its copy constructor, its equality and its path
 * filter. Equality is expected to depend only on pathFilter, textFilter and the files list,
 * compared in order and with case. Flags, separators, exclusions and the code page are expected
 * not to count. The copy is expected to carry every public field except the replace settings and
 * lastUsed. fileFilterOk is expected to match paths without regard to case.
 */
using System;
using System.Reflection;
using Xunit;

namespace iExec.Tests
{
    public class grepConfTests
    {
        /// <summary>
        /// Splits files on '|', so "a.cs|b.cs" gives two entries, and keeps null as null, so theory
        /// rows can test a conf with no list.
        /// </summary>
        private static grepConf make(string pathFilter, string textFilter, string files)
        {
            grepConf conf = new grepConf();
            conf.pathFilter = pathFilter;
            conf.textFilter = textFilter;
            conf.files = files == null ? null : files.Split('|');
            return conf;
        }

        [Fact]
        public void newConfHoldsDefaults()
        {
            grepConf conf = new grepConf();

            Assert.Null(conf.files);
            Assert.Null(conf.pathFilter);
            Assert.Equal((fTYPE)0, conf.ftype);
            Assert.True(conf.textIgnoreCase);
            Assert.True(conf.excludeIgnoreCase);
            Assert.True(conf.searchSubdirs);
            Assert.False(conf.ffIsRegex || conf.textIsRegex || conf.notIncluded || conf.doReplace);
            Assert.Equal("utf-8", conf.codePage);
            Assert.InRange(conf.lastUsed, DateTime.Now.AddMinutes(-1), DateTime.Now);
            // Two confs built at different moments may hold different lastUsed times, so this also
            // requires equality to ignore the timestamp.
            Assert.True(conf == new grepConf());
        }

        [Fact]
        public void copyCarriesSettingsButNotReplaceOrLastUsed()
        {
            grepConf src = make("src", "todo", "a.cs|b.cs");
            src.ffIsRegex = true;
            src.ftype = (fTYPE)3;
            src.textIsRegex = true;
            src.textIgnoreCase = false;
            src.filterSeparator = ';';
            src.notIncluded = true;
            src.textExclude = "test";
            src.excludeIsRegex = true;
            src.excludeIgnoreCase = false;
            src.excludeSeparator = ',';
            src.searchSubdirs = false;
            src.codePage = "latin1";
            src.lastUsed = DateTime.MinValue;
            src.tReplace = "done";
            src.doReplace = true;

            grepConf copy = new grepConf(src);

            // Reflection checks every public field, so a field added later is covered without
            // changing this test.
            foreach (FieldInfo field in typeof(grepConf).GetFields())
            {
                if (field.Name != "tReplace" && field.Name != "doReplace" && field.Name != "lastUsed")
                {
                    Assert.Equal(field.GetValue(src), field.GetValue(copy));
                }
            }
            Assert.Null(copy.tReplace);
            Assert.False(copy.doReplace);
            Assert.NotEqual(DateTime.MinValue, copy.lastUsed);
            Assert.True(copy == src);

            // Editing the copy's array must leave src unchanged, so the copy needs its own array.
            // The following inequality shows the files are compared element by element.
            copy.files[1] = "c.cs";
            Assert.Equal("b.cs", src.files[1]);
            Assert.True(copy != src);

            // Copying a conf that has no files must keep files null rather than throw.
            Assert.Null(new grepConf(new grepConf()).files);
        }

        [Fact]
        public void equalWhenFiltersAndFilesMatchWhateverTheFlags()
        {
            grepConf a = make("src", "todo", "a.cs|b.cs");
            grepConf b = make("src", "todo", "a.cs|b.cs");
            b.ffIsRegex = true;
            b.textIsRegex = true;
            b.filterSeparator = ';';
            b.textExclude = "test";
            b.codePage = "latin1";

            Assert.True(a == b);
            Assert.True(a.Equals(b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            // Comparing with another type or with null is expected to return false, not throw.
            Assert.False(a.Equals("src"));
            Assert.False(a.Equals(null));
        }

        [Theory]
        [InlineData("lib", "todo", "a.cs|b.cs")]
        [InlineData("src", "fixme", "a.cs|b.cs")]
        [InlineData("src", "todo", "b.cs|a.cs")]
        [InlineData("src", "todo", "A.cs|b.cs")]
        [InlineData("src", "todo", "a.cs")]
        [InlineData("src", "todo", null)]
        public void unequalWhenFiltersOrFilesDiffer(string pathFilter, string textFilter, string files)
        {
            // Each row changes one thing against this conf: path filter, text filter, file order,
            // file-name case, file count, or a null list.
            grepConf a = make("src", "todo", "a.cs|b.cs");
            grepConf b = make(pathFilter, textFilter, files);

            Assert.False(a == b);
            Assert.False(b == a);
            Assert.True(a != b);
            Assert.False(a.Equals(b));
        }

        [Theory]
        [InlineData("", false, "notes.md", true)]
        [InlineData(null, false, "notes.md", true)]
        [InlineData(".cs", false, @"C:\Src\A.CS", true)]
        [InlineData(".cs", false, "readme.txt", false)]
        [InlineData(@"\.CS$", true, @"c:\src\a.cs", true)]
        [InlineData(@"\.cs$", true, "a.cs.txt", false)]
        public void fileFilterOkMatchesPathIgnoringCase(string pathFilter, bool ffIsRegex, string filepath, bool expected)
        {
            // An empty or null filter accepts any path. A plain filter ignores case, so ".cs"
            // accepts C:\Src\A.CS. A regex also ignores case, so "\.CS$" accepts a.cs, while
            // "\.cs$" rejects a.cs.txt.
            grepConf conf = make(pathFilter, null, null);
            conf.ffIsRegex = ffIsRegex;

            Assert.Equal(expected, conf.fileFilterOk(filepath));
        }
    }
}
