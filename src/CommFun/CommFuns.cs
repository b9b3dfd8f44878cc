/*
 * Static helpers for a Unity app: they map relative file names onto platform folders, read and
 * write files, XML and PlayerPrefs, check input against regexes, format counts and timestamps, and
 * build the local and remote paths of catalogue, component and render assets. Most path builders
 * cut a URL down to its bare file name through GetFileNameForUrl and GetListForStrSpace and then
 * add a folder prefix, so those two methods decide how stored names look. XML readers decode bytes
 * through GetUTF8String, which drops a leading byte order mark before LoadXml sees it. The
 * writable data folder is resolved once and cached in dataPath, and DeepCopy keeps its recursion
 * state in two static lists that it pushes and pops in step.
 */
using ZalreRen;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Random = System.Random;

namespace CommFun
{
  /// <summary>
  /// Stateless apart from the cached data folder and the DeepCopy tracking lists; several members
  /// are extension methods on string, DateTime or any T.
  /// </summary>
  public static class CommFuns
  {
    /// <summary>
    /// Anchored: a leading 1, then one or more digits from 3 to 9, then exactly nine more digits.
    /// </summary>
    private static Regex RegPhone = new Regex("^[1][3-9]+\\d{9}$");
    /// <summary>
    /// Anchored, digits only; a sign, space, decimal point or empty string does not match.
    /// </summary>
    private static Regex RegNumber = new Regex("^[0-9]+$");
    /// <summary>
    /// Anchored: an alphanumeric first character, a local part of letters, digits, dot, underscore
    /// or hyphen, an @, then a domain of the same characters whose last character is also from that
    /// set.
    /// </summary>
    private static Regex RegEmail = new Regex("^([a-zA-Z0-9])+([.a-zA-Z0-9_-])*@([.a-zA-Z0-9_-])+([.a-zA-Z0-9_-]+)+([.a-zA-Z0-9_-])$");
    /// <summary>
    /// Unanchored and one character wide, so Match succeeds if any character in the 一 to 龥 range
    /// appears; RemoveChinese uses the same range written as code points.
    /// </summary>
    private static Regex RegCHZN = new Regex("[一-龥]");
    /// <summary>
    /// An optional area code of three or four digits, written either in parentheses or followed by
    /// a hyphen, then seven or eight digits.
    /// </summary>
    private static Regex RegFixationPhone = new Regex("^(\\(\\d{3,4}\\)|\\d{3,4}-)?\\d{7,8}$");
    /// <summary>
    /// Six to twenty-two characters, each a letter, digit or @.
    /// </summary>
    private static Regex RegPasswork = new Regex("^[\\@A-Za-z0-9]{6,22}$");
    /// <summary>
    /// Exactly six letters or digits.
    /// </summary>
    private static Regex RegRegisterCode = new Regex("^[A-Za-z0-9]{6}$");
    /// <summary>
    /// Exactly six digits.
    /// </summary>
    private static Regex RegVerificationCode = new Regex("^[0-9]{6}$");
    /// <summary>
    /// Lazily filled by GetDataPath; string.Empty means not yet resolved.
    /// </summary>
    private static string dataPath = string.Empty;
    /// <summary>
    /// Objects DeepCopy is copying on the current recursion path; index i here pairs with index i
    /// in deepCopyTargets.
    /// </summary>
    private static List<object> deepCopySources = new List<object>();
    /// <summary>
    /// The copies made for the matching entries in deepCopySources, so a reference cycle resolves
    /// to the copy already being built.
    /// </summary>
    private static List<object> deepCopyTargets = new List<object>();

    /// <summary>
    /// Removes every run of carriage returns and line feeds, joining lines with nothing between
    /// them.
    /// </summary>
    public static string RemoveIllegalCharacters(string input) => Regex.Replace(input, "[\\r\\n]+", "");

    /// <summary>
    /// Overwrites the file at strPath (FileMode.Create truncates) with the string returned by
    /// Crypt.EncryptDES for the document's InnerXml, turned into bytes with Encoding.Default; the
    /// folder must already exist.
    /// </summary>
    public static void SaveXmlDocToEncrypt(XmlDocument XMlDoc, string strPath, byte[] desKey)
    {
      byte[] bytes = Encoding.Default.GetBytes(Crypt.EncryptDES(XMlDoc.InnerXml, desKey));
      FileStream fileStream = new FileStream(strPath, FileMode.Create, FileAccess.Write);
      fileStream.Write(bytes, 0, bytes.Length);
      fileStream.Close();
    }

    /// <summary>
    /// Creates the folder that contains FilePath if it is missing; the folder is found by removing
    /// "/" plus the text after the last slash, so "Data/Cache/a.png" gives "Data/Cache".
    /// </summary>
    public static void CheckDirectory(string FilePath)
    {
      string str1 = FilePath.Substring(FilePath.LastIndexOf("/") + 1);
      string str2 = FilePath.Replace("/" + str1, "");
      if (Directory.Exists(str2))
        return;
      Directory.CreateDirectory(str2);
    }

        public static bool FileIsExist(string FilePath)
        {
            return File.Exists(FilePath);
        }

        /// <summary>
        /// Does nothing when source and destination are the same or the source is missing.
        /// </summary>
        public static void FileMove(string src, string des)
    {
      if (src == des || !File.Exists(src))
        return;
      // File.Move throws if the destination exists, so an existing file there is deleted first and
      // the move replaces it.
      if (File.Exists(des))
        File.Delete(des);
      CommFuns.CheckDirectory(des);
      File.Move(src, des);
    }

    /// <summary>
    /// Splits on any of SpaceChar and returns the part at NumValue, or the last part when the index
    /// is past the end: "a,b,c" with ',' and 5 gives "c". An empty string or a negative index gives
    /// "".
    /// </summary>
    public static string GetStringToCharToNum(string str, char[] SpaceChar, int NumValue)
    {
      if (str == "" || NumValue < 0)
        return "";
      string[] strArray = str.Split(SpaceChar);
      return strArray.Length > NumValue ? strArray[NumValue] : strArray[strArray.Length - 1];
    }

    /// <summary>
    /// Maps Unity's reachability to 0 for no network, 1 for mobile data and 2 for a local network
    /// such as Wi-Fi; other values count as 0.
    /// </summary>
    public static int ExamineNetwork()
    {
      switch (Application.internetReachability)
      {
        case NetworkReachability.NotReachable:
          return 0;
        case NetworkReachability.ReachableViaCarrierDataNetwork:
          return 1;
        case NetworkReachability.ReachableViaLocalAreaNetwork:
          return 2;
        default:
          return 0;
      }
    }

    public static string PathDeleteFile(string path) => !path.Contains("file:") ? path : path.Replace("file:", "");

    /// <summary>
    /// Returns the path with its last "/segment" removed, using the same rule as CheckDirectory.
    /// </summary>
    public static string FilePlaceDirectory(string path)
    {
      string str = path.Substring(path.LastIndexOf("/") + 1);
      return path.Replace("/" + str, "");
    }

    /// <summary>
    /// Reads the integer Ver (or lowercase ver) attribute of the Root element of an XML file stored
    /// under the writable data folder; path is relative to that folder.
    /// </summary>
    public static int GetProfileRootVer(string path)
    {
      try
      {
        // Prefixes the cached data folder, so the stream below opens the absolute file.
        path = CommFuns.GetFileLoadOutPath(path);
        // A missing file makes this constructor throw, which lands in the catch and gives 0.
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
        fileStream.Seek(0L, SeekOrigin.Begin);
        byte[] bytes = new byte[fileStream.Length];
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;
        XmlDocument xmlDocument = new XmlDocument();
        if (!File.Exists(path))
          return 0;
        // Decoding through GetUTF8String removes a leading byte order mark that would otherwise
        // make LoadXml fail.
        xmlDocument.LoadXml(CommFuns.GetUTF8String(bytes));
        XmlNode xmlNode = xmlDocument.SelectSingleNode("Root");
        // Stays 0 when Root has neither spelling of the attribute.
        int result = 0;
        if (((XmlElement) xmlNode).HasAttribute("Ver"))
          result = int.Parse(((XmlElement) xmlNode).GetAttribute("Ver"));
        else if (((XmlElement) xmlNode).HasAttribute("ver"))
          result = int.Parse(((XmlElement) xmlNode).GetAttribute("ver"));
        return result;
      }
      catch (Exception ex)
      {
        // A missing Root element, malformed XML or a non-integer version all arrive here and give
        // 0.
        Debug.LogError(ex);
        return 0;
      }
    }

    /// <summary>
    /// 判断是否是密码
    /// </summary>
    public static bool IsPasswork(string inputData) => CommFuns.RegPasswork.Match(inputData).Success;

    /// <summary>
    /// 判断是否是注册码
    /// </summary>
    public static bool IsRegisterCode(string inputData) => CommFuns.RegRegisterCode.Match(inputData).Success;

    /// <summary>
    /// 判断是否是验证码
    /// </summary>
    public static bool IsVerificationCode(string inputData) => CommFuns.RegVerificationCode.Match(inputData).Success;

    /// <summary>
    /// Only the whole string is tested; leading or trailing spaces make it fail.
    /// </summary>
    public static bool IsPhone(string inputData) => CommFuns.RegPhone.Match(inputData).Success;

    public static bool IsEmail(string inputData) => CommFuns.RegEmail.Match(inputData).Success;

    public static bool IsNumber(string inputData) => CommFuns.RegNumber.Match(inputData).Success;

    /// <summary>
    /// True when at least one character of the input is in the RegCHZN range.
    /// </summary>
    public static bool IsHasCHZN(string inputData) => CommFuns.RegCHZN.Match(inputData).Success;

    /// <summary>
    /// Returns "" for null or empty input, otherwise the input with every character in the U+4E00
    /// to U+9FA5 range removed.
    /// </summary>
    public static string RemoveChinese(string strValue)
    {
      if (strValue == null || !(strValue != ""))
        return "";
      string pattern = "[\\u4e00-\\u9fa5]";
      return Regex.Replace(strValue, pattern, "");
    }

    /// <summary>
    /// Keeps only the characters RegCHZN matches, in their order; the result is null rather than ""
    /// when none match.
    /// </summary>
    public static string GetCHZN(this string s)
    {
      string chzn = null;
      for (int index = 0; index < s.Length; ++index)
      {
        if (CommFuns.IsHasCHZN(s[index].ToString()))
          chzn += s[index].ToString();
      }
      return chzn;
    }

    /// <summary>
    /// True when Convert.ToInt32 accepts the string: surrounding whitespace and a sign are allowed,
    /// while decimals, empty strings and values beyond the int range fail; a null string converts
    /// to 0 and so counts as a number.
    /// </summary>
    public static bool IsNumberForStr(string value)
    {
      try
      {
        Convert.ToInt32(value);
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Parses a text field and clamps it to [min, max]. With min 1, max 10: "15" gives 10, "-3"
    /// gives 1, "0" gives 1, or 0 when canBeZero is true, and "abc" gives defaultValue.
    /// </summary>
    public static int InputValueRange(
      string _Value,
      int min,
      int max,
      int defaultValue,
      bool canBeZero = false)
    {
      // Strings that fail here, including "" and "2.5", return defaultValue unchecked against the
      // range.
      if (!CommFuns.IsNumberForStr(_Value))
        return defaultValue;
      // Only null gets here, since IsNumberForStr rejects "" and accepts null; defaultValue is
      // used if it lies inside the range, otherwise min.
      if (string.IsNullOrEmpty(_Value))
        return defaultValue > max || min > defaultValue ? min : defaultValue;
      // Only strings Convert.ToInt32 accepted reach this point, so the value is already whole and
      // rounding keeps it as it is.
      int rounded = Mathf.RoundToInt(float.Parse(_Value));
      if (rounded == 0 && canBeZero)
        return 0;
      if (rounded < min)
        return min;
      return rounded > max ? max : rounded;
    }

    /// <summary>
    /// 返回用省略号缩短的字符串
    /// </summary>
    internal static string GetOmitString(string info, uint maxLength = 15, string suffix = "...")
    {
      if (string.IsNullOrEmpty(info))
        return info;
      // With the default 15, a 17-character string becomes its first 15 characters followed by the
      // suffix; strings of 15 or fewer characters come back as they are.
      return info.Length <= (int) maxLength ? info : info.Substring(0, (int) maxLength) + suffix;
    }

    /// <summary>
    /// 将数值转换为统一位数，进画质量统一处理
    /// </summary>
    /// <param name="miniShow">小于某个值返回固定的</param>
    internal static string GetNumOfUnits(
      long view_count,
      long? miniValue,
      string miniShow = null)
    {
      // When miniValue and miniShow are both given, counts at or below miniValue return miniShow
      // unchanged.
      if (miniValue.HasValue && miniShow != null && view_count <= miniValue.GetValueOrDefault() && miniValue.HasValue)
        return miniShow;
      // Chooses the unit by digit count: 123456 has 6 digits and shows as "12万+" (divided by
      // 10,000, remainder dropped); 1234567890 has 10 digits and shows as "12亿+" (divided by
      // 100,000,000). A minus sign counts as a digit here.
      switch (view_count.ToString().Length)
      {
        case 0:
        case 1:
        case 2:
        case 3:
        case 4:
          return view_count.ToString();
        case 5:
        case 6:
        case 7:
        case 8:
          return (view_count / 10000L).ToString() + "万+";
        case 9:
        case 10:
        case 11:
        case 12:
        case 13:
          return (view_count / 100000000L).ToString() + "亿+";
        default:
          return "万亿+";
      }
    }

    public static string GetRelativePath(string url)
    {
      if (url.Contains(":"))
      {
        // When no '/' follows, IndexOf gives -1, the start index becomes 0 and the whole URL comes
        // back.
        int startIndex = url.IndexOf('/', 9) + 1;
        return url.Substring(startIndex);
      }

      return url;
    }

    /// <summary>
    /// Absolute path in the writable data folder for a relative name; null or empty input gives
    /// null.
    /// </summary>
    public static string GetFileLoadOutPath(this string path)
    {
      return string.IsNullOrEmpty(path) ? null : CommFuns.GetDataPath + path;
    }

    /// <summary>
    /// Resolved on first use and cached for the rest of the run. iOS uses the temporary cache
    /// folder, Windows and the macOS editor use the folder that holds Assets, and Android, macOS
    /// players and other platforms use persistentDataPath; each ends in "/Data/".
    /// </summary>
    private static string GetDataPath
    {
      get
      {
        if (CommFuns.dataPath == string.Empty)
        {
          switch (Application.platform)
          {
            case RuntimePlatform.IPhonePlayer:
              CommFuns.dataPath = Application.temporaryCachePath + "/Data/";
              break;
            case RuntimePlatform.WindowsPlayer:
              CommFuns.dataPath = Application.dataPath.Replace("/Assets", "") + "/Data/";
              break;
            case RuntimePlatform.WindowsEditor:
              CommFuns.dataPath = Application.dataPath.Replace("/Assets", "") + "/Data/";
              break;
            case RuntimePlatform.Android:
              CommFuns.dataPath = Application.persistentDataPath + "/Data/";
              break;
            case RuntimePlatform.OSXEditor:
              CommFuns.dataPath = Application.dataPath.Replace("/Assets", "") + "/Data/";
              break;
            case RuntimePlatform.OSXPlayer:
              CommFuns.dataPath = Application.persistentDataPath + "/Data/";
              break;
            default:
              CommFuns.dataPath = Application.persistentDataPath + "/Data/";
              break;
          }
        }
        return CommFuns.dataPath;
      }
    }

    /// <summary>
    /// Every platform branch returns the same result: the name under the Data folder of streaming
    /// assets.
    /// </summary>
    public static string GetFileLoadInPath(string path)
    {
      switch (Application.platform)
      {
        case RuntimePlatform.IPhonePlayer:
          return Application.streamingAssetsPath + "/Data/" + path;
        case RuntimePlatform.WindowsPlayer:
          return Application.streamingAssetsPath + "/Data/" + path;
        case RuntimePlatform.WindowsEditor:
          return Application.streamingAssetsPath + "/Data/" + path;
        case RuntimePlatform.Android:
        case RuntimePlatform.OSXEditor:
          return Application.streamingAssetsPath + "/Data/" + path;
        case RuntimePlatform.OSXPlayer:
          return Application.streamingAssetsPath + "/Data/" + path;
        default:
          return Application.streamingAssetsPath + "/Data/" + path;
      }
    }

    public static string GetWWWLoadOutPath(string path)
    {
      switch (Application.platform)
      {
        case RuntimePlatform.IPhonePlayer:
          return "file:///" + Application.temporaryCachePath + "/Data/" + path;
        case RuntimePlatform.WindowsPlayer:
          return "file:///" + Application.dataPath.ToString().Replace("/Assets", "") + "/Data/" + path;
        case RuntimePlatform.WindowsEditor:
          return "file:///" + Application.dataPath.ToString().Replace("/Assets", "") + "/Data/" + path;
        case RuntimePlatform.Android:
          return "file:///" + Application.persistentDataPath + "/Data/" + path;
        case RuntimePlatform.OSXEditor:
          return "file:///" + Application.dataPath.ToString().Replace("/Assets", "") + "/Data/" + path;
        case RuntimePlatform.OSXPlayer:
          return "file:///" + Application.persistentDataPath + "/Data/" + path;
        default:
          return "file:///" + Application.persistentDataPath + "/Data/" + path;
      }
    }

    public static string GetWWWLoadInPath(string path)
    {
      switch (Application.platform)
      {
        case RuntimePlatform.IPhonePlayer:
          return Application.streamingAssetsPath + "/" + path;
        case RuntimePlatform.WindowsPlayer:
          return "file://" + Application.dataPath + "/StreamingAssets/" + path;
        case RuntimePlatform.WindowsEditor:
          return "file://" + Application.dataPath + "/StreamingAssets/" + path;
        case RuntimePlatform.Android:
          return Application.streamingAssetsPath + "/" + path;
        case RuntimePlatform.OSXEditor:
          return "file://" + Application.dataPath + "/StreamingAssets/" + path;
        case RuntimePlatform.OSXPlayer:
          return "file://" + Application.dataPath + "/StreamingAssets/" + path;
        default:
          return Application.streamingAssetsPath + "/" + path;
      }
    }

    /// <summary>
    /// 判断是否是固话
    /// </summary>
    public static bool IsFixationPhone(string inputData) => CommFuns.RegFixationPhone.Match(inputData).Success;

    /// <summary>
    /// Chooses a content type from the lowercase extension of the file name, with any query removed
    /// first, so "a/B.PNG?v=1" gives "image/png"; unknown or missing extensions give
    /// "application/octet-stream".
    /// </summary>
    public static string GetMIME(string path)
    {
      path = Path.GetExtension(CommFuns.GetFileNameForUrl(path)).ToLower();
      if (path != null)
      {
        switch (path)
        {
          case ".txt":
            return "text/plain";
            case ".html":
            case ".htm":
            return "text/html";
            case ".css":
            return "text/css";
            case ".js":
            return "text/javascript";
            case ".json":
            return "application/json";
            case ".xml":
            return "application/xml";
            case ".jpg":
            case ".jpeg":
            return "image/jpeg";
            case ".png":
            return "image/png";
            case ".mp3":
            return "audio/mpeg";
            case ".mp4":
            return "video/mp4";
            case ".pdf":
            return "application/pdf";
            case ".zip":
            return "application/zip";
        }
      }
      return "application/octet-stream";
    }

    /// <summary>
    /// Looks at no more than the first 1024 bytes for a byte order mark; without one,
    /// Encoding.Default is returned.
    /// </summary>
    public static Encoding DetectFileEncoding(string filePath)
    {
      using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
      {
        byte[] buffer = new byte[1024];
        fileStream.Read(buffer, 0, buffer.Length);
        Encoding encoding = Encoding.Default;
        string standardNameByCodevalue = CommFuns.GetBomEncodingName(buffer);
        if (!string.IsNullOrEmpty(standardNameByCodevalue))
          encoding = Encoding.GetEncoding(standardNameByCodevalue);
        fileStream.Close();
        return encoding;
      }
    }

    /// <summary>
    /// Maps a leading byte order mark to an encoding name: EF BB BF to UTF-8, FF FE to
    /// little-endian UTF-16 and FE FF to big-endian UTF-16 ("unicodeFFFE"); anything else gives
    /// null.
    /// </summary>
    private static string GetBomEncodingName(byte[] buffer)
    {
      if (buffer.Length >= 3 && buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
        return "utf-8";
      if (buffer.Length >= 2 && buffer[0] == 0xFF && buffer[1] == 0xFE)
        return "utf-16";
      if (buffer.Length >= 2 && buffer[0] == 0xFE && buffer[1] == 0xFF)
        return "unicodeFFFE";
      return null;
    }

    /// <summary>
    /// Returns null for a missing file; malformed XML throws from LoadXml, since nothing here
    /// catches it.
    /// </summary>
    public static XmlDocument ReadXML(string strPath)
    {
      XmlDocument xmlDoc = new XmlDocument();
      if (!File.Exists(strPath))
        return null;
      FileStream fileStream = new FileStream(strPath, FileMode.Open, FileAccess.Read);
      fileStream.Seek(0L, SeekOrigin.Begin);
      byte[] bytes = new byte[fileStream.Length];
      fileStream.Read(bytes, 0, (int) fileStream.Length);
      fileStream.Close();
      fileStream.Dispose();
      fileStream = null;
      xmlDoc.LoadXml(CommFuns.GetUTF8String(bytes));
      return xmlDoc;
    }

    /// <summary>
    /// Decodes the whole file as UTF-8 without the byte order mark removal GetUTF8String does; a
    /// missing file or empty path gives null.
    /// </summary>
    public static string ReadJson(string strPath)
    {
      byte[] bytes1 = CommFuns.ReadFile(strPath);
      if (bytes1 == null)
        return null;
      string @string = Encoding.UTF8.GetString(bytes1);
      return @string;
    }

    /// <summary>
    /// Reads the whole file in one Read call; null for an empty path or a missing file.
    /// </summary>
    public static byte[] ReadFile(string strPath)
    {
      if (string.IsNullOrEmpty(strPath))
        return (byte[]) null;
      if (!File.Exists(strPath))
        return (byte[]) null;
      FileStream fileStream = new FileStream(strPath, FileMode.Open, FileAccess.Read);
      fileStream.Seek(0L, SeekOrigin.Begin);
      byte[] buffer = new byte[fileStream.Length];
      fileStream.Read(buffer, 0, (int) fileStream.Length);
      fileStream.Close();
      fileStream.Dispose();
      fileStream = null;
      return buffer;
    }

    /// <summary>
    /// Makes sure the folder exists, then writes an XML declaration and an empty Root element only
    /// when the file is missing; an existing file is left as it is and still counts as success.
    /// Root is the element GetProfileRootVer reads.
    /// </summary>
    public static bool CreateRootXML(string XmlPath)
    {
      try
      {
        string str = XmlPath.Substring(XmlPath.LastIndexOf("/") + 1);
        string path = XmlPath.Replace("/" + str, "");
        if (!Directory.Exists(path))
          Directory.CreateDirectory(path);
        if (File.Exists(XmlPath))
          return true;
        XmlDocument doc = new XmlDocument();
        XmlNode node = doc.CreateXmlDeclaration("1.0", "utf-8", "");
        doc.AppendChild(node);
        XmlNode xmlNode = doc.CreateElement("Root");
        doc.AppendChild(xmlNode);
        doc.Save(XmlPath);
        return true;
      }
      catch (Exception ex)
      {
        // Any failure while making the folder or saving is logged and returned as false.
        Debug.LogError(ex);
        return false;
      }
    }

    /// <summary>
    /// The same operation as SaveXmlDocToEncrypt, with the path and document in the other order.
    /// </summary>
    public static void SaveUserXML(string strPath, XmlDocument xmlDoc, byte[] byteKey)
    {
      CommFuns.SaveXmlDocToEncrypt(xmlDoc, strPath, byteKey);
    }

    public static byte[] GetFileBinary(string path)
    {
      return !File.Exists(path) ? null : File.ReadAllBytes(path);
    }

    /// <summary>
    /// Turns backslashes into '/' so the folder split below works on Windows paths, creates the
    /// folder, then overwrites or creates the file; a null payload or an IO error is logged and
    /// gives false.
    /// </summary>
    public static bool SaveFile(string path, byte[] valueData)
    {
      try
      {
        if (string.IsNullOrEmpty(path))
          return false;
        path = path.Replace("\\", "/");
        string fileName = path.Substring(path.LastIndexOf("/") + 1);
        string folder = path.Replace("/" + fileName, "");
        if (!Directory.Exists(folder))
          Directory.CreateDirectory(folder);
        using (FileStream fileStream = File.Create(path))
        {
          fileStream.Write(valueData, 0, valueData.Length);
          fileStream.Close();
        }
        return true;
      }
      catch (Exception ex)
      {
        Debug.LogError(ex);
        return false;
      }
    }

    public static bool SaveFile(string path, string value)
    {
      // GetBytes does not emit the byte order mark even though the encoding is built with it
      // turned on, so the file is plain UTF-8 bytes.
      byte[] bytes = new UTF8Encoding(true).GetBytes(value);
      return CommFuns.SaveFile(path, bytes);
    }

    /// <summary>
    /// A last segment with a dot is treated as a file and anything else as a folder that is deleted
    /// with its contents; a missing target is skipped and still gives true.
    /// </summary>
    public static bool DeleteFile(string path)
    {
      if (string.IsNullOrEmpty(path))
      {
        Debug.Log("path is null ");
        return true;
      }
      Debug.Log("Delete in " + path);
      try
      {
        string str = path.Substring(path.LastIndexOf("/") + 1);
        if (str.Contains("."))
        {
          if (File.Exists(path))
            File.Delete(path);
        }
        else if (str == "")
          Debug.Log("文件路径为空，不能删除！");
        else if (Directory.Exists(path))
          Directory.Delete(path, true);
        return true;
      }
      catch (Exception ex)
      {
        Debug.LogError(ex);
        return false;
      }
    }

    /// <summary>
    /// Returns the file's lines joined with no separator, so line breaks are lost; the content is
    /// also logged, and an open failure gives null.
    /// </summary>
    public static string LoadFile(string path)
    {
      StreamReader streamReader = null;
      try
      {
        streamReader = File.OpenText(path);
      }
      catch (Exception ex)
      {
        Debug.LogError(ex);
        return null;
      }
      string str;
      ArrayList arrayList = new ArrayList();
      while ((str = streamReader.ReadLine()) != null)
        arrayList.Add(str);
      streamReader.Close();
      streamReader.Dispose();
      string content = string.Join("", (string[]) arrayList.ToArray(typeof (string)));
      Debug.Log(content);
      return content;
    }

    /// <summary>
    /// Decodes UTF-8, skipping a leading byte order mark; buffers of three bytes or fewer are
    /// decoded directly and null gives null.
    /// </summary>
    public static string GetUTF8String(byte[] buffer)
    {
      if (buffer == null)
        return null;
      if (buffer.Length <= 3)
        return Encoding.UTF8.GetString(buffer);
      // The same three leading bytes GetBomEncodingName maps to "utf-8".
      byte[] numArray = new byte[3]{ (byte) 239, (byte) 187, (byte) 191 };
      return (int) buffer[0] == (int) numArray[0] && (int) buffer[1] == (int) numArray[1] && (int) buffer[2] == (int) numArray[2] ? new UTF8Encoding(false).GetString(buffer, 3, buffer.Length - 3) : Encoding.UTF8.GetString(buffer);
    }

    /// <summary>
    /// 转换编码
    /// </summary>
    public static string GetGB2312(string target)
    {
      // Encodes to the gb2312 code page and back, so characters that code page lacks come back as
      // the encoder's replacement.
      Encoding encoding = Encoding.GetEncoding("gb2312");
      byte[] bytes1 = encoding.GetBytes(target);
      return encoding.GetString(bytes1);
    }

    /// <summary>
    /// 从资源中读取json
    /// </summary>
    public static string ReadJsonForResources(string path)
    {
      // Resources.Load takes a path under a Resources folder without its extension; an asset whose
      // text is empty gives null.
      string str = "";
      str = Resources.Load<TextAsset>(path).text;
      return string.IsNullOrEmpty(str) ? null : str;
    }

    /// <summary>
    /// The same whole-file read as ReadFile, but with no check for an empty path.
    /// </summary>
    public static byte[] LoadResources(string path)
    {
      if (!File.Exists(path))
        return (byte[]) null;
      FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
      fileStream.Seek(0L, SeekOrigin.Begin);
      byte[] buffer = new byte[fileStream.Length];
      fileStream.Read(buffer, 0, (int) fileStream.Length);
      fileStream.Close();
      fileStream.Dispose();
      fileStream = null;
      return buffer;
    }

    /// <summary>
    /// LoadImage decodes any format Unity accepts and resizes the 2x2 placeholder, so the result is
    /// the image re-encoded as PNG.
    /// </summary>
    public static byte[] LoadResourcesPNG(string path)
    {
      if (!File.Exists(path))
        return (byte[]) null;
      FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
      fileStream.Seek(0L, SeekOrigin.Begin);
      byte[] data = new byte[fileStream.Length];
      fileStream.Read(data, 0, (int) fileStream.Length);
      fileStream.Close();
      fileStream.Dispose();
      fileStream = null;
      Texture2D tex = new Texture2D(2, 2);
      tex.LoadImage(data);
      return tex.EncodeToPNG();
    }

    /// <summary>
    /// Like LoadResourcesPNG, but re-encodes to JPG.
    /// </summary>
    public static byte[] LoadResourcesJPG(string path)
    {
      if (!File.Exists(path))
        return (byte[]) null;
      FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
      fileStream.Seek(0L, SeekOrigin.Begin);
      byte[] data = new byte[fileStream.Length];
      fileStream.Read(data, 0, data.Length);
      fileStream.Close();
      fileStream.Dispose();
      fileStream = null;
      Texture2D tex = new Texture2D(2, 2);
      tex.LoadImage(data);
      return tex.EncodeToJPG();
    }

    /// <summary>
    /// Returns "." plus the text after the last dot of the file name, so "a/b.tar.gz?x=1" gives
    /// ".gz"; an empty path gives null.
    /// </summary>
    public static string GetFileNameSuffix(string path)
    {
      List<string> nameParts = CommFuns.GetListForStrSpace(CommFuns.GetFileNameForUrl(path), new char[1]
      {
        '.'
      });
      return nameParts.Count > 0 ? "." + nameParts[nameParts.Count - 1] : null;
    }

    public static string GetFileNameForUrl(this string path, bool haveSuffix = true)
    {
      string fileName = "";
      if (path.Contains("?"))
        fileName = CommFuns.GetListForStrSpace(path, new char[1]
        {
          '?'
        })[0];
      else
        fileName = path;
      List<string> pathParts = CommFuns.GetListForStrSpace(fileName, new char[2]
      {
        '/',
        '\\'
      });
      // A path ending in a separator leaves an empty last part, so the result is "".
      if (pathParts.Count > 0)
        fileName = pathParts[pathParts.Count - 1];
      if (haveSuffix)
        return fileName;
      List<string> nameParts = CommFuns.GetListForStrSpace(fileName, new char[1]
      {
        '.'
      });
      // Cuts at the first dot, so "a.tar.gz" gives "a".
      return nameParts.Count > 0 ? nameParts[0] : null;
    }

    public static string GetCatalogueCoverPath(Config.Catalogue bc)
    {
      return bc == null ? null : CommFuns.GetCataloguePath(bc.cover);
    }

    public static string GetCatalogueIconPath(Config.Catalogue bc)
    {
      return bc == null ? null : CommFuns.GetCataloguePath(bc.icon);
    }

    /// <summary>
    /// A thumbnail already containing "_Thumbnail" is taken as a stored name and only loses its
    /// "Component/" prefix. Otherwise, for id 42 and thumbnail ".../t.png", newPath gives
    /// "42_Thumbnail_t.png" and the old form gives "42_Thumbnail.png".
    /// </summary>
    public static string GetComponentThumbnailFileName(BelraDor.BasicComponent bc, bool newPath = true)
    {
      if (bc == null)
        return null;
      if (bc.thumbnail.Contains("_Thumbnail"))
        return bc.thumbnail.Replace("Component/", "");
      return newPath ? bc.id.ToString() + "_Thumbnail_" + CommFuns.GetFileNameForUrl(bc.thumbnail) : bc.id.ToString() + "_Thumbnail" + CommFuns.GetFileNameSuffix(bc.thumbnail);
    }

    /// <summary>
    /// Uses the same scheme as the thumbnail name with "_Nor": an existing "_Nor" name loses
    /// "Component/", otherwise id plus "_Nor_" plus the file name; a null component or empty normal
    /// gives null.
    /// </summary>
    public static string GetComponentNorFileName(BelraDor.BasicComponent bc)
    {
      if (bc == null || string.IsNullOrEmpty(bc.normal))
        return null;
      return bc.normal.Contains("_Nor") ? bc.normal.Replace("Component/", "") : bc.id.ToString() + "_Nor_" + CommFuns.GetFileNameForUrl(bc.normal);
    }

    /// <summary>
    /// The same naming as GetComponentThumbnailFileName, but the "Component/" prefix is kept or
    /// added, so id 42 gives "Component/42_Thumbnail_t.png".
    /// </summary>
    public static string GetComponentThumbnailPath(BelraDor.BasicComponent bc, bool newPath = true)
    {
      if (bc == null)
        return null;
      if (bc.thumbnail.Contains("_Thumbnail"))
        return bc.thumbnail;
      return newPath ? "Component/" + bc.id.ToString() + "_Thumbnail_" + CommFuns.GetFileNameForUrl(bc.thumbnail) : "Component/" + bc.id.ToString() + "_Thumbnail" + CommFuns.GetFileNameSuffix(bc.thumbnail);
    }

    /// <summary>
    /// The render output's file name under "Render/{id}/".
    /// </summary>
    public static string GetRenderPath(BelraDor.RenderTask bc)
    {
      return bc == null ? null : "Render/" + bc.id.ToString() + "/" + CommFuns.GetFileNameForUrl(bc.output_file);
    }

    /// <summary>
    /// The render project's file name under the same "Render/{id}/" folder.
    /// </summary>
    public static string GetRenderProjectPath(BelraDor.RenderTask bc)
    {
      return bc == null ? null : "Render/" + bc.id.ToString() + "/" + CommFuns.GetFileNameForUrl(bc.project);
    }

    /// <summary>
    /// The render thumbnail's file name under the same "Render/{id}/" folder.
    /// </summary>
    public static string GetRenderThumbnailPath(BelraDor.RenderTask bc)
    {
      return bc == null ? null : "Render/" + bc.id.ToString() + "/" + CommFuns.GetFileNameForUrl(bc.thumbnail);
    }

    /// <summary>
    /// Puts the bare file name after a fixed CDN base URL; null or empty gives null.
    /// </summary>
    public static string GetCdnPath(this string path)
    {
      return string.IsNullOrEmpty(path) ? null : "http://cdn.assets.example/" + CommFuns.GetFileNameForUrl(path);
    }

    /// <summary>
    /// The bare file name under "Catalogue/"; null or empty gives null.
    /// </summary>
    public static string GetCataloguePath(string path)
    {
      return string.IsNullOrEmpty(path) ? null : "Catalogue/" + CommFuns.GetFileNameForUrl(path);
    }

    /// <summary>
    /// The bare file name under "Cache/"; null or empty gives null.
    /// </summary>
    public static string GetCachePath(string path)
    {
      return string.IsNullOrEmpty(path) ? null : "Cache/" + CommFuns.GetFileNameForUrl(path);
    }

    /// <summary>
    /// Same naming as the thumbnail helpers with "_Path", based on storage_path; a null component
    /// gives "" here, while GetComponentPath gives null.
    /// </summary>
    public static string GetComponentFileName(BelraDor.BasicComponent bc, bool newPath = true)
    {
      if (bc == null)
        return "";
      if (bc.storage_path.Contains("_Path"))
        return bc.storage_path.Replace("Component/", "");
      return newPath ? bc.id.ToString() + "_Path_" + CommFuns.GetFileNameForUrl(bc.storage_path) : bc.id.ToString() + "_Path" + CommFuns.GetFileNameSuffix(bc.storage_path);
    }

    /// <summary>
    /// Returns storage_path itself when it already holds "_Path", otherwise "Component/" plus the
    /// generated name, such as "Component/42_Path_m.unity3d".
    /// </summary>
    public static string GetComponentPath(BelraDor.BasicComponent bc, bool newPath = true)
    {
      if (bc == null || bc.storage_path == null)
        return null;
      if (bc.storage_path.Contains("_Path"))
        return bc.storage_path;
      return newPath ? "Component/" + bc.id.ToString() + "_Path_" + CommFuns.GetFileNameForUrl(bc.storage_path) : "Component/" + bc.id.ToString() + "_Path" + CommFuns.GetFileNameSuffix(bc.storage_path);
    }

    /// <summary>
    /// Appends the name to Config.ConfigInfo.ConfgInfoPath; null or empty gives null.
    /// </summary>
    public static string GetConfgPath(string path)
    {
      return string.IsNullOrEmpty(path) ? null : Config.ConfigInfo.ConfgInfoPath + path;
    }

    /// <summary>
    /// A case-insensitive substring test anywhere in the path, so an extension inside a query
    /// string also matches.
    /// </summary>
    public static bool IsTextureForUrl(string path)
    {
      path = path.ToLower();
      return path.Contains(".png") || path.Contains(".jpg");
    }

    /// <summary>
    /// A case-insensitive substring test for ".unity3d" anywhere in the path.
    /// </summary>
    public static bool IsAssetBundleForUrl(string path)
    {
      path = path.ToLower();
      return path.Contains(".unity3d");
    }

    /// <summary>
    /// 获取正确url。
    /// </summary>
    public static string GetUrlForFileName(this string value)
    {
      // Null or empty input gives null.
      if (string.IsNullOrEmpty(value))
        return null;
      // A bare name with no '/' becomes a CDN URL through GetCdnPath.
      if (!value.Contains("/"))
        return value = CommFuns.GetCdnPath(value);
      return value.Contains("http://") || value.Contains("https://") ? value : "http:" + value;
    }

    /// <summary>
    /// 根据分隔符分隔成数组
    /// </summary>
    public static List<string> GetListForStrSpace(this string str, params char[] SpaceChar)
    {
      // Null or empty input gives an empty list; empty parts between separators are kept, so
      // "a,,b" gives three items.
      if (string.IsNullOrEmpty(str))
        return new List<string>();
      List<string> parts = new List<string>();
      string[] strArray = str.Split(SpaceChar);
      for (int index = 0; index < strArray.Length; ++index)
        parts.Add(strArray[index]);
      return parts;
    }

    /// <summary>
    /// Joins with SpaceChar between items, so ["a","b"] with ',' gives "a,b"; an empty list gives
    /// null rather than "".
    /// </summary>
    public static string GetStringForList(List<string> strList, char SpaceChar)
    {
      if (strList.Count == 0)
        return null;
      string stringForList = "";
      for (int index = 0; index < strList.Count; ++index)
      {
        if (index == 0)
          stringForList += strList[index];
        else
          stringForList = stringForList + SpaceChar.ToString() + strList[index];
      }
      return stringForList;
    }

    /// <summary>
    /// The 18-digit stamp from GetStringForTimeForMS is below long.MaxValue, which has 19 digits,
    /// so it always parses.
    /// </summary>
    public static long GetLongForTimeForMS(DateTime? dateTime = null) => long.Parse(CommFuns.GetStringForTimeForMS(dateTime));

    /// <summary>
    /// Formats to ten-thousandths of a second; without an argument the current local time is used.
    /// </summary>
    public static string GetStringForTimeForMS(DateTime? dateTime = null) => dateTime.HasValue ? string.Format("{0:yyyyMMddHHmmssffff}", dateTime.Value) : string.Format("{0:yyyyMMddHHmmssffff}", CommFuns.GetNewDateTime());

    public static string GetStringForTimeForS(DateTime? dateTime = null) => dateTime.HasValue ? string.Format("{0:yyyyMMddHHmmss}", dateTime.Value) : string.Format("{0:yyyyMMddHHmmss}", CommFuns.GetNewDateTime());

    public static string GetStringForTimeForM(DateTime? dateTime = null) => dateTime.HasValue ? string.Format("{0:yyyyMMddHHmm}", dateTime.Value) : string.Format("{0:yyyyMMddHHmm}", CommFuns.GetNewDateTime());

    /// <summary>
    /// Returns the current local time boxed as object, or null if reading the clock throws.
    /// </summary>
    public static object GetNewDateTime()
    {
      try
      {
        return DateTime.Now;
      }
      catch (Exception ex)
      {
        Debug.Log(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// 时间戳转时间
    /// </summary>
    public static DateTime TimeStampToDateTime(string timeStamp) => new DateTime(1970, 1, 1, 8, 0, 0).AddSeconds(double.Parse(timeStamp));

    /// <summary>
    /// 时间转时间戳
    /// </summary>
    public static int GetTimeStampForDateTime(this DateTime dt)
    {
      // The inverse of TimeStampToDateTime with the same eight-hour base; Convert.ToInt32 rounds
      // fractional seconds and throws past the int range.
      return Convert.ToInt32((dt - new DateTime(1970, 1, 1, 8, 0, 0)).TotalSeconds);
    }

    public static string GetStringForTimeForDAdd_(DateTime? dateTime = null) => dateTime.HasValue ? string.Format("{0:yyyy-MM-dd}", dateTime.Value) : string.Format("{0:yyyy-MM-dd}", CommFuns.GetNewDateTime());

    /// <summary>
    /// Parses the 18-digit form from GetStringForTimeForMS; on failure TryParseExact leaves
    /// DateTime.MinValue, which is returned.
    /// </summary>
    public static DateTime GetTimeForStringForMS(string Value)
    {
      DateTime result = new DateTime();
      DateTimeFormatInfo DTFI = new CultureInfo("zh-CN", true).DateTimeFormat;
      DateTime.TryParseExact(Value, "yyyyMMddHHmmssffff", (IFormatProvider) DTFI, DateTimeStyles.None, out result);
      return result;
    }

    /// <summary>
    /// Parses the 14-digit form from GetStringForTimeForS; failure gives DateTime.MinValue.
    /// </summary>
    public static DateTime GetTimeForStringForS(string Value)
    {
      DateTime result = new DateTime();
      DateTimeFormatInfo DTFI = new CultureInfo("zh-CN", true).DateTimeFormat;
      DateTime.TryParseExact(Value, "yyyyMMddHHmmss", (IFormatProvider) DTFI, DateTimeStyles.None, out result);
      return result;
    }

    /// <summary>
    /// Expects the 12-digit minute form from GetStringForTimeForM; failure gives DateTime.MinValue.
    /// </summary>
    public static DateTime GetTimeForStringForD(string Value)
    {
      DateTime result = new DateTime();
      DateTimeFormatInfo DTFI = new CultureInfo("zh-CN", true).DateTimeFormat;
      DateTime.TryParseExact(Value, "yyyyMMddHHmm", (IFormatProvider) DTFI, DateTimeStyles.None, out result);
      return result;
    }

    public static string GetStringTimestampToFormatTime(string Value)
    {
      // Unlike TimeStampToDateTime, the base is converted with the machine's current time zone
      // instead of a fixed eight-hour offset.
      DateTime dateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
      // Appending seven zeros turns seconds into ticks (10,000,000 per second), so "60" adds one
      // minute.
      return string.Format("{0:yyyy/MM/dd HH:mm:ss}", dateTime.Add(new TimeSpan(long.Parse(Value + "0000000"))));
    }

    public static string GetStringTimeDataToFormatTime(string Value)
    {
      // Keeps only the date part of TimeStampToDateTime's result.
      return string.Format("{0:yyyy/MM/dd}", CommFuns.TimeStampToDateTime(Value));
    }

    /// <summary>
    /// A UTF-8 round trip; any text that survives encoding comes back unchanged, and unpaired
    /// surrogates become the replacement character.
    /// </summary>
    public static string Get_uft8(string unicodeString)
    {
      UTF8Encoding utF8Encoding = new UTF8Encoding();
      byte[] bytes = utF8Encoding.GetBytes(unicodeString);
      return utF8Encoding.GetString(bytes);
    }

    /// <summary>
    /// An empty key is logged and nothing is stored.
    /// </summary>
    public static void SetPlayerPrefsInt(string key, int Value)
    {
      if (string.IsNullOrEmpty(key))
      {
        Debug.LogError("key is null!");
      }
      else
      {
        PlayerPrefs.SetInt(key, Value);
      }
    }

    /// <summary>
    /// Returns NullValue, 100 unless given, when the key was never set.
    /// </summary>
    public static int GetPlayerPrefsInt(string key, int NullValue = 100)
    {
      return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : NullValue;
    }

    public static void SetPlayerPrefs(string key, string Value)
    {
      if (string.IsNullOrEmpty(key))
      {
        Debug.LogError("key is null!");
      }
      else
      {
        PlayerPrefs.SetString(key, Value);
      }
    }

    /// <summary>
    /// Null means the key is absent, which tells it apart from a stored empty string.
    /// </summary>
    public static string GetPlayerPrefs(string key)
    {
      return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
    }

    public static void DeletePlayerPrefs(string key)
    {
      if (!PlayerPrefs.HasKey(key))
        return;
      PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// Scales so the longer side equals maxValue and keeps the aspect ratio: (200, 100) with 50
    /// gives (50, 25), and (100, 200) gives (25, 50).
    /// </summary>
    public static Vector2 GetSizeForRatio(Vector2 _size, int maxValue)
    {
      Vector2 sizeForRatio = _size.x <= _size.y ? new Vector2(maxValue * 1f / _size.y * _size.x, (float) maxValue) : new Vector2((float) maxValue, maxValue * 1f / _size.x * _size.y);
      return sizeForRatio;
    }

    /// <summary>
    /// Rounds up to the nearest power of two by copying the highest set bit of a - 1 into every
    /// lower bit: 5 gives 4, spread to 7, plus 1 is 8; 8 stays 8.
    /// </summary>
    public static int GetPowerNear(int a)
    {
      int num1 = a - 1;
      int num2 = num1 | num1 >> 1;
      int num3 = num2 | num2 >> 2;
      int num4 = num3 | num3 >> 4;
      int num5 = num4 | num4 >> 8;
      return (num5 | num5 >> 16) + 1;
    }

    /// <summary>
    /// 深拷贝一个类（不包括集合）
    /// </summary>
    public static T DeepCopy<T>(this T obj)
    {
      // Strings and value types are returned as they are. Other types need a parameterless
      // constructor, and every instance field is copied recursively.
      if ((object) obj is string || obj.GetType().IsValueType)
        return obj;
      // The object is already being copied higher in the recursion, so the copy in progress is
      // returned and a cycle closes on it.
      int found = CommFuns.deepCopySources.FindIndex(o => object.ReferenceEquals(o, (object) obj));
      if (found >= 0)
        return (T) CommFuns.deepCopyTargets[found];
      // Needs a parameterless constructor; without one this throws, and when called for a field
      // the caller's catch leaves that field at its default.
      object instance = Activator.CreateInstance(obj.GetType());
      // Pushed before the fields are copied so that nested references back to obj find this copy.
      CommFuns.deepCopySources.Add((object) obj);
      CommFuns.deepCopyTargets.Add(instance);
      foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
      {
        try
        {
          // Each field value is copied through the same method; a null value throws inside the
          // call and is swallowed, so that field stays null in the copy.
          field.SetValue(instance, CommFuns.DeepCopy<object>(field.GetValue((object) obj)));
        }
        catch
        {
        }
      }
      // Popping removes only objects on the current path, so an object reached twice through
      // separate fields is copied twice.
      CommFuns.deepCopySources.RemoveAt(CommFuns.deepCopySources.Count - 1);
      CommFuns.deepCopyTargets.RemoveAt(CommFuns.deepCopyTargets.Count - 1);
      return (T) instance;
    }

    /// <summary>
    /// 转换成json再拷贝
    /// </summary>
    public static T DeepCopyJson<T>(this T obj) => JsonHelper.ConvertClass<T>(JsonHelper.ConvertJson<T>(obj));
  }
}
