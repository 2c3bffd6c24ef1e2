/*
 * Speaks LDAP over one TCP stream and builds each BER tag-length-value element by hand. The
 * constructor connects and binds. Search and Modify each Send one request and then Receive its
 * responses. Receive reads messages in arrival order until the final result, and throws a
 * DirectoryException when the result code is not zero. Message ids are not matched, so requests
 * must run one at a time. Entry and Reader parse the nested elements of the responses.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A synchronous LDAP v3 connection to a directory (port 389): simple bind, search and modify,
	/// BER-encoded over one socket. (Mono's LDAP library reads on a background thread that can end the
	/// process when a connection closes.)
	/// </summary>
	internal class DirectoryConnection : IDisposable
	{
		/// <summary>
		/// These are LDAP protocol codes: baseObject and wholeSubtree scopes, and the replace
		/// operation.
		/// </summary>
		public const int ScopeBase = 0;
		public const int ScopeSubtree = 2;
		public const int ModifyReplace = 2;

		private TcpClient _client;
		private Stream _stream;
		/// <summary>
		/// It is incremented before each send, so the bind gets id 1.
		/// </summary>
		private int _messageId = 0;

		/// <summary>Connects and binds as dn; throws a DirectoryException when either fails.</summary>
		public DirectoryConnection(string server, string dn, string password)
		{
			try
			{
				_client = new TcpClient(server, 389);
				_stream = _client.GetStream();
				// This is a bind request: version 3, the name, then the simple password under
				// context tag 0x80. A null password is sent as empty bytes.
				Send(0x60, Integer(0x02, 3), Text(dn), Element(0x80, Encoding.UTF8.GetBytes(password ?? "")));
				Receive(null);
			}
			catch (Exception ex)
			{
				Dispose();
				// Callers catch one exception type: directory errors pass through as they are, and
				// all others are wrapped.
				throw ex as DirectoryException ?? new DirectoryException(ex.Message, ex);
			}
		}

		/// <summary>The entries below (or at) baseDn that match an RFC 4515 filter of =, present (=*), &amp;, | and !.</summary>
		public Entry[] Search(string baseDn, int scope, string filter, params string[] attributes)
		{
			byte[][] names = new byte[attributes.Length][];
			for (int i = 0; i < attributes.Length; i++)
				names[i] = Text(attributes[i]);
			int position = 0;
			// This is a search request: base, scope, dereference-aliases 0, no size or time limit,
			// typesOnly false, then the filter and the attribute list.
			Send(0x63, Text(baseDn), Integer(0x0a, scope), Integer(0x0a, 0), Integer(0x02, 0), Integer(0x02, 0),
				Element(0x01, new byte[] { 0 }), Filter(filter, ref position), Element(0x30, names));
			ArrayList entries = new ArrayList();
			Receive(entries);
			return (Entry[])entries.ToArray(typeof(Entry));
		}

		/// <summary>Replaces (ModifyReplace) an attribute's values of the entry dn.</summary>
		public void Modify(string dn, int operation, string attribute, params string[] values)
		{
			byte[][] encoded = new byte[values.Length][];
			for (int i = 0; i < values.Length; i++)
				encoded[i] = Text(values[i]);
			// This is a modify request: the dn, then a list holding one change, which is the
			// operation plus the attribute and its value set (0x31).
			Send(0x66, Text(dn), Element(0x30, Element(0x30, Integer(0x0a, operation), Element(0x30, Text(attribute), Element(0x31, encoded)))));
			Receive(null);
		}

		public void Dispose()
		{
			try
			{
				// 0x42 is the empty unbind request. An IOException is ignored so the socket still
				// gets closed.
				if (_stream != null)
					Send(0x42);
			}
			catch (IOException)
			{
			}
			if (_client != null)
				_client.Close();
			// With both set to null, a second Dispose sends nothing and closes nothing.
			_client = null;
			_stream = null;
		}

		private void Send(int operation, params byte[][] parts)
		{
			_messageId++;
			byte[] message = Element(0x30, Integer(0x02, _messageId), Element(operation, parts));
			_stream.Write(message, 0, message.Length);
		}

		/// <summary>Reads the answers to the last request, adding search entries to entries; throws unless it succeeded.</summary>
		private void Receive(ArrayList entries)
		{
			while (true)
			{
				// The first element inside the envelope is the message id, which is skipped. The
				// second is the operation.
				Reader message = new Reader(ReadElement(_stream, out int tag));
				message.Next(out tag);
				byte[] operation = message.Next(out int operationTag);
				// 0x64 is a search entry, and 0x73 is a search reference, which is skipped.
				// Anything else is the final result.
				if (operationTag == 0x64)
				{
					entries.Add(new Entry(operation));
					continue;
				}
				if (operationTag == 0x73)
					continue;
				Reader result = new Reader(operation);
				int code = ToInteger(result.Next(out tag));
				// This skips the matchedDN before reading the diagnostic text.
				result.Next(out tag);
				string diagnosticMessage = Encoding.UTF8.GetString(result.Next(out tag));
				if (code != 0)
					throw new DirectoryException("The directory refused the request (" + code + "): " + diagnosticMessage);
				return;
			}
		}

		/// <summary>An entry of a search: its name and its attributes' values (names case-insensitive).</summary>
		public class Entry
		{
			/// <summary>
			/// A repeated attribute name replaces the earlier values.
			/// </summary>
			private Hashtable _attributes = new Hashtable(StringComparer.OrdinalIgnoreCase);

			internal Entry(byte[] content)
			{
				Reader entry = new Reader(content);
				DN = Encoding.UTF8.GetString(entry.Next(out int tag));
				Reader attributes = new Reader(entry.Next(out tag));
				while (attributes.More)
				{
					Reader attribute = new Reader(attributes.Next(out tag));
					string name = Encoding.UTF8.GetString(attribute.Next(out tag));
					Reader values = new Reader(attribute.Next(out tag));
					ArrayList list = new ArrayList();
					while (values.More)
						list.Add(Encoding.UTF8.GetString(values.Next(out tag)));
					_attributes[name] = (string[])list.ToArray(typeof(string));
				}
			}

			public string DN { get; private set; }

			/// <summary>The attribute's values; none when the entry lacks it.</summary>
			public string[] GetAll(string name)
			{
				// The Hashtable gives null for a missing name, which becomes an empty array.
				return (string[])_attributes[name] ?? new string[0];
			}

			/// <summary>The attribute's first value, or null.</summary>
			public string Get(string name)
			{
				string[] values = GetAll(name);
				return values.Length > 0 ? values[0] : null;
			}
		}

		/// <summary>
		/// On entry, position points at a '('; on return, it is just past the matching ')'. For
		/// example, "(&amp;(a=1)(b=*))" encodes its two children inside an and-set (0xa0). '|'
		/// gives 0xa1 and '!' gives 0xa2.
		/// </summary>
		private static byte[] Filter(string filter, ref int position)
		{
			position++; // (
			char kind = filter[position];
			byte[] encoded;
			if (kind == '&' || kind == '|' || kind == '!')
			{
				position++;
				ArrayList parts = new ArrayList();
				while (filter[position] == '(')
					parts.Add(Filter(filter, ref position));
				encoded = Element(kind == '&' ? 0xa0 : kind == '|' ? 0xa1 : 0xa2, (byte[][])parts.ToArray(typeof(byte[])));
			}
			else
			{
				int equals = filter.IndexOf('=', position);
				// The value ends at the first ')' after the '='. A literal ')' has to arrive
				// escaped as \29.
				int end = filter.IndexOf(')', equals);
				string attribute = filter.Substring(position, equals - position);
				string value = filter.Substring(equals + 1, end - equals - 1);
				// A value of "*" gives a present filter (0x87) holding the bare attribute name.
				// Any other value gives an equality match (0xa3).
				encoded = value == "*" ? Element(0x87, Encoding.UTF8.GetBytes(attribute)) : Element(0xa3, Text(attribute), Element(0x04, Unescape(value)));
				position = end;
			}
			position++; // )
			return encoded;
		}

		/// <summary>A filter value's bytes, with its \xx escapes undone.</summary>
		private static byte[] Unescape(string value)
		{
			MemoryStream bytes = new MemoryStream();
			for (int i = 0; i < value.Length; i++)
			{
				// For example, "a\2ab" gives the bytes 'a', 0x2a, 'b'. The i += 2 below skips the
				// two hex digits.
				byte[] next = value[i] == '\\' ? new byte[] { Convert.ToByte(value.Substring(i + 1, 2), 16) } : Encoding.UTF8.GetBytes(value[i].ToString());
				bytes.Write(next, 0, next.Length);
				if (value[i] == '\\')
					i += 2;
			}
			return bytes.ToArray();
		}

		private static byte[] Text(string value)
		{
			return Element(0x04, Encoding.UTF8.GetBytes(value ?? ""));
		}

		private static byte[] Integer(int tag, int value)
		{
			byte[] bytes = BitConverter.GetBytes(value);
			Array.Reverse(bytes);
			int start = 0;
			// This drops leading bytes that two's complement does not need, but keeps at least
			// one. For example, 3 becomes 03, 128 becomes 00 80, and -1 becomes ff.
			while (start < 3 && (bytes[start] == 0 && bytes[start + 1] < 0x80 || bytes[start] == 0xff && bytes[start + 1] >= 0x80))
				start++;
			byte[] trimmed = new byte[4 - start];
			Array.Copy(bytes, start, trimmed, 0, trimmed.Length);
			return Element(tag, trimmed);
		}

		private static int ToInteger(byte[] bytes)
		{
			// This sign-extends the value: {0xff} gives -1, and {0x00, 0x80} gives 128.
			int value = bytes.Length > 0 && bytes[0] >= 0x80 ? -1 : 0;
			foreach (byte b in bytes)
				value = (value << 8) | b;
			return value;
		}

		private static byte[] Element(int tag, params byte[][] parts)
		{
			MemoryStream content = new MemoryStream();
			foreach (byte[] part in parts)
				content.Write(part, 0, part.Length);
			MemoryStream element = new MemoryStream();
			element.WriteByte((byte)tag);
			long length = content.Length;
			// Lengths under 128 use one byte. Longer ones use 0x84 followed by four big-endian
			// bytes, so 300 becomes 84 00 00 01 2c.
			if (length < 0x80)
				element.WriteByte((byte)length);
			else
			{
				byte[] lengthBytes = BitConverter.GetBytes((int)length);
				Array.Reverse(lengthBytes);
				element.WriteByte(0x84);
				element.Write(lengthBytes, 0, 4);
			}
			content.WriteTo(element);
			return element.ToArray();
		}

		private static byte[] ReadElement(Stream stream, out int tag)
		{
			tag = ReadByte(stream);
			int length = ReadByte(stream);
			if (length >= 0x80)
			{
				// In the long form, the low seven bits give the number of length bytes that
				// follow.
				int count = length & 0x7f;
				length = 0;
				for (int i = 0; i < count; i++)
					length = (length << 8) | ReadByte(stream);
			}
			byte[] content = new byte[length];
			for (int read = 0; read < length; )
			{
				// Read may return only part of the content, so the loop repeats. A result of 0
				// means the stream has ended.
				int got = stream.Read(content, read, length - read);
				if (got <= 0)
					throw new DirectoryException("The directory closed the connection.");
				read += got;
			}
			return content;
		}

		private static int ReadByte(Stream stream)
		{
			int value = stream.ReadByte();
			if (value < 0)
				throw new DirectoryException("The directory closed the connection.");
			return value;
		}

		/// <summary>Reads the elements of a constructed element's content one after another.</summary>
		private class Reader
		{
			private MemoryStream _content;

			public Reader(byte[] content)
			{
				_content = new MemoryStream(content);
			}

			public bool More
			{
				get { return _content.Position < _content.Length; }
			}

			public byte[] Next(out int tag)
			{
				return ReadElement(_content, out tag);
			}
		}
	}

	/// <summary>A directory could not be reached or refused a request.</summary>
	internal class DirectoryException : Exception
	{
		public DirectoryException(string message, Exception innerException = null) : base(message, innerException)
		{
		}
	}
}
