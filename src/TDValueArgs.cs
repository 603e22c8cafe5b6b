/*
 * Holds one value together with its editing limits: a TypeCode saying which Set method filled it,
 * the boxed value, optional minimum, maximum and step, and flags for text and hexadecimal
 * handling. Each Set method stores a value of one type. Readers must unbox Value, ValueMin,
 * ValueMax and ValueStep with the type that matches Code, for example int for Int32 and long for
 * Int64. A Set method writes only the fields it names, so fields it leaves out keep whatever an
 * earlier call stored.
 */
using System;

namespace TDDrawUser
{
	public class TDValueArgs
	{
		private bool MyUseHexadecimal;
		private bool MyUseStringEmpty;
		
		private TypeCode MyCode;
		/// <summary>
		/// Boxed value; its runtime type follows Code, and for String it is the text itself.
		/// </summary>
		private object MyValue;
		private object MyValueMin;
		/// <summary>
		/// For String this is the maximum length as a boxed int; for numeric and date codes it is
		/// the upper limit, or null.
		/// </summary>
		private object MyValueMax;
		private object MyValueStep;
		private string MyFormatString;
		
		public bool UseHexadecimal
		{
			get { return MyUseHexadecimal; }
		}
		public bool UseStringEmpty
		{
			get { return MyUseStringEmpty; }
		}
		public TypeCode Code
		{
			get { return MyCode; }
		}
		public object Value
		{
			get { return MyValue; }
		}
		public object ValueMin
		{
			get { return MyValueMin; }
		}
		public object ValueMax
		{
			get { return MyValueMax; }
		}
		public object ValueStep
		{
			get { return MyValueStep; }
		}
		public string FormatString
		{
			get { return MyFormatString; }
		}
		
		public TDValueArgs()
		{
		}
		
		public void SetText(bool UseStringEmpty, string Text)
		{
			MyCode = TypeCode.String;
			MyUseStringEmpty = UseStringEmpty;
			MyValue = Text;
			// Without a length argument the text limit defaults to 32000.
			MyValueMax = 32000;
			// The text overloads clear the format string but leave MyValueMin and MyValueStep
			// untouched.
			MyFormatString = null;
		}
		public void SetText(bool UseStringEmpty, string Text, int MaxLength)
		{
			// Non-positive lengths are raised to 1, so a text limit is always at least one
			// character.
			if (MaxLength <= 0) MaxLength = 1;
			
			MyUseStringEmpty = UseStringEmpty;
			MyCode = TypeCode.String;
			MyValue = Text;
			MyValueMax = MaxLength;
			MyFormatString = null;
		}
		public void SetText(bool UseStringEmpty, string Text, int MaxLength, string FormatString)
		{
			if (MaxLength <= 0) MaxLength = 1;
	
			MyUseStringEmpty = UseStringEmpty;
			MyCode = TypeCode.String;
			MyValue = Text;
			MyValueMax = MaxLength;
			MyFormatString = FormatString;
		}
		public void SetInt32(int Value)
		{
			MyCode = TypeCode.Int32;
			MyValue = Value;
			MyValueMin = null;
			MyValueMax = null;
			MyValueStep = null;
		}
		public void SetInt32(int Value, int MinValue, int MaxValue)
		{
			MyCode = TypeCode.Int32;
			MyValue = Value;
			MyValueMin = MinValue;
			MyValueMax = MaxValue;
			MyValueStep = null;
		}
		public void SetInt32(int Value, int MinValue, int MaxValue, int Step)
		{
			MyCode = TypeCode.Int32;
			MyValue = Value;
			MyValueMin = MinValue;
			MyValueMax = MaxValue;
			
			// A step of 0 is stored as null, the same as the overloads that take no step. A caller
			// therefore cannot tell the two apart.
			if (Step == 0)
			{
				MyValueStep = null;
			}
			else
			{
				MyValueStep = Step;
			}
		}
		public void SetInt64(long Value)
		{
			MyCode = TypeCode.Int64;
			MyValue = Value;
			MyValueMin = null;
			MyValueMax = null;
			MyValueStep = null;
		}
		public void SetInt64(long Value, long MinValue, long MaxValue)
		{
			MyCode = TypeCode.Int64;
			MyValue = Value;
			MyValueMin = MinValue;
			MyValueMax = MaxValue;
			MyValueStep = null;
		}
		public void SetInt64(long Value, long MinValue, long MaxValue, long Step)
		{
			MyCode = TypeCode.Int64;
			MyValue = Value;
			MyValueMin = MinValue;
			MyValueMax = MaxValue;
			
			if (Step == 0)
			{
				MyValueStep = null;
			}
			else
			{
				MyValueStep = Step;
			}
		}
		/// <summary>
		/// The only overload that sets the hexadecimal flag. The other Set methods leave that flag
		/// as they found it.
		/// </summary>
		public void SetUInt32(bool UseHex, uint Value, uint MinValue, uint MaxValue, uint Step)
		{
			MyCode = TypeCode.UInt32;
			MyUseHexadecimal = UseHex;
			MyValue = Value;
			MyValueMin = MinValue;
			MyValueMax = MaxValue;

			if (Step == 0)
			{
				MyValueStep = null;
			}
			else
			{
				MyValueStep = Step;
			}
		}
		public void SetDateTime(DateTime Value)
		{
			MyCode = TypeCode.DateTime;
			MyValue = Value;
			MyValueMin = null;
			MyValueMax = null;
			MyValueStep = null;
		}
		/// <summary>
		/// Date limits are boxed DateTime values; no step is kept for dates.
		/// </summary>
		public void SetDateTime(DateTime Value, DateTime MinValue, DateTime MaxValue)
		{
			MyCode = TypeCode.DateTime;
			MyValue = Value;
			MyValueMin = MinValue;
			MyValueMax = MaxValue;
			MyValueStep = null;
		}
	}
}
