namespace Zentato.BDataCryptography.Exceptions
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using System.Diagnostics;
    /// <summary>
    /// Object to be thrown by this library
    /// Use it to identify that's exception belong to this library
    /// </summary>
	public class CryptographyException : Exception
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<CryptographyException> _ListException;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _fileName;

		public List<CryptographyException> ListException
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._ListException;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._ListException = value;
			}
		}

		public String FileName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._fileName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._fileName = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CryptographyException(String message, String fileName) : base(message)
		{
			FileName = fileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CryptographyException(List<CryptographyException> listException)
		{
			ListException = listException;
		}
	}
}
