/*
 * Keeps an ordered list of strings and hands them out round-robin, wrapping from the last back to
 * the first. GetNext and GetNextAfter share one cursor, so each call changes where the other
 * continues.
 */
using System;
using System.Collections.Generic;

namespace ExodusKeyboard
{
    internal class StringsCycler
    {
        List<String> mStrings = new List<String>();
        int mIndex;

        public int Count
        {
            get
            {
                return mStrings.Count;
            }
        }
        
        public void Add( String value )
        {
            mStrings.Add( value );
        }

        public String GetNext()
        {
            String value = mStrings[ mIndex ];

            mIndex++;

            if ( mIndex == mStrings.Count )
            {
                mIndex = 0;
            }

            return value;
        }


        internal string GetNextAfter( string value )
        {
            // If value is absent, IndexOf gives -1 and the increment below turns it into 0, so the
            // first string is returned.
            mIndex = mStrings.IndexOf( value );

            mIndex++;

            if ( mIndex == mStrings.Count )
            {
                mIndex = 0;
            }

            return mStrings[ mIndex ];
        }
    }
}
