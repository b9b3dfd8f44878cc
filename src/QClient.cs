/*
 * Wraps a native client library through P/Invoke and exposes it to Unity scripts as one component.
 * Start initializes the native side with two static callbacks. Those callbacks forward upload
 * progress and completion to the delegates on the instance held in self. Pointers returned by the
 * library are read into managed strings, structs or a DataSet, and most are then passed to
 * DestroyMemory to free the native buffer. GetDataSet decodes a header-prefixed binary packet of
 * column definitions and row values into typed DataTables. OnDestroy shuts the native client down.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Pairs a numeric error code with its message, as built by QClient.Error from two native calls.
/// </summary>
public class APIError
{
	public APIError(int code, string message)
	{
		this.code = code;
		this.message = message;
	}

	public int code { get; set; }
	public string message { get; set; }
}

public class QClient : MonoBehaviour
{
	/// <summary>
	/// Holds the result of InitializeClient and stays false until Start has run.
	/// </summary>
	public bool bInitialized { get; set; }
	/// <summary>
	/// The instance whose Start ran last; the static upload callbacks reach the instance delegates
	/// through it, so they only log while it is null.
	/// </summary>
	public static QClient self { get; set; }

	public FILE_UPLOAD_PROCESS fileUploadChangedEvent;
	public FILE_UPLOAD_COMPLETED fileUploadCompletedEvent;

	/// <summary>
	/// Static readonly fields keep the delegate objects handed to native code referenced, so the
	/// garbage collector cannot reclaim them while the library may still call them.
	/// </summary>
	private static readonly FILE_UPLOAD_PROCESS uploadProcessCallback = OnFileUploadChanged;
	private static readonly FILE_UPLOAD_COMPLETED uploadCompletedCallback = OnFileUploadCompleted;

	void Start()
	{
		// Initialization runs before self is assigned, so on a first start any callback fired
		// during InitializeClient finds self null and is only logged.
		bInitialized = InitializeClient(uploadProcessCallback, uploadCompletedCallback);
		self = this;
	}

	void Update()
	{
	}

	static public void OnFileUploadCompleted(String filename, API_ERROR status)
	{
		Debug.Log("status=" + status);
		// Forwarding is skipped when no instance has started or no handler is registered; the log
		// line above runs either way.
		if (self != null && self.fileUploadCompletedEvent != null)
		{
			self.fileUploadCompletedEvent(filename, status);
		}
	}

	static public void OnFileUploadChanged(String filename, UInt32 total, UInt32 progress)
	{
		Debug.Log("progress=" + progress);
		if (self != null && self.fileUploadChangedEvent != null)
		{
			self.fileUploadChangedEvent(filename, total, progress);
		}
	}

	/// <summary>
	/// Each read makes two native calls and returns a new APIError; the message is copied out as
	/// UTF-16 before its buffer is freed.
	/// </summary>
	public APIError Error
	{
		get
		{
			int iErrorCode = GetErrorCode();
			IntPtr hr = GetErrorMessage();
			string sErrorMsg = Marshal.PtrToStringUni(hr);
			DestroyMemory(hr);
			return new APIError(iErrorCode, sErrorMsg);
		}
	}

	public delegate void FILE_UPLOAD_PROCESS(string filename, uint total, uint progress);

	public delegate void FILE_UPLOAD_COMPLETED(string filename, API_ERROR status);

	/// <summary>
	/// Replaces both handlers at once; passing null for either silences that event, because the
	/// static forwarders check for null.
	/// </summary>
	public void SetEventHandler(FILE_UPLOAD_PROCESS process, FILE_UPLOAD_COMPLETED completed)
	{
		fileUploadChangedEvent = process;
		fileUploadCompletedEvent = completed;
	}

	public void SetAuthorizeToken(string token)
	{
		SetToken(token);
	}

	public string Login(string username, string password)
	{
		// Null or empty credentials return an empty string without calling native code.
		if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
			return string.Empty;

		IntPtr hr = UserLogin(username, password);
		// The response is copied out as an ANSI string before the native buffer is released.
		string szResponse = Marshal.PtrToStringAnsi(hr);
		DestroyMemory(hr);

		return szResponse;
	}

	public string Register(string username, string password, uint code)
	{
		if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
			return string.Empty;

		// Passwords must be 6 to 18 characters inclusive, so a 5- or 19-character password returns
		// an empty string without a native call.
		if (password.Length < 6 || password.Length > 18)
			return string.Empty;

		if (code <= 0)
			return string.Empty;

		IntPtr hr = UserRegister(username, password, code);
		string szResponse = Marshal.PtrToStringAnsi(hr);
		DestroyMemory(hr);

		return szResponse;
	}

	public string CreateRequestUrl(string pathname, uint expire = 60)
	{
		if (string.IsNullOrEmpty(pathname))
			return string.Empty;

		// A zero expire falls back to the default of 60.
		if (expire <= 0)
			expire = 60;

		// The string returned for the path is freed after copying and then appended to a fixed
		// base address.
		IntPtr hr = CreateFileAuthorization(pathname, expire);
		string filename = Marshal.PtrToStringAnsi(hr);
		DestroyMemory(hr);
		return string.Format("http://storage.example:10240/{0}", filename);
	}

	public bool SendVerifyCode(string phone)
	{
		if (string.IsNullOrEmpty(phone))
			return false;

		return SendPhoneVerifyCode(phone);
	}

	public DiskInfoResult QueryDiskInfo()
	{
		IntPtr hr = QueryDiskInformation();
		// A null pointer yields an empty DiskInfoResult rather than null.
		if (hr == IntPtr.Zero)
			return new DiskInfoResult();

		var result = new DiskInfoResult();
		// The buffer starts with a DiskInfo struct, followed by as many ExtendDiskSpacePacket
		// entries as its extends field gives.
		var DiskInfo = (DiskInfo) Marshal.PtrToStructure(hr, typeof(DiskInfo));
		result.extends = DiskInfo.extends;
		result.available = DiskInfo.available;
		result.total = DiskInfo.total;
		result.used = DiskInfo.used;
		result.additionals = new List<ExtendDiskSpacePacket>();
		// Entries begin right after the marshalled size of DiskInfo and are read 40 bytes apart;
		// if DiskInfo marshals to 24 bytes, entry i = 2 is read at hr + 24 + 80.
		var offset = Marshal.SizeOf<DiskInfo>(DiskInfo);
		if (DiskInfo.extends > 0)
		{
			var pOffset = (IntPtr) ((uint) offset);
			for (var i = 0; i < DiskInfo.extends; i++)
			{
				var addr = hr + (int) pOffset + i * 40;
				var packet = (ExtendDiskSpacePacket) Marshal.PtrToStructure(addr, typeof(ExtendDiskSpacePacket));
				result.additionals.Add(packet);
			}
		}

		return result;
	}

	public DataSet QueryCategories(uint parentID)
	{
		// Both queries pass the native buffer to GetDataSet, which frees it, or returns null when
		// the pointer is null.
		IntPtr hr = GetCategory(parentID);
		return GetDataSet(hr);
	}

	public DataSet QueryRemoteFiles(uint page, uint size, string keywords)
	{
		IntPtr hr = GetFiles(page, size, keywords);
		return GetDataSet(hr);
	}

	public bool RemoveFile(UInt64 id)
	{
		return RemoveFileItem(id);
	}

	public bool RemoveDriveItem(UInt32 id)
	{
		return RemoveDiskItem(id);
	}

	public bool UploadFile(uint id, string name, uint cate_id, byte axis, UInt16 width, UInt16 height, UInt16 depth,
		string thumbnail, string filename)
	{
		// Logs every argument and then forwards them unchanged, returning the native success flag.
		Debug.Log("id=" + id + ":name=" + name + ":cate_id=" + cate_id + ":axis=" + axis + ":width=" + width + ":height="
		          + height + ":depth=" + depth + ":thumbnail=" + thumbnail + ":filename=" + filename);
		return UploadFileItem(id, name, cate_id, axis, width, height, depth, thumbnail, filename);
	}

	/// <summary>
	/// Every import uses the ANSI charset, so string arguments go out as ANSI even though error
	/// messages and DataSet text are read back as UTF-16.
	/// </summary>
	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern void DestroyClient();

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern void DestroyMemory(IntPtr HANDLER);

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern void SetToken(string TOKEN);

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern int GetErrorCode();

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern IntPtr GetErrorMessage();

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern bool InitializeClient(FILE_UPLOAD_PROCESS PROCESS, FILE_UPLOAD_COMPLETED COMPLETED);

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern IntPtr QueryDiskInformation();

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern IntPtr GetFiles(uint page, uint size, string keywords);

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern IntPtr GetCategory(uint parent_id);

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern IntPtr UserLogin(string phone, string password);

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern IntPtr UserRegister(string phone, string password, uint code);

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern IntPtr CreateFileAuthorization(string filename, uint expire);

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern bool RemoveFileItem(ulong id);

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern bool RemoveDiskItem(uint id);

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern bool SendPhoneVerifyCode(string phone);

	[DllImport("QClient", CharSet = CharSet.Ansi, SetLastError = true)]
	public static extern bool UploadFileItem(uint id, string name, uint cate_id, byte axis, UInt16 width, UInt16 height,
		UInt16 depth, string thumbnail, string filename);

	/// <summary>
	/// Shuts down the native client when the component is destroyed.
	/// </summary>
	public void OnDestroy()
	{
		DestroyClient();
	}

	/// <summary>
	/// Decodes a native packet into a DataSet and frees it; a null pointer returns null without
	/// freeing. The payload holds a table count, then each table's column definitions ended by a
	/// terminator byte, then per table a row count and rows of length-prefixed UTF-16 values in
	/// column order.
	/// </summary>
	protected DataSet GetDataSet(IntPtr hr, string name = "DataTable")
	{
		if (hr == IntPtr.Zero)
		{
			return null;
		}

		// An empty name falls back to the default, so the DataSet always has a name.
		if (string.IsNullOrEmpty(name))
			name = "DataTable";

		DataSet data = new DataSet(name);

		int headerSize = Marshal.SizeOf<PacketHeader>();
		// The header's length counts the header itself, so subtracting its size gives the payload
		// size; a payload of zero or less still yields an empty, freed DataSet.
		int length = Marshal.PtrToStructure<PacketHeader>(hr).length - headerSize;
		if (length > 0)
		{
			byte[] bytes = new byte[length];
			Marshal.Copy(hr + headerSize, bytes, 0, length);
			int offset = 0;
			int tableColumns = 0;
			// The first four payload bytes hold the table count, read in machine byte order.
			uint tables = System.BitConverter.ToUInt32(bytes, offset);
			offset += 4;
			if (tables > 0)
			{
				byte nColumnStart = 0;
				for (uint i = 0; i < tables; i++)
				{
					var dataTable = new DataTable($"Table-{i}");
					while (true)
					{
						// Each column definition starts with a type byte; the byte 0x0A instead
						// ends the current table's column list.
						nColumnStart = bytes[offset++];
						if (nColumnStart == 0x0A)
						{
							tableColumns++;
							break;
						}

						// Type bytes other than 49, 50 and 51 give a String column.
						Type type = System.Type.GetType("System.String");
						switch (nColumnStart)
						{
							case 49:
								type = System.Type.GetType("System.Double");
								break;
							case 50:
								type = System.Type.GetType("System.UInt64");
								break;
							case 51:
								type = System.Type.GetType("System.Boolean");
								break;
						}

						// The name is read from native memory at the matching offset, then the
						// offset skips its characters plus the two-byte terminator; a 4-character
						// name advances it by 10.
						string columnName = Marshal.PtrToStringUni(hr + headerSize + offset, UniStringLength(bytes, offset));
						offset += UniStringLength(bytes, offset) * 2 + 2;
						var column = new DataColumn(columnName, type);
						dataTable.Columns.Add(column);
						// Reaching the end of the payload ends the column loop early.
						if (offset >= bytes.Length)
							break;
					}

					data.Tables.Add(dataTable);
				}

				for (uint i = 0; i < tables; i++)
				{
					// Row blocks follow all column definitions in table order, each prefixed by
					// its row count; a zero count moves on to the next table.
					uint count = System.BitConverter.ToUInt32(bytes, offset);
					offset += sizeof(uint);
					if (count <= 0)
						continue;

					for (long j = 0; j < count; j++)
					{
						var dataTable = data.Tables[(int) i];
						var dataRow = dataTable.NewRow();
						for (int k = 0; k < dataTable.Columns.Count; k++)
						{
							var column = dataTable.Columns[k];
							// Each value is prefixed by its byte length, halved to a character
							// count and capped by the bytes left; a prefix of 8 reads 4
							// characters.
							uint nTextStartAt = System.BitConverter.ToUInt32(bytes, offset);
							offset += 4;
							int textChars = (int) Math.Min((long) nTextStartAt / 2, (long) (bytes.Length - offset) / 2);
							var strText = Marshal.PtrToStringUni(hr + headerSize + offset, textChars);
							if (column.DataType == System.Type.GetType("System.Double"))
							{
								// Convert throws on text that does not parse as a number, using
								// the current culture.
								dataRow[k] = Convert.ToDouble(strText);
							}
							else if (column.DataType == System.Type.GetType("System.UInt64"))
							{
								dataRow[k] = Convert.ToUInt64(strText);
							}
							else if (column.DataType == System.Type.GetType("System.Boolean"))
							{
								if (String.Compare(strText, "true", true) == 0)
								{
									dataRow[k] = true;
								}
								else if (String.Compare(strText, "false", true) == 0)
								{
									dataRow[k] = false;
								}
								else
								{
									// Text that is neither true nor false (ignoring case) is read
									// as true when the value's first byte is non-zero.
									dataRow[k] = bytes[offset] > 0;
								}
							}
							else
							{
								dataRow[k] = strText;
							}

							// The offset advances by the declared byte length, not by the
							// characters actually read.
							offset += (int) nTextStartAt;
						}

						dataTable.Rows.Add(dataRow);
					}
				}
			}
		}

		DestroyMemory(hr);
		return data;
	}

	/// <summary>
	/// Counts UTF-16 code units from start up to a two-byte zero terminator or the array's end,
	/// stepping two bytes at a time; two non-zero pairs followed by a zero pair give 2.
	/// </summary>
	private static int UniStringLength(byte[] bytes, int start)
	{
		int end = start;
		while (end + 1 < bytes.Length && (bytes[end] != 0 || bytes[end + 1] != 0))
			end += 2;
		return (end - start) / 2;
	}
}
