// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;
using Thrift.Transport;

namespace Thrift.Protocol
{
	/// <summary>
	/// The Thrift binary protocol: big-endian integers, length-prefixed UTF-8 strings and binaries,
	/// field headers of type byte plus i16 id, list headers of element type byte plus i32 count.
	/// Message headers are written strict (i32 0x80010000 | type, name, seqid); both the strict and
	/// the old form (name, type byte, seqid) are read.
	/// </summary>
	public class TBinaryProtocol : TProtocol
	{
		private const uint VersionMask = 0xffff0000;
		private const uint Version1 = 0x80010000;

		private readonly byte[] buffer = new byte[8];

		public TBinaryProtocol(TTransport trans) : base(trans)
		{
		}

		public override void WriteMessageBegin(TMessage message)
		{
			WriteI32(unchecked((int)(Version1 | (uint)message.Type)));
			WriteString(message.Name);
			WriteI32(message.SeqID);
		}

		public override void WriteMessageEnd()
		{
		}

		public override void WriteStructBegin(TStruct struc)
		{
		}

		public override void WriteStructEnd()
		{
		}

		public override void WriteFieldBegin(TField field)
		{
			WriteByte((byte)field.Type);
			BinaryPrimitives.WriteInt16BigEndian(buffer, field.ID);
			Transport.Write(buffer, 0, 2);
		}

		public override void WriteFieldEnd()
		{
		}

		public override void WriteFieldStop()
		{
			WriteByte((byte)TType.Stop);
		}

		public override void WriteListBegin(TList list)
		{
			WriteByte((byte)list.ElementType);
			WriteI32(list.Count);
		}

		public override void WriteListEnd()
		{
		}

		public override void WriteI32(int i32)
		{
			BinaryPrimitives.WriteInt32BigEndian(buffer, i32);
			Transport.Write(buffer, 0, 4);
		}

		public override void WriteString(string s)
		{
			WriteBinary(Encoding.UTF8.GetBytes(s));
		}

		public override void WriteBinary(byte[] b)
		{
			WriteI32(b.Length);
			Transport.Write(b, 0, b.Length);
		}

		public override TMessage ReadMessageBegin()
		{
			int size = ReadI32();
			if (size < 0)
			{
				if (((uint)size & VersionMask) != Version1)
				{
					throw new TProtocolException(TProtocolException.INVALID_DATA, "bad message version " + ((uint)size).ToString("x8"));
				}
				TMessageType type = (TMessageType)(size & 0xff);
				string name = ReadString();
				return new TMessage(name, type, ReadI32());
			}
			string oldName = Encoding.UTF8.GetString(ReadBytes(size));
			TMessageType oldType = (TMessageType)ReadByte();
			return new TMessage(oldName, oldType, ReadI32());
		}

		public override void ReadMessageEnd()
		{
		}

		public override TStruct ReadStructBegin()
		{
			return new TStruct();
		}

		public override void ReadStructEnd()
		{
		}

		public override TField ReadFieldBegin()
		{
			TType type = (TType)ReadByte();
			if (type == TType.Stop)
			{
				return new TField(string.Empty, type, 0);
			}
			ReadAll(buffer, 2);
			return new TField(string.Empty, type, BinaryPrimitives.ReadInt16BigEndian(buffer));
		}

		public override void ReadFieldEnd()
		{
		}

		public override TList ReadListBegin()
		{
			TType elementType = (TType)ReadByte();
			return new TList(elementType, ReadSize());
		}

		public override void ReadListEnd()
		{
		}

		public override int ReadI32()
		{
			ReadAll(buffer, 4);
			return BinaryPrimitives.ReadInt32BigEndian(buffer);
		}

		public override string ReadString()
		{
			return Encoding.UTF8.GetString(ReadBinary());
		}

		public override byte[] ReadBinary()
		{
			return ReadBytes(ReadSize());
		}

		internal override void SkipBytes(int count)
		{
			ReadAll(buffer, count);
		}

		internal override void ReadMapBegin(out TType keyType, out TType valueType, out int count)
		{
			keyType = (TType)ReadByte();
			valueType = (TType)ReadByte();
			count = ReadSize();
		}

		private void WriteByte(byte b)
		{
			buffer[0] = b;
			Transport.Write(buffer, 0, 1);
		}

		private byte ReadByte()
		{
			ReadAll(buffer, 1);
			return buffer[0];
		}

		private int ReadSize()
		{
			int size = ReadI32();
			if (size < 0)
			{
				throw new TProtocolException(TProtocolException.INVALID_DATA, "negative size " + size);
			}
			return size;
		}

		/// <summary>
		/// Large lengths are read in pieces, so a corrupt length fails at the end of the data
		/// instead of allocating its full size first.
		/// </summary>
		private byte[] ReadBytes(int count)
		{
			const int Piece = 65536;
			if (count <= Piece)
			{
				byte[] bytes = new byte[count];
				ReadAll(bytes, count);
				return bytes;
			}
			using (MemoryStream stream = new MemoryStream())
			{
				byte[] piece = new byte[Piece];
				for (int left = count; left > 0; left -= Piece)
				{
					int n = Math.Min(left, Piece);
					ReadAll(piece, n);
					stream.Write(piece, 0, n);
				}
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Reads exactly count bytes; data that ends early is invalid, not a transport fault, so
		/// the callers' catch (TProtocolException) sees a truncated body.
		/// </summary>
		private void ReadAll(byte[] buf, int count)
		{
			int got = 0;
			while (got < count)
			{
				int n = Transport.Read(buf, got, count - got);
				if (n <= 0)
				{
					throw new TProtocolException(TProtocolException.INVALID_DATA, "data ends after " + got + " of " + count + " bytes");
				}
				got += n;
			}
		}
	}
}
