/*
 * Holds the settings of one search: the files to scan, a path filter, include and exclude text
 * filters, an encoding name and replace options. Two configurations count as equal when their path
 * filter, text filter and file list match, and ==, Equals and GetHashCode all ignore every other
 * setting. fileFilterOk tests one path against the path filter, either as a case-insensitive regex
 * or as a substring.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace iExec
{
    public class grepConf
    {
        /// <summary>
        /// Null when no explicit file list is set; == compares it entry by entry in order, so the
        /// same names in a different order count as different.
        /// </summary>
        public string[] files;
        
        public string pathFilter;     
        public bool ffIsRegex;
        
        public fTYPE ftype;
            
        public string textFilter;
        public bool textIsRegex;
        public bool textIgnoreCase = true;
        public char filterSeparator;

        public bool notIncluded;
        public string textExclude;
        public bool excludeIsRegex;
        public bool excludeIgnoreCase = true;
        public char excludeSeparator;

        public bool searchSubdirs = true;

        public string codePage = "utf-8";
        /// <summary>
        /// Set when the object is constructed, so a copy made by the copy constructor gets its own
        /// creation time rather than the source's.
        /// </summary>
        public DateTime lastUsed = DateTime.Now;

        public string tReplace;
        public bool doReplace;

        public grepConf()
        {
            this.files = null;
        }

        /// <summary>
        /// Copies the file list into a new array, so replacing an entry in the copy leaves the
        /// source's array unchanged.
        /// </summary>
        public grepConf(grepConf src)
        {
            this.searchSubdirs = src.searchSubdirs;

            this.pathFilter = src.pathFilter;
            this.ftype = src.ftype;
            this.ffIsRegex = src.ffIsRegex;

            this.textFilter = src.textFilter;
            this.textIsRegex = src.textIsRegex;
            this.textIgnoreCase = src.textIgnoreCase;
            this.filterSeparator = src.filterSeparator;
            this.codePage = src.codePage;

            this.notIncluded = src.notIncluded;
            this.textExclude = src.textExclude;
            this.excludeIsRegex = src.excludeIsRegex;
            this.excludeIgnoreCase = src.excludeIgnoreCase;
            this.excludeSeparator = src.excludeSeparator;

            if (src.files != null)
            {
                this.files = new string[src.files.Length];
                src.files.CopyTo(this.files, 0);
            }
            else
            {
                src.files = null;
            }
        }

        public override bool Equals(object obj)
        {
            try
            {
                // A null obj casts to null and compares unequal to this; any obj that is not a
                // grepConf makes the cast throw InvalidCastException, which the catch turns into
                // false.
                return this == (grepConf)obj;
            }
            catch
            {
                return false;
            }
        }
        public override int GetHashCode()
        {
            // Built from the same fields that == compares, so equal settings hash alike.
            int hash = HashCode.Combine(this.pathFilter, this.textFilter);
            if (this.files != null)
            {
                foreach (string file in this.files)
                {
                    hash = HashCode.Combine(hash, file);
                }
            }
            return hash;
        }
        /// <summary>
        /// Only pathFilter, textFilter and files decide equality, and strings are compared
        /// ordinally and case-sensitively; for example two configs that differ only in
        /// textIgnoreCase or codePage are equal.
        /// </summary>
        public static bool operator ==(grepConf a, grepConf b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (a is null || b is null)
            {
                return false;
            }
            if (a.pathFilter != b.pathFilter)
            {
                return false;
            }
            if (a.textFilter != b.textFilter)
            {
                return false;
            }
            if (a.files != null || b.files != null)
            {
                // Reached only when at least one list is set, so a null on exactly one side means
                // the lists differ; past this check both arrays are non-null.
                if ((a.files == null && b.files != null) || (a.files != null && b.files == null))
                {
                    return false;
                }
                int i, n;
                n = a.files.Length;
                if (n != b.files.Length)
                {
                    return false;
                }
                for (i = 0; i < n; i++)
                {
                    if (a.files[i] != b.files[i])
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        public static bool operator !=(grepConf a, grepConf b)
        {
            return !(a == b);
        }

        public bool fileFilterOk(string filepath)
        {
            // An empty or unset filter passes every path.
            if (string.IsNullOrEmpty(this.pathFilter))
            {
                return true;
            }
            if (this.ffIsRegex)
            {
                // The pattern may match anywhere in the path, not only the whole path.
                if (Regex.IsMatch(filepath, this.pathFilter, RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }
            else
            {
                // Tries an exact-case substring match first, then an upper-cased one, so the
                // filter "src" passes the path "C:\SRC\a.cs".
                if (filepath.Contains(this.pathFilter) || filepath.ToUpper().Contains(this.pathFilter.ToUpper()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
