/*
 * String helpers for capitalising a word and splitting text into rows and fields.
 */
using System;
using System.Collections.Generic;

namespace VelbeTec
{
    public static class StringExtentions
    {
        static List<string[]> _cacheList = new List<string[]>();

        public static string ToFirstCharUpper( this string s )
        {
            // An empty string throws because Substring(0,1) needs a character; the rest is
            // lowercased, so "hELLO" gives "Hello".
            return s.Substring( 0, 1 ).ToUpper() + s.Substring( 1 ).ToLower();
        }

        public static string[][] SplitTwice( this string s, char split1, char split2 )
        {
            //换行分割
            string[] lines = s.Split( new char[] { split1 } );

            _cacheList.Clear();
            for( int i = 0; i < lines.Length; i++ )
            {
                // Empty rows, such as the one after a trailing separator, are dropped, while empty
                // fields inside a row are kept.
                if( !string.IsNullOrEmpty( lines[i] ) )
                {
                    //单行下再按逗号分割
                    string[] fields = lines[i].Split( new char[] { split2 } );
                    _cacheList.Add( fields );
                }
            }
            return _cacheList.ToArray();
        }
    }
}
