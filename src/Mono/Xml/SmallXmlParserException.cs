/*
 * Reports a parse failure with its position: the base message gets "At (line,column)" appended,
 * and the Line and Column properties return both numbers.
 */
using System;

namespace Mono.Xml
{
	internal class SmallXmlParserException : SystemException
	{
		private int line;
		private int column;

		public SmallXmlParserException (string msg, int line, int column) 
			: base (String.Format ("{0}. At ({1},{2})", msg, line, column))
		{
			this.line = line;
			this.column = column;
		}

		public int Line
		{
			get { return line; }
		}

		public int Column
		{
			get { return column; }
		}

	}
}
