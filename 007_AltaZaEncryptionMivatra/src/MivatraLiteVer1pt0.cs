/*
 * Keeps a table that describes the binary layout of a file format: each field has a kind, a byte
 * offset, a byte width, a current value and a status. The constructor fills the table, and the
 * header rows get fixed positions for the first 34 bytes. Signature and signer-certificate fields
 * start with offset and width zero. They get real positions only once the two count fields hold
 * values. UpdateVariableOffsetWhichDependsOnSGNCount must run before
 * UpdateVariableOffsetWhichDependsOnSignerCertCount, because the second one reads the offset that
 * the first one sets. Small validators throw when a parameter is unsupported, unavailable, a
 * header, has a nonzero index, or the operation was cancelled.
 */
namespace AltaZa.Encryption.Mivatra
{
	using System;
	using System.ComponentModel;
	using System.Security.Cryptography;
	using System.Collections.Generic;

	public abstract partial class MivatraLiteVer1pt0 : MivatraFile
	{
		#region Field table types
		/// <summary>
		/// Every lookup in this class indexes this table directly, so a key that was never added
		/// throws KeyNotFoundException.
		/// </summary>
		protected Dictionary<InternalFileParamType, FileParamInfo> _paramInfo;

		/// <summary>
		/// ComputeHeaderSize and IsHeader treat every kind except Content as part of the header.
		/// </summary>
		protected enum InfoType
		{
			StaticHeader,
			SizeHeader,
			ContentLengthHeader,
			CountHeader,
			Content
		}

		/// <summary>
		/// In the header table, EncCEKCount starts Ready while SGNCount and SignerCertCount start
		/// NotReady; the length fields start AutoCompute.
		/// </summary>
		protected enum Status
		{
			AutoCompute,
			NotReady,
			Ready,
			Fixed
		}

		/// <summary>
		/// One row of the layout table; Offset and Count are the field's starting byte and its
		/// width in bytes.
		/// </summary>
		protected sealed class FileParamInfo
		{
			InfoType _type;
			int _value;
			int _offset;
			int _count;
			Status _status;
			InternalFileParamType _headerRef;
			InternalFileParamType _nextContentRef;

			/// <summary>
			/// Leaves the value at 0 and the width at 0, so such a row adds nothing to a width sum
			/// until Count is set.
			/// </summary>
			internal FileParamInfo(InfoType type, int offset, Status status, InternalFileParamType headerRef, InternalFileParamType nextContentRef)
			{
				_type = type;
				_offset = offset;
				_status = status;
				_headerRef = headerRef;
				_nextContentRef = nextContentRef;
				_count = 0;
			}

			/// <summary>
			/// Used for header rows; both references are set to NotUsed.
			/// </summary>
			internal FileParamInfo(InfoType type, int value, int offset, int count, Status status)
			{
				_type = type;
				_value = value;
				_offset = offset;
				_count = count;
				_status = status;
				_headerRef = InternalFileParamType.NotUsed;
				_nextContentRef = InternalFileParamType.NotUsed;
			}

			public int Offset
			{
				get { return _offset; }
				set { _offset = value; }
			}

			public int Count
			{
				get { return _count; }
				set { _count = value; }
			}

			public int Value
			{
				get { return _value; }
				set { _value = value; }
			}

			public Status Status
			{
				get { return _status; }
				set { _status = value; }
			}

			public InternalFileParamType HeaderRef
			{
				get { return _headerRef; }
			}

			public InternalFileParamType NextContentRef
			{
				get { return _nextContentRef; }
				set { _nextContentRef = value; }
			}

			public InfoType Type
			{
				get { return _type; }
			}
		}

		/// <summary>
		/// The numbers group the fields: 1–5 are static and size headers, 100s are counts, 200s are
		/// length headers and 300s are contents; each length header n pairs with content n + 100,
		/// for example EncCEKLen 207 and EncCEK 307.
		/// </summary>
		protected enum InternalFileParamType
		{
			NotUsed = -1,
			// Static Headers

			MagicNumber = 1,
			Version = 2,
			Reserved = 3,

			// Size Headers

			FileSize = 4,
			HeaderSize = 5,

			// Count Headers
			EncCEKCount = 100,
			SGNCount = 101,
			SignerCertCount = 102,

			// Content Headers

			ContentEncAlgoIdLen = 200,
			EncAlgoParamLen = 201,
			EncContentDataLen = 202,
			HashAlgoIdLen = 203,
			EncContentDataHashLen = 204,
			CEKEncAlgoIdLen = 205,
			CEKEncAlgoParamLen = 206,
			EncCEKLen = 207,
			SGNAlgoIdLen = 208,
			SGNDataLen = 209,
			SignerCertDataLen = 210,

			// Contents

			ContentEncAlgoId = 300,
			EncAlgoParam = 301,
			EncContentData = 302,
			HashAlgoId = 303,
			EncContentDataHash = 304,
			CEKEncAlgoId = 305,
			CEKEncAlgoParam = 306,
			EncCEK = 307,
			SGNAlgoId = 308,
			SGNData = 309,
			SignerCert = 310
		}

		/// <summary>
		/// Bundles one field identifier with a pipe stream and a signal object, so they can be
		/// passed around as a single value.
		/// </summary>
		protected sealed class AsyncData
		{
			InternalFileParamType _type;
			PipeStream _pipeStream;
			ThreadSignal _result;

			internal AsyncData(InternalFileParamType type, PipeStream pipeStream, ThreadSignal result)
			{
				_type = type;
				_pipeStream = pipeStream;
				_result = result;
			}

			public InternalFileParamType Type
			{
				get { return _type; }
			}

			public PipeStream PipeStream
			{
				get { return _pipeStream; }
			}

			public ThreadSignal Result
			{
				get { return _result; }
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// The header rows must be in the table before the Update methods or Available run, since
		/// those methods index SGNCount and SignerCertCount.
		/// </summary>
		protected MivatraLiteVer1pt0() : base()
		{
			_paramInfo = new Dictionary<InternalFileParamType, FileParamInfo>();
			PumpHeaderIntoDictionary();
			PumpContentIntoDictionary();
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Traced layout: MagicNumber 0–1, FileSize 2–5, Version 6–7, Reserved 8–9, HeaderSize
		/// 10–13, the length fields 14–25, EncCEKCount at 26, the CEK lengths 27–32 and SGNCount at
		/// 33, so the fixed part ends at byte 34. Dictionary.Add throws on a duplicate key, so
		/// calling this a second time on the same table fails.
		/// </summary>
		protected void PumpHeaderIntoDictionary()
		{
			_paramInfo.Add(InternalFileParamType.MagicNumber, new FileParamInfo(InfoType.StaticHeader, 0, 0, 2, Status.Fixed));
			_paramInfo.Add(InternalFileParamType.FileSize, new FileParamInfo(InfoType.SizeHeader, 0, 2, 4, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.Version, new FileParamInfo(InfoType.StaticHeader, 0, 6, 2, Status.Fixed));
			_paramInfo.Add(InternalFileParamType.Reserved, new FileParamInfo(InfoType.StaticHeader, 0, 8, 2, Status.Fixed));
			_paramInfo.Add(InternalFileParamType.HeaderSize, new FileParamInfo(InfoType.SizeHeader, 0, 10, 4, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.ContentEncAlgoIdLen, new FileParamInfo(InfoType.ContentLengthHeader, 0, 14, 2, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.EncAlgoParamLen, new FileParamInfo(InfoType.ContentLengthHeader, 0, 16, 2, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.EncContentDataLen, new FileParamInfo(InfoType.ContentLengthHeader, 0, 18, 4, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.HashAlgoIdLen, new FileParamInfo(InfoType.ContentLengthHeader, 0, 22, 2, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.EncContentDataHashLen, new FileParamInfo(InfoType.ContentLengthHeader, 0, 24, 2, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.EncCEKCount, new FileParamInfo(InfoType.CountHeader, 0, 26, 1, Status.Ready));
			_paramInfo.Add(InternalFileParamType.CEKEncAlgoIdLen, new FileParamInfo(InfoType.ContentLengthHeader, 0, 27, 2, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.CEKEncAlgoParamLen, new FileParamInfo(InfoType.ContentLengthHeader, 0, 29, 2, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.EncCEKLen, new FileParamInfo(InfoType.ContentLengthHeader, 0, 31, 2, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.SGNCount, new FileParamInfo(InfoType.CountHeader, 0, 33, 1, Status.NotReady));
			_paramInfo.Add(InternalFileParamType.SGNAlgoIdLen, new FileParamInfo(InfoType.ContentLengthHeader, 0, 0, 0, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.SGNDataLen, new FileParamInfo(InfoType.ContentLengthHeader, 0, 0, 0, Status.AutoCompute));
			_paramInfo.Add(InternalFileParamType.SignerCertCount, new FileParamInfo(InfoType.CountHeader, 0, 0, 0, Status.NotReady));
			_paramInfo.Add(InternalFileParamType.SignerCertDataLen, new FileParamInfo(InfoType.ContentLengthHeader, 0, 0, 0, Status.AutoCompute));
		}

		/// <summary>
		/// Sums widths, not offsets, so the result is correct only while the rows do not overlap.
		/// Worked numbers: with no updates the sum is 34; with SGNCount = 1 and SignerCertCount = 1
		/// it is 34 + 2 + 2 + 1 + 2 = 41; with SGNCount = 0 and SignerCertCount = 1 it is 34 + 1 +
		/// 2 = 37.
		/// </summary>
		protected int ComputeHeaderSize()
		{
			int headerSize = 0;

			foreach (FileParamInfo fileParamInfo in _paramInfo.Values)
			{
				if (fileParamInfo.Type != InfoType.Content)
					headerSize += fileParamInfo.Count;
			}

			return headerSize;
		}

		/// <summary>
		/// Only a value of exactly 1 places the two signature length fields at 34 and 36 and the
		/// certificate count at 38. Any other value, including 0 or 2, puts the certificate count
		/// directly at 34.
		/// </summary>
		protected void UpdateVariableOffsetWhichDependsOnSGNCount()
		{
			if (_paramInfo[InternalFileParamType.SGNCount].Value == 1)
			{
				_paramInfo[InternalFileParamType.SGNAlgoIdLen].Offset = 34;
				_paramInfo[InternalFileParamType.SGNAlgoIdLen].Count = 2;

				_paramInfo[InternalFileParamType.SGNDataLen].Offset = 36;
				_paramInfo[InternalFileParamType.SGNDataLen].Count = 2;

				_paramInfo[InternalFileParamType.SignerCertCount].Offset = 38;
				_paramInfo[InternalFileParamType.SignerCertCount].Count = 1;
			}
			else
			{
				// No header params has been shifted down
				// Only SignerCertCount header is known to exists and SGNAlgoIdLen, SGNDataLen and thei contents will be empty.

				_paramInfo[InternalFileParamType.SignerCertCount].Offset = 34;
				_paramInfo[InternalFileParamType.SignerCertCount].Count = 1;
			}
		}

		/// <summary>
		/// Places the certificate data length directly after the certificate count. For example,
		/// offset 38 with width 1 gives 39, and offset 34 gives 35. Any value other than 1 leaves
		/// that row unchanged.
		/// </summary>
		protected void UpdateVariableOffsetWhichDependsOnSignerCertCount()
		{
			if(_paramInfo[InternalFileParamType.SignerCertCount].Value == 1)
			{
				_paramInfo[InternalFileParamType.SignerCertDataLen].Offset = _paramInfo[InternalFileParamType.SignerCertCount].Offset + _paramInfo[InternalFileParamType.SignerCertCount].Count;
				_paramInfo[InternalFileParamType.SignerCertDataLen].Count = 2;
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException for a type with no row in the table.
		/// </summary>
		protected bool IsHeader(InternalFileParamType type)
		{
			return (_paramInfo[type].Type != InfoType.Content);
		}

		/// <summary>
		/// Returns false only for signature fields while SGNCount is 0, or for signer certificate
		/// fields while SignerCertCount is 0. Every other type returns true without being looked
		/// up, even one that has no row in the table.
		/// </summary>
		protected bool Available(InternalFileParamType type)
		{
			// Check if the type belongs to SGNAlgo and if at least one SGN content exists.
			if ((type == InternalFileParamType.SGNAlgoIdLen || type == InternalFileParamType.SGNDataLen || type == InternalFileParamType.SGNAlgoId || type == InternalFileParamType.SGNData))
				if (_paramInfo[InternalFileParamType.SGNCount].Value == 0)
					return false;

			// Check if allowed to set ifSignerCert contents and if at least one SignerCert content exists.
			if ((type == InternalFileParamType.SignerCertDataLen || type == InternalFileParamType.SignerCert))
				if (_paramInfo[InternalFileParamType.SignerCertCount].Value == 0)
					return false;

			return true;
		}

		//****************************************************************************
		//		ParseEnum<TEnum>(int enumValue)
		//
		//	Utility function that tries to convert a casted Enum value into one the
		//	defined values in it. This operation shouldn't fail since the input values
		//	should already have been validated.
		//
		protected static TEnum ParseEnum<TEnum>(int enumValue)
		{
			// Enum.ToObject does not check that the number is a defined member, so an undefined
			// int comes back as an enum value carrying that number.
			return (TEnum)Enum.ToObject(typeof(TEnum), enumValue);
		}

		//****************************************************************************
		//		ValidateFileParamTypeValid(FileParamType indicatedType)
		//
		//	Utility function that checks if the indicatedType is supported among the
		//	SupportedParams. Fails with InvalidEnumArgumentException if it isn't supported.
		protected void ValidateFileParamTypeValid(MivatraParam indicatedType)
		{
			// A linear equality scan; the first match returns without throwing.
			foreach (MivatraParam supportedParam in SupportedParams)
			{
				if (supportedParam == indicatedType)
					return;
			}

			// The message is formatted with the enum type, and the offending value is passed as an
			// int.
			throw new InvalidEnumArgumentException(string.Format(MivatraMsg.FileParamTypeValidation, typeof(MivatraParam)), (int)indicatedType, typeof(MivatraParam));
		}

		protected void ValidateAvailability(InternalFileParamType type)
		{
			if (!Available(type))
				throw new ArgumentException(MivatraMsg.ParamNotAvailableYet);
		}

		protected void ValidateNotHeader(InternalFileParamType internalType)
		{
			if (IsHeader(internalType))
				throw new ArgumentException(MivatraMsg.ParamIsHeader);
		}

		protected void ValidateIndexValid(int index)
		{
			// Only index 0 is accepted; any other value, negative ones included, throws.
			if (index != 0)
				throw new ArgumentOutOfRangeException("index", MivatraMsg.IndexMustBe0);
		}

		/// <summary>
		/// Static, because it depends only on the flag passed in and not on the table.
		/// </summary>
		protected static void ValidateNoCancellation(bool operationCancelled)
		{
			if (operationCancelled)
				throw new InvalidOperationException(MivatraMsg.OperationCancelled);
		}
		#endregion
	}
}
