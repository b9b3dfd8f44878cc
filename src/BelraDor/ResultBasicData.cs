/*
 * Holds the general response envelope (code, message, untyped data, request id and paging), the
 * name and address of an uploaded file, and a single-file request.
 */
using UnityEngine;

namespace BelraDor
{
    public class ResultBase
    {
        public int code;
        public string message;
        public object data;
        public string request_id;
        public ResultPage pageinfo;
    }

    public class ResultPage
    {
        public int page = 1;
        public int pagecount = 1;
        public int pagesize = 1;
        public int start;
        public int end;
        public int total;
    }

    public class UploadResultBase
    {
        public string file_name;
        public string file_url;
    }

    public class RequestCommonGetFileURLC
    {
        public string file = "";
    }
}
