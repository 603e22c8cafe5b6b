/*
 * Steps through a row list by index from -1; when MoveNext passes the end it returns false and
 * sets the index back to -1, ready for another pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TDDrawUser
{
	// Declare the enumerator class.
	public class TDRowEnumerator : IEnumerator< TDRowItem >
	{
		List< TDRowItem > MyRowList;
		int MyEnumeratorIndex;

		/// <summary>
		/// Reads the caller's list itself, not a copy, so rows added meanwhile show up.
		/// </summary>
		Object IEnumerator.Current {
			get { return MyRowList[MyEnumeratorIndex]; }
		}
		TDRowItem IEnumerator<TDRowItem>.Current {
			get { return MyRowList[MyEnumeratorIndex]; }
		}
		public TDRowEnumerator( List< TDRowItem > RowList )
		{
			MyRowList = RowList;

			// Initialize the enumerator.
			MyEnumeratorIndex = -1;
		}

		public bool MoveNext()
		{
			MyEnumeratorIndex++;
			if (MyEnumeratorIndex < MyRowList.Count ) {
				return true;
			}
			else {
				MyEnumeratorIndex = -1;
				return false;
			}
		}

		public void Reset () {
			MyEnumeratorIndex = -1;
		}

		public void Dispose()
		{
		}
	}
}
