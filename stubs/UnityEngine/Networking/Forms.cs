// Stand-in for UnityEngine.WWWForm and UnityEngine.Networking's multipart form sections.
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    // The fields of a form, in the order they were added.
    public partial class WWWForm
    {
        readonly List<IMultipartFormSection> m_Sections = new List<IMultipartFormSection>();

        public void AddField(string fieldName, string value) =>
            m_Sections.Add(new MultipartFormDataSection(fieldName, value));

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) =>
            m_Sections.Add(new MultipartFormFileSection(fieldName, contents, fileName ?? fieldName + ".dat", mimeType));
    }
}

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    // A plain field: no file name.
    public partial class MultipartFormDataSection : IMultipartFormSection
    {
        public MultipartFormDataSection(string name, string data)
        {
            sectionName = name;
            // A null value gives an empty body here; Unity throws an ArgumentException on empty
            // data.
            sectionData = Encoding.UTF8.GetBytes(data ?? "");
        }

        public string sectionName { get; }
        public byte[] sectionData { get; }
        public string fileName => null;
        public string contentType => null;
    }

    // A file: name, bytes, file name and content type (application/octet-stream when none is given).
    public partial class MultipartFormFileSection : IMultipartFormSection
    {
        public MultipartFormFileSection(string name, byte[] data, string fileName, string contentType)
        {
            sectionName = name;
            // Null data becomes an empty array here; Unity throws an ArgumentException.
            sectionData = data ?? new byte[0];
            this.fileName = string.IsNullOrEmpty(fileName) ? "file.dat" : fileName;
            this.contentType = string.IsNullOrEmpty(contentType) ? "application/octet-stream" : contentType;
        }

        public string sectionName { get; }
        public byte[] sectionData { get; }
        public string fileName { get; }
        public string contentType { get; }
    }
}
